/*
 * Holds one job-version item as a flat record of public fields: identifiers, texts, costs and
 * amounts, measures, option flags and expense lists. No logic ties these fields together.
 * GetBitmap is the only method; it loads the item's picture from a folder by the voce number and
 * returns an independent copy. Nothing is computed here, so every value is whatever the filling
 * code put there.
 */
using System;
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// One item (voce) of a job version, as read from VociCommessa by getVociCommessaFromDBReader;
    /// the Spese* totals and lists are filled later by DBCommessa / DBOffertaCliente.
    /// </summary>
    public class VociCommessa
    {
        /// <summary>
        /// Each field keeps its type's default until it is set: 0 for the numbers, false for the
        /// flags, and null rather than an empty string for every string field. String fields
        /// therefore need a null check before use.
        /// </summary>
        public int pkidVociCommessa;
        public int idcliente;
        public int idconfigprev;
        public int voce;
        public int lVoce;
        public int hVoce;
        public int numerostrutture;
        public int idversionecommessa;
        public string nome;
        public string descr;
        public string itemdescription;
        public string itemDescriptionNoDim;
        public string label;
        public string tipologia;
        public string serieprofili;
        public string trattsupext;
        public string trattsupint;
        public string trattsupaccessori;
        public string serievetri;
        public string seriepannelli;
        public string classetenuta;
        public string classeresistenza;
        public string note;
        public string introduzione;
        public string conclusione;
        public string classepermeabilita;
        public string TrattSupExtText;
        public string TrattSupIntText;
        public string TrattSupAccText;
        public string SerieVetriText;
        public string SeriePannelliText;
        /// <summary>
        /// The fields from costoaccessori to ImponibileSpeseVarieVoce are decimal, and those from
        /// peso to MinFatt are double. C# has no implicit conversion between decimal and double, so
        /// arithmetic that mixes the two groups needs an explicit cast.
        /// </summary>
        public decimal costoaccessori;
        public decimal costoguarnizioni;
        public decimal costopannelli;
        public decimal costoprofili;
        public decimal costovetri;
        public decimal costoprofiligrezzi;
        public decimal costoprofilitrattamenti;
        public decimal costobarre;
        public decimal costobarregr;
        public decimal costobarretratt;
        public decimal costo_mq;
        public decimal surplusaccessori;
        public decimal surplusguarnizioni;
        public decimal spesegenerali;
        public decimal utile;
        public decimal sconto;
        public decimal provvigioni;
        public decimal iva;
        public decimal costoprofilitrattamentipezzi;
        public decimal importoprovvigioni;
        public decimal importoiva;
        public decimal importosconto;
        public decimal CostoProfiliGrezziLordi;
        public decimal CostoProfiliTrattamentiLordi;
        public decimal CostoProfiliTrattamentiPezziLordi;
        public decimal CostoBarreLorde;
        public decimal CostoProfiliLordi;
        public decimal TotaleLordo;
        public decimal CostoVetriLordi;
        public decimal CostoPannelliLordi;
        public decimal CostoAccessoriLordi;
        public decimal CostoGuarnizioniLordi;
        public decimal CostoPuro;
        public decimal CostoIndustriale;
        public decimal Imponibile;
        public decimal ImponibileNet;
        public decimal Totale;
        public decimal ImportoUtile;
        public decimal ImpTemp;
        public decimal ImponibileImposto;
        public decimal Costo_mq_Voce;
        public decimal ImportoSpeseGen;
        public decimal ImponibileIvato;
        public decimal SpeseLavorazioneVoceTotal;
        public decimal SpeseVarieVoceTotal;
        public decimal SpeseVarieVoceTotalIncluse;
        public decimal SpeseVarieVoceTotalEscluse;
        public decimal ImponibileSpeseVarieVoce;
        public double peso;
        public double sfrido;
        public double pesoprofilipezzi;
        public double pesoprofilibarre;
        public double variazioneaccessori;
        public double variazionepannelli;
        public double variazioneprofili;
        public double variazionevetri;
        public double trasmissioneluminosa;
        public double area;
        public double conduttanzatermica;
        public double sfridocalcolato;
        public double maggrottpannelli;
        public double maggrottvetri;
        public double SurPlusProfili;
        public double MinFatt;
        public bool calcolalistatagliopezzi;
        public bool modificato;
        public bool showmqoffer;
        public bool hidetotoffer;
        public bool hideivaoffer;
        public bool escludivetri;
        public bool escludipannelli;
        public bool impmodificato;
        public bool calcolalistataglioauto;
        /// <summary>
        /// The four lists are created empty with each object, so code can Add to them or enumerate
        /// them without a null check. They are separate instances, so an expense appears in the
        /// included or excluded list only if something adds it there.
        /// </summary>
        public List<SpeseVarie> SpeseVarieVoce = new List<SpeseVarie>();
        public List<SpeseVarie> SpeseVarieVoceIncluse = new List<SpeseVarie>();
        public List<SpeseVarie> SpeseVarieVoceEscluse = new List<SpeseVarie>();
        public List<SpeseLavorazione> SpeseLavorazioneVoce = new List<SpeseLavorazione>();
        public OrderedBySerie OrderedBySerie = new OrderedBySerie();

        /// <summary>
        /// Picture of this item from the temporary bitmap folder, as DBCommessa.WriteBMPFromXML saves it:
        /// &lt;voce:00000000&gt;.BMP, or &lt;voce:00000000&gt;_alt_sight.BMP for the other sight.
        /// </summary>
        public System.Drawing.Image GetBitmap(string fullTempPathBitmap, bool mustUseAltSight)
        {
            // The number is padded to eight digits: voce 42 gives "00000042.BMP", or
            // "00000042_alt_sight.BMP" with the alternative sight. A negative number keeps its
            // sign in front, as "-00000042". Path.Combine joins folder and name whether or not the
            // folder ends with a separator.
            string fileMacro = System.IO.Path.Combine(fullTempPathBitmap, voce.ToString("00000000") + (mustUseAltSight ? "_alt_sight" : "") + ".BMP");
            // Image.FromFile keeps the file open while the image lives. The picture is therefore
            // copied into a new Bitmap, and the source is disposed at the end of the using block,
            // which releases the file. A missing file raises FileNotFoundException from FromFile.
            // The returned bitmap belongs to the caller, who must dispose it.
            using (System.Drawing.Image item = System.Drawing.Image.FromFile(fileMacro))
            {
                return new System.Drawing.Bitmap(item);
            }
        }
    }
}
