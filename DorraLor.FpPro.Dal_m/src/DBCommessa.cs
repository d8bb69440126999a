/*
 * Gathers the data for one commessa printout and supplies helpers used while printing. The
 * parameterless constructor loads the base currency and the ini order flags. The two-argument
 * constructor loads header, status and base currency, but not the flags. Item images go from a
 * record's XML into FullTempPathBitmap via WriteBMPFromXML, are read back by GetBitmap and are
 * removed by DeleteTempBitmapPath, so FullTempPathBitmap must be assigned first, for example from
 * GetFullTempPathBitmap, which does not assign it itself. GetSpeseMO and SetPrezzoSpeseVarie price
 * an item's expense entries, and the latter writes its results back into the item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using DorraLor.Core;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.Core.FPPro.FPDal;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using DorraLor.Core.FPPro.FPParams;
using System.Linq;
using DorraLor.Core.FPPro.FPAlert;
using DorraLor.Core.FPPro.FPProFileAccess;
#region using DorraLor.Core.FPPro
using DorraLor.Core.FPPro;
#endregion using DorraLor.Core.FPPro
#region using DorraLor.Core.FPPro.FPParams
using DorraLor.Core.FPPro.FPParams;
#endregion using DorraLor.Core.FPPro.FPParams
#region using DorraLor.Core.FPPro.FPDal
using DorraLor.Core.FPPro.FPDal; using System.Runtime.Serialization;
#endregion using DorraLor.Core.FPPro.FPDal
#region Log Manager Using
using FppLogManager; 
using FppTranslator;
#endregion Log Manager Using

namespace DorraLor.FpPro.Dal_m
{
    #region DBCommessa
    /// <summary>
    /// Classe contenente le informazioni di stampa
    /// </summary>
    public class DBCommessa
    {
        // Stringa di formattazione della valuta in base al valore del flag di formattazione di Regional Settings
        protected string FormattazioneValuta;

        /// <summary>
        /// Set only by the two-argument constructor; like the collections below, it is otherwise
        /// null until a caller assigns it.
        /// </summary>
        public TestataCommessa testataCommessa { get; set; }
        public StatoCommessa statoCommessa { get; set; }
        public List<CommesseElementiScorporati> Accessori { get; set; }
        public List<CommesseElementiScorporati> Pannelli { get; set; }
        public List<CommesseElementiScorporati> Vetri { get; set; }
        public VociCommessa RiepilogoVociCommessa { get; set; }
        public List<VociCommessa> InfoVociCommessa { get; set; }
        public List<SpeseLavorazione> speseLavorazione { get; set; }
        public List<SpeseVarie> speseVarie { get; set; }
        public List<PreventivoPrezziTipLibera> preventivoPrezziTipLibera { get; set; }
        public ConfigPrev configPrev { get; set; }

        public DataBaseEnum.PrintOrder PrintOrder { get; set; }

        public bool printValuta { get; set; }
        public Valuta valutaBase { get; set; }
        public Valuta valutaCorrente { get; set; }

        public List<SpeseVarie> SpeseVarieCommessa { get; set; }
        public decimal SpeseLavorazioneCommessaOnly { get; set; }
        public decimal SpeseLavorazioneCommessaVociTotal { get; set; }
        // Voce ordine fornitore
        public Ordine Ordine;
        /// <summary>
        /// Unlike the other collections, this starts as an empty list, so callers can Add to it
        /// without a null check.
        /// </summary>
        public List<Ordine> ListaOrdini = new List<Ordine>();

        /// <summary>
        /// The shown code never changes this; the ini BARS setting is reflected in llBars instead.
        /// </summary>
        public DataBaseEnum.ProfUnit ProfUnit = DataBaseEnum.ProfUnit.LENGHT;
        public bool llBars = false;
        public bool EuroTot = false;

        /// <summary>
        /// Indica se stampare solo totali o anche dettagli
        /// </summary>
        public bool PrintDivByType = false;
        public bool UseMinSupply = false;

        /// <summary>
        /// Number of decimal places SetPrezzoSpeseVarie uses when rounding each expense price.
        /// </summary>
        private int _lnRound = 3;
        public decimal lnImponibile { get; set; }
        public string FullTempPathBitmap { get; set; }
        protected List<int> vociByVersione { get; set; }

        protected string jobPath { get; set; }

        public string introduzioneCommessaOfferta { get; set; }
        public string conclusioneCommessaOfferta { get; set; }
        public string introduzioneCommessaPreventivo { get; set; }
        public string conclusioneCommessaPreventivo { get; set; }
        public decimal ImponibileTipLibereTotal { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DBCommessa()
        {
            // A failure in either call is rethrown as a plain Exception carrying only the prefixed
            // message, so the original exception type and stack trace are lost.
            try
            {
                //valorizza Variabile Ini per utilizzo Valuta
                this.SetValutaBase();
                this.SetIniValueOrdineFornitore();
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DBCommessa() - " + ex.Message);
                throw NewEx;
            }
        }

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="nomecommessa"></param>
        public DBCommessa(string nomecommessa)
        {
        }
        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="gCommessa"></param>
        /// <param name="gIdVersioneCommessa"></param>
        public DBCommessa(string gCommessa, int gIdVersioneCommessa)
        {
            // This path skips SetIniValueOrdineFornitore, so llBars, PrintDivByType and
            // UseMinSupply keep their false defaults.
            try
            {
                // Carica informazioni testata commessa
                this.testataCommessa = QueryHandler.getTestataCommessa(gCommessa, gIdVersioneCommessa);
                this.statoCommessa = QueryHandler.getStatoCommessaByNomeCommessa(gCommessa);
                //valorizza Variabile Ini per utilizzo Valuta
                this.SetValutaBase();
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DBCommessa - " + ex.Message);
                throw NewEx;
            }
        }

        #region public methods
        /// <summary>
        /// Returns false without writing when the tag is absent. A missing file, malformed XML, bad
        /// base64 or unreadable image is logged and rethrown, with the file, tag and item in the
        /// message.
        /// </summary>
        public bool WriteBMPFromXML(string fileVoceName, int voce, string imgTag, string pathIfImgAltSight = "")
        {
            bool RetVal = false;

            try
            {
                XmlDocument Item = new XmlDocument();
                Item.Load(fileVoceName);
                // imgTag is placed into the XPath unescaped, so it must be a valid element name or
                // path under the FP_JOBRECORD root.
                String xpath = "/FP_JOBRECORD/" + imgTag;
                XmlNode node = Item.DocumentElement.SelectSingleNode(xpath);

                if (node != null)
                {
                    using (MemoryStream MemStream = new MemoryStream(Convert.FromBase64String(node.InnerText)))
                    {
                        using (Bitmap Image = new Bitmap(MemStream))
                        {
                            // The file name is the item number padded to eight digits plus the
                            // optional suffix, e.g. voce 42 with "_alt_sight" gives
                            // 00000042_alt_sight.BMP. GetBitmap looks for exactly this pattern, so
                            // its alternate lookup finds the file only when the suffix is
                            // "_alt_sight".
                            Image.Save(System.IO.Path.Combine(FullTempPathBitmap, voce.ToString("00000000") + pathIfImgAltSight + ".BMP"));
                            RetVal = true;

                        }
                    }
                }


            }
            catch (Exception ex)
            {
                
                String msg = String.Format("Error: {0} - Function: {1} - File: {2} - Tag: {3} - Item: {4}", 
                    ex.Message, "WriteBMPFromXML ", fileVoceName, imgTag, voce);
                
                FppLogManager.LogManager.WriteLogException(msg);
                
                Exception ex1 = new Exception(msg);
                throw ex1;
            }
            return RetVal;
        }
        /// <summary>
        ///  Ritorna il path al folder Bmp in Temp
        /// </summary>
        /// <returns></returns>
        public string GetFullTempPathBitmap()
        {
            string TempPathBmp = "";

            try
            {
                //Proprieta path temporaneo salvata in FPProIni (DorraLor.Core.FPPro)
                
                TempPathBmp = System.IO.Path.Combine(FPProIni.System.TmpPath, "bmp");
                Directory.CreateDirectory(TempPathBmp);
            }
            catch (IOException ex1)
            {
                TempPathBmp = System.IO.Path.Combine(FPProIni.System.StartPath, @"temp\bmp");
                LogManager.WriteLogDebug("DatabaseModel - GetFullTempPathBitmap() " + ex1.Message);
            }
            

            return TempPathBmp;
        }
        /// <summary>
        /// Elimina i file Bmp della cartella temp alla fine della stampa (inteso come pdf/printer)
        /// </summary>
        /// <returns></returns>
        public bool DeleteTempBitmapPath()
        {
            bool RetVal = true;

            DirectoryInfo DirInfo = new DirectoryInfo(this.FullTempPathBitmap);
            // foreach file in dir
            foreach (FileInfo File in DirInfo.GetFiles())
            {
                try
                {
                    File.Delete();
                }
                catch
                {
                    LogManager.WriteLogException("DatabaseModel - DeleteTempBitmapPath() - Error while trying to delete Bmp temp Files - " + File.FullName);
                    Exception ex1 = new Exception("DatabaseModel - DeleteTempBitmapPath() - Error while trying to delete Bmp temp Files" + File.FullName);
                    throw ex1;
                }
            }
            
            //conta Bmp nel path per verifica avvenuta cancellazione
            DirInfo = new DirectoryInfo(this.FullTempPathBitmap);
            if (DirInfo.GetFiles().Count() > 0)
            {
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Ritorna immagine Bitmap di voce dal percorso temporaneo assoluto.
        /// Le immagini vengono prima preparate e poi cancellate alla chiusura di stampa.
        /// </summary>
        /// <param name="voce"></param>
        /// <returns></returns>
        public System.Drawing.Image GetBitmap(int voce, bool mustUseAltSight = false)
        {
            string FileMacro = "";

            if (!mustUseAltSight)
            {
                FileMacro = System.IO.Path.Combine(this.FullTempPathBitmap
                    , String.Format("{0:D8}{1}", voce, ".BMP"));
            }
            else
            {
                FileMacro = System.IO.Path.Combine(this.FullTempPathBitmap, 
                    String.Format("{0:D8}{1}{2}",voce, "_alt_sight", ".BMP"));
            }
            


            // Image.FromFile keeps the file locked until it is disposed. Copying into a new Bitmap
            // and disposing the original releases the lock, so DeleteTempBitmapPath can remove the
            // file while the copy is still in use.
            using (System.Drawing.Image item = System.Drawing.Image.FromFile(FileMacro))
            {

                return new System.Drawing.Bitmap(item);
            }
            
            
        }

        /// <summary>
        /// Sums the entries that are flagged isaddestimate or whose descrspesa exactly matches one
        /// of four translated labels, compared case-sensitively against the current translation.
        /// When isaddestimate is true the label checks are short-circuited, so a null descrspesa
        /// throws only for unflagged entries.
        /// </summary>
        public decimal GetSpeseMO(VociCommessa itemVociCommessa)
        {
            decimal Prezzo;
            Prezzo = decimal.Zero;

            try
            {
                foreach (SpeseLavorazione itemSpeseLavorazione in itemVociCommessa.SpeseLavorazioneVoce)
                {
                    if (itemSpeseLavorazione.isaddestimate ||
                        itemSpeseLavorazione.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_LAVORAZIONE", "")) ||
                        itemSpeseLavorazione.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_MONTAGGIO", "")) ||
                        itemSpeseLavorazione.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_POSA_IN_OPERA", "")) ||
                        itemSpeseLavorazione.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_TAGLIO", "")))
                    {
                        // Variazione per calcolo eseguito sul costo industriale.
                        // I costi orari e mq possono non essere presenti essendo non obbligatori
                        // In questo caso il costo deve essere calcolato come costo/h X mq che è
                        // il criterio standard.
                        // Il costo industriale è poi valorizzato come la sua derivazione

                        decimal prezzoSpesa = itemSpeseLavorazione.prezzo;
                        // The hourly cost wins: if prezzoh is non-zero, the per-area branch is
                        // skipped even when prezzomq is set, and when both are zero only prezzo
                        // counts.
                        if (itemSpeseLavorazione.prezzoh != System.Decimal.Zero)
                        {
                            // Aggiunta del costo x tempo preso da costoh
                            prezzoSpesa = prezzoSpesa + itemSpeseLavorazione.prezzoh * Convert.ToDecimal(itemSpeseLavorazione.tempo);
                        }
                        else if (itemSpeseLavorazione.prezzomq != System.Decimal.Zero)
                        {
                            // Aggiunta del costo x mq preso da costomq
                            // N.B.: itemVociCommessa.area è sempre espressa in mq boss
                            // le voci commessa hanno la superficie memorizzata in mq boss
                            prezzoSpesa = prezzoSpesa + itemSpeseLavorazione.prezzomq *
                                Convert.ToDecimal(itemVociCommessa.area / 1000000.0)
                                * Convert.ToDecimal(itemSpeseLavorazione.numerostrutture);
                        }
                        // Example for the per-area branch: prezzo 10, prezzoh 0, prezzomq 20, area
                        // 2,500,000 and numerostrutture 2 give 10 + 20 × 2.5 × 2 = 110. The area
                        // division happens in double before the conversion to decimal.
                        Prezzo += prezzoSpesa;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DataBaseModel - GetSpeseMO" + ex.Message);
                throw NewEx;
            }

            return Prezzo;
        }

        /// <summary>
        /// Applies no rounding and takes the three amounts as already computed on the item.
        /// </summary>
        public decimal GetImponibile(VociCommessa itemVociCommessa)
        {
            return itemVociCommessa.CostoIndustriale + itemVociCommessa.importoprovvigioni + itemVociCommessa.ImportoUtile;
        }

        /// <summary>
        /// Calcolo per le spese varie
        /// </summary>
        /// <param name="itemVociCommessa"></param>
        public void SetPrezzoSpeseVarie(VociCommessa itemVociCommessa)
        {
            try
            {
                foreach (SpeseVarie itemSpeseVarie in itemVociCommessa.SpeseVarieVoce)
                {
                    // Entries with any of these four translated descriptions are skipped entirely:
                    // their prezzo is left unchanged and they enter no total.
                    if (!itemSpeseVarie.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_ALTRO", "")) &&
                        !itemSpeseVarie.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_IMBALLO", "")) &&
                        !itemSpeseVarie.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_MATERIALI_VARI", "")) &&
                        !itemSpeseVarie.descrspesa.Equals(FppTranslatorMsg.GetValue("ID_VIAGGIO", "")))
                    {
                        // A fixed price of exactly zero counts as absent and falls through to the
                        // percentage. percvoce is multiplied as it stands, e.g. 0.05 × 1234.5678 =
                        // 61.72839, which rounds to 61.728. Decimal Math.Round rounds midpoints to
                        // even, so 0.0125 becomes 0.012.
                        if (itemSpeseVarie.prezzofisso != System.Decimal.Zero)
                        {
                            // Uso la registrata
                            itemSpeseVarie.prezzo = Math.Round(itemSpeseVarie.prezzofisso, this._lnRound);
                        }
                        else
                        {
                            // in percentuale
                            itemSpeseVarie.prezzo = Math.Round(itemSpeseVarie.percvoce * itemVociCommessa.ImponibileSpeseVarieVoce, this._lnRound);
                        }

                        // isaddtot decides which of the two running totals and lists receives the
                        // priced entry.
                        if (itemSpeseVarie.isaddtot == true)
                        {
                            itemVociCommessa.SpeseVarieVoceTotalIncluse = itemVociCommessa.SpeseVarieVoceTotalIncluse + itemSpeseVarie.prezzo;
                            itemVociCommessa.SpeseVarieVoceIncluse.Add(itemSpeseVarie);
                        }
                        else
                        {
                            itemVociCommessa.SpeseVarieVoceTotalEscluse = itemVociCommessa.SpeseVarieVoceTotalEscluse + itemSpeseVarie.prezzo;
                            itemVociCommessa.SpeseVarieVoceEscluse.Add(itemSpeseVarie);
                        }
                    }

                }
                //ElaborateTotal
                itemVociCommessa.SpeseVarieVoceTotal = itemVociCommessa.SpeseVarieVoceTotalEscluse + itemVociCommessa.SpeseVarieVoceTotalIncluse;
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DataBaseModel - SetPrezzoSpeseVarie " + ex.Message);
                throw NewEx;
            }
        }



        #endregion public methods
        #region private methods
        /// <summary>
        /// Carica la valuta base
        /// </summary>
        private void SetValutaBase()
        {
            try
            {
                this.valutaBase = QueryHandler.getValutaBase();

                if (FPDbIni.General.IndicazioneValuta == true)
                {
                    this.printValuta = true;
                }
                else
                {
                    this.printValuta = false;
                }
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DataBaseModel - SetValutaBase " + ex.Message);
                throw NewEx;
            }
        }

        /// <summary>
        /// Each flag is only ever set to true here, never reset. The unit check compares against
        /// the exact text "BARS", case-sensitively.
        /// </summary>
        private void SetIniValueOrdineFornitore()
        {
            try
            {
                if (FPDbIni.Stock.ProfUnit.Equals(DataBaseEnum.ProfUnit.BARS.ToString()))
                {
                    this.llBars = true;
                }
                if (FPDbIni.Order.PrintDivByType)
                {
                    PrintDivByType = true;
                }
                if (FPDbIni.Order.UseMinSupply)
                {
                    UseMinSupply = true;
                }
            }
            catch (System.Exception ex)
            {
                System.Exception NewEx = new Exception("DataBaseModel - SetIniValueOrdineFornitore " + ex.Message);
                throw NewEx;
            }
        }
        #endregion private methods
    }
    #endregion DBCommessa
}
