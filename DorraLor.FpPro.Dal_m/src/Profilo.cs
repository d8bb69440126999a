/*
 * Plain data classes describe profile series, profiles, per-profile corrections and aesthetic
 * lines, linked by object references in both directions: a series holds its profiles, each profile
 * points back to its series and holds its corrections, and a correction and an aesthetic line
 * point at each other. Nothing here keeps the two sides of a link in step, so whoever builds the
 * graph must set both ends.
 */
using FppUtilities;
using System;
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public class SerieProfilo
    {
        public int Id { get; set; } = 0;
        public string Serie { get; set; } = String.Empty;
        public double CorrezioneRiporto { get; set; } = 0D;
        public double CorrezioneSottozoccolo { get; set; } = 0D;
        public double CorrezioneDistanziale { get; set; } = 0D;
        public double CorrezionePressore { get; set; } = 0D;
        public double CorrezioneCartellina { get; set; } = 0D;
        /// <summary>
        /// Starts null, so Profili stays null until a collection is assigned, unlike the correction
        /// list on Profilo.
        /// </summary>
        private ICollection<Profilo> _listProfilo = null;
        public ICollection<Profilo> Profili
        {
            get { return _listProfilo; }
            set { _listProfilo = value; }
        }
    }

    public class Profilo
    {
        public int Id { get; set; } = 0;
        public string Codice { get; set; } = String.Empty;
        public SerieProfilo SerieProfilo { get; set; } = null;
        /// <summary>
        /// Starts as an empty list, so corrections can be added without first assigning a
        /// collection.
        /// </summary>
        private ICollection<CorrezioneProfilo> _listCorrezioneProfilo = new List<CorrezioneProfilo>();
        public ICollection<CorrezioneProfilo> CorrezioneProfili
        {
            get { return _listCorrezioneProfilo; }
            set { _listCorrezioneProfilo = value; }
        }
    }

    public class CorrezioneProfilo
    {
        public int Id { get; set; } = 0;
        public ElementType Tipo { get; set; } = ElementType.NONE;
        public double Correzione { get; set; } = 0D;
        public Profilo Profilo { get; set; } = null;
        public LineaEsteticaProfilo LineaEsteticaProfilo { get; set; }
    }

    public class LineaEsteticaProfilo
    {
        public int Id { get; set; } = 0;
        public string LineaEstetica { get; set; } = String.Empty;
        public string GUID { get; set; } = String.Empty;
        public CorrezioneProfilo CorrezioneProfilo { get; set; }
    }

    /// <summary>
    /// Links a profile to an aesthetic line by integer ids only, not by references.
    /// </summary>
    public class LineaEsteticaProfilo_Profilo
    {
        public int Id { get; set; }
        public int IdProfilo { get; set; }
        public int IdLineaEstetica { get; set; }
        public bool IsLineaEsteticaPrincipale { get; set; } = false;
    }

    /// <summary>
    /// Fake correzione non presente
    /// </summary>
    public class FakeCorrezioneNonPresente
    {
        /// <summary>
        /// Flat row of ids and text with no object references.
        /// </summary>
        public int ProfiloId { get; set; }
        public string ProfiloCodice { get; set; }
        public int LineaEstProfId { get; set; }
        public string LineaEstProfLineaEstetica { get; set; }
        public string ProfiloDescrizione { get; set; }
    }
}
