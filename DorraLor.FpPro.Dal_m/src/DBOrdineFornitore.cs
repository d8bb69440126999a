/*
 * Loads supplier orders for printing and holds per-line order details. The DBOrdineFornitore
 * constructor picks orders by mode: a list of ids, one job, or all. For each order it computes the
 * discounted total and fills eleven detail lists, one per element category, through one of two
 * query families chosen by the ordering setting. Dettaglioordini holds a single order line, and
 * its CalcolaArea rounds the sizes up to the billing multiples and applies the minimum area. Any
 * exception in the constructor is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DorraLor.FpPro.Dal_m.DataBaseModel;
using DorraLor.Core.FPPro;
using FppLogManager;

namespace DorraLor.FpPro.Dal_m
{
    public class DBOrdineFornitore : DBCommessa
    {
        /// <summary>
        /// Values match the int OrdineType argument of the constructor; any other number loads no
        /// orders.
        /// </summary>
        public enum OrdFornType : int
        {
            All = 0,
            ListaOrdini = 1,
            Commessa = 2,
        }

        public decimal lnTot = 0;
        private double lnSconto = 0;

        #region Costruttore
        /// <summary>
        /// The parameterless base constructor runs first. ListaOrdini starts empty, so a mode with
        /// no match, or an empty id list, yields an empty list rather than null.
        /// </summary>
        public DBOrdineFornitore(int OrdineType, string gCommessa, List<int> idOrdiniFornitore)
        {
            // Passed unchanged as the level of every detail query below.
            int livello = 2;
            ListaOrdini = new List<Ordine>();
            try
            {
                if (OrdineType == (int)OrdFornType.ListaOrdini)
                {
                    foreach (int idOrdine in idOrdiniFornitore)
                    {
                        // Ids of -1 are skipped without running a query.
                        if (idOrdine != -1)
                        {
                            // this.Ordine ends up holding the last order fetched, including one
                            // rejected just below.
                            this.Ordine = QueryHandler.getOrdineFornitoreByIdOrdine(idOrdine);
                            // An order whose idordine is -1 is not added. That is also the value
                            // Ordine's default constructor sets.
                            if (this.Ordine.idordine != -1)
                            {
                                ListaOrdini.Add(this.Ordine);
                            }
                        }
                    }
                }
                else if (OrdineType == (int)OrdFornType.Commessa && !gCommessa.Equals(String.Empty))
                {
                    // Reached only in job mode with a non-empty name. gCommessa.Equals runs only
                    // in that mode, so a null name throws only there, and the exception is logged
                    // and rethrown below.
                    ListaOrdini = QueryHandler.getOrdiniFornitoreByCommessa(gCommessa);
                }
                else if (OrdineType == (int)OrdFornType.All)
                {
                    ListaOrdini = QueryHandler.getOrdiniFornitoreAll();
                }

                // Runs for every loaded order, whichever mode filled the list.
                foreach (Ordine ordine in ListaOrdini)
                {
                    // sconto works as a fraction: costo 200 with sconto 0.1 gives 200 × 0.9 = 180.
                    ordine.totaleOrdineScontato = ordine.costo * (1M - Convert.ToDecimal(ordine.sconto));

                    // The configured ordering is compared with the translated text for ID_CODICE.
                    // A match selects getDettaglioOrdineByIdOrdineAndTipo; any other value selects
                    // the TipoTratt variant. Both branches fill the same eleven lists with the
                    // same element types and level, so a new category must be added in both.
                    if (FPDbIni.Order.Ordinamento.Equals(FppTranslator.FppTranslatorMsg.GetValue("ID_CODICE", "")))
                    {
                        ordine.ListaDettaglioAccessoriPezzo = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_PZ, livello);
                        ordine.ListaDettaglioAccessoriMetroLineare = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_ML, livello);
                        ordine.ListaDettaglioAccessoriMetroQuadro = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_MQ, livello);
                        ordine.ListaDettaglioAccessoriGuarnizioni = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_GZ, livello);
                        ordine.ListaDettaglioPannelli = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_PAN, livello);
                        ordine.ListaDettaglioProfili = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_PROF, livello);
                        ordine.ListaDettaglioVetri = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_VTR, livello);
                        ordine.ListaDettaglioTipLiberaPezzo = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_PZ, livello);
                        ordine.ListaDettaglioTipLiberaMetroLineare = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_ML, livello);
                        ordine.ListaDettaglioTipLiberaMetroQuadro = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_MQ, livello);
                        ordine.ListaDettaglioTipLiberaGuarnizioni = QueryHandler.getDettaglioOrdineByIdOrdineAndTipo(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_GZ, livello);
                    }
                    else
                    {
                        ordine.ListaDettaglioAccessoriPezzo = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_PZ, livello);
                        ordine.ListaDettaglioAccessoriMetroLineare = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_ML, livello);
                        ordine.ListaDettaglioAccessoriMetroQuadro = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_MQ, livello);
                        ordine.ListaDettaglioAccessoriGuarnizioni = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_ACC_GZ, livello);
                        ordine.ListaDettaglioPannelli = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_PAN, livello);
                        ordine.ListaDettaglioProfili = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_PROF, livello);
                        ordine.ListaDettaglioVetri = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.KIT_VTR, livello);
                        ordine.ListaDettaglioTipLiberaPezzo = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_PZ, livello);
                        ordine.ListaDettaglioTipLiberaMetroLineare = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_ML, livello);
                        ordine.ListaDettaglioTipLiberaMetroQuadro = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_MQ, livello);
                        ordine.ListaDettaglioTipLiberaGuarnizioni = QueryHandler.getDettaglioOrdineByIdOrdineAndTipoTratt(ordine.idordine, DataBaseEnum.TipoElementoOrd.TIP_LIB_GZ, livello);
                    }
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception with its original stack trace after logging,
                // so callers still see the failure.
                LogManager.WriteLogException("(DBOrdineFornitore) DBOrdineFornitore - EXCEPTION: " + ex.Message);
                throw;
            }
        }
        #endregion Costruttore
    }
   
    /// <summary>
    /// One supplier order line with public fields set directly; the three use flags record whether
    /// CalcolaArea changed the area.
    /// </summary>
    public class Dettaglioordini
    {
        public int pkidDettaglioOrdini;
        public int idordine;
        public string marca;
        public string serie;
        public string codice;
        public double qtaordinata;
        public double qtaricevuta;
        public double qtaconsegnata;
        public decimal costo_grezzo;
        public decimal costo;
        public Boolean iscons;
        public string trattsupint;
        public string trattsupext;
        public string coloreint;
        public string coloreext;
        public string nomecomm;
        public string voce;
        public string descrinord;
        public string codiceraw;
        public double l;
        public double h;
        public bool showincarico;
        public int tipo;
        public double sconto1;
        public double sconto2;
        public string idverniciatura;
        public bool unvend;
        public string costoun;
        public int Qta_Stampa;
        public string Codice_Stampa;
        public string UnMis_Stampa;
        public double CostoUn_Stampa;
        public int Conf_Stampa;
        public int UnVend_Stampa;
        public double Area_Stampa;
        public string CodMag_Stampa;
        public string ClasseExport;
        public string Label;
        public double MultiploL;
        public double MultiploH;
        public double MinFatt;
        public double areaDettaglioMQ;
        public string codiceProfiloTrattato;

        public Boolean useMinFatt = false;
        public Boolean useMultiploL = false;
        public Boolean useMultiploH = false;
        public decimal costoScontato;
        public string scontoDettaglioString;

        #region metodi
        public Dettaglioordini()
        {
                  
            
        }

        /// <summary>
        /// Prints the first 28 fields, pkidDettaglioOrdini through costoun, in declaration order;
        /// the fields after costoun are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Dettaglio ordini:  {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} {17} {18} {19} {20} {21} {22} {23} {24} {25} {26} {27}",
                pkidDettaglioOrdini,
                idordine,
                marca,
                serie,
                codice,
                qtaordinata,
                qtaricevuta,
                qtaconsegnata,
                costo_grezzo,
                costo,
                iscons,
                trattsupint,
                trattsupext,
                coloreint,
                coloreext,
                nomecomm,
                voce,
                descrinord,
                codiceraw,
                l,
                h,
                showincarico,
                tipo,
                sconto1,
                sconto2,
                idverniciatura,
                unvend,
                costoun
                );
        }
        #endregion metodi

        /// <summary>
        /// Rounds l and h up to the next multiple of MultiploL and MultiploH when they are not
        /// already exact. It divides each by 1000, multiplies them together and by qtaordinata,
        /// then raises the result to at least MinFatt. Example: l 1050 with MultiploL 100 becomes
        /// 1100; h 2000 with MultiploH 500 stays 2000. With qta 2 that gives 1.1 × 2.0 × 2 = 4.4,
        /// and a MinFatt of 5 lifts it to 5 and sets useMinFatt.
        /// </summary>
        public void CalcolaArea()
        {
            double lMultiploL;
            double lMultiploH;

            lMultiploL = l;
            lMultiploH = h;
            
            areaDettaglioMQ = 0;

            // A zero multiple makes the remainder NaN, so the test is false and l is used as it
            // is.
            if (l % MultiploL > 0)
            {
                lMultiploL = (Math.Floor(l / MultiploL) + 1) * MultiploL;
                // The use flags are only ever set to true here and never reset, so a repeated call
                // keeps flags from earlier calls.
                useMultiploL = true;
            }
            if (h % MultiploH > 0)
            {
                lMultiploH = (Math.Floor(h / MultiploH) + 1) * MultiploH;
                useMultiploH = true;
            }
            areaDettaglioMQ = lMultiploL / 1000 * (lMultiploH / 1000) * qtaordinata;
            // The minimum is compared with the whole-line area, quantity included, not with a
            // single piece.
            if (areaDettaglioMQ < MinFatt)
            {
                areaDettaglioMQ = MinFatt;
                useMinFatt = true;
            }
        }
    }
}
