/*
 * Describes one control within a phase for a structure. It has the same shape as
 * FasiControlliCommessa, with Struttura in place of IdCommessa and an extra Etichetta field.
 */
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public class FasiControlliStruttura
    {
        public FasiControlliStruttura()
        {
            Struttura = string.Empty;
            Fase = string.Empty;
            Controllo = 0;
            Nome = string.Empty;
            Descrizione = string.Empty;
            Campionamento = string.Empty;
            FrequenzaCampionamento = 0;
            // Starts with a new empty list, so NonConformita is never null after construction.
            NonConformita = new List<NonConformita>();
            Etichetta = string.Empty;
        }

        public string Struttura;
        public string Fase;
        public int Controllo;
        public string Nome;
        public string Descrizione;
        public string Campionamento;
        public double FrequenzaCampionamento;
        public List<NonConformita> NonConformita;
        public string Etichetta;
    }
}
