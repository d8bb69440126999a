/*
 * Describes one control within a phase of a job, together with its list of NonConformita entries.
 * An instance is built either empty or fully through the eight-argument constructor.
 */
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public class FasiControlliCommessa
    {
        /// <summary>
        /// Sets strings to empty, numbers to zero and the list to a new empty one, so callers can
        /// add to NonConformita right away.
        /// </summary>
        public FasiControlliCommessa()
        {
            IdCommessa = string.Empty;
            Fase = string.Empty;
            Controllo = 0;
            Nome = string.Empty;
            Descrizione = string.Empty;
            Campionamento = string.Empty;
            FrequenzaCampionamento = 0;
            NonConformita = new List<NonConformita>();
        }

        public FasiControlliCommessa(string idCommessa, string fase, int controllo, string nome, string descrizione, string campionamento, double frequenzaCampionamento, List<NonConformita> nonConformita)
        {
            IdCommessa = idCommessa;
            Fase = fase;
            Controllo = controllo;
            Nome = nome;
            Descrizione = descrizione;
            Campionamento = campionamento;
            FrequenzaCampionamento = frequenzaCampionamento;
            // The list reference is stored exactly as passed, so it is shared with the caller and
            // can be null.
            NonConformita = nonConformita;
        }
        public string IdCommessa;
        public string Fase;
        public int Controllo;
        public string Nome;
        public string Descrizione;
        public string Campionamento;
        public double FrequenzaCampionamento;

        public List<NonConformita> NonConformita;
    }
}
