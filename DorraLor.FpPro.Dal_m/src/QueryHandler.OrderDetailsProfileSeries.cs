/*
 * Loads supplier orders, their detail lines, suppliers and profile series from the database, using
 * SQL text looked up by key in the XML query files under m_queriesXmlPath. Each query method opens
 * its own connection from the shared m_dbProvider and m_connectionString, binds named parameters,
 * runs a reader and turns rows into model objects through the getXxxFromDBReader mappers. Detail
 * lines read by the two public detail queries then go through completaItemDettaglio, which fills
 * the discounted cost, a discount label and a translated unit of measure. The Add... helpers look
 * up extra data for one existing detail line and write it into that same object. Every method
 * except completaItemDettaglio catches any failure and rethrows a plain Exception whose message is
 * prefixed with a method name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using System.Data.SqlClient;
using System.Xml;//per leggere file xml

using DorraLor.FpPro.Dal_m.DataBaseModel;
using DorraLor.FpPro.Dal_m;

using FppUtilities;
using FppTranslator;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// handler for the queries in this context. Uses an xml file with the queries as an embedded resource to get sql code for the queries.
    /// </summary>
    public static partial class QueryHandler
    {
        /// <summary>
        /// Returns the detail lines of one supplier order for one element kind, each already
        /// enriched by completaItemDettaglio with costs rounded to lnround decimals; an order with
        /// no matching rows gives an empty list, never null.
        /// </summary>
        public static List<Dettaglioordini> getDettaglioOrdineByIdOrdineAndTipo(int idOrdineFornitore, DataBaseEnum.TipoElementoOrd tipoElemento, int lnround)
        {
            List<Dettaglioordini> listaDettaglioOrdini = new List<Dettaglioordini>();
            // Declared outside the using block so the reader can be closed explicitly before the
            // connection is disposed.
            DbDataReader dbReader = null;

            try
            {
                // A new connection per call; the using block disposes it even when the query or
                // the row mapping throws.
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // The element kind is sent as an Int16 under the name @tipoElementoKit, so the
                    // SQL under GET_DETTAGLIO_BY_ORDINE_TIPO must use these exact parameter names.
                    DbParameter dbParamIdOrdine = DataAccessHelper.CreateParameter(dbCommand, "@idOrdineFornitore", idOrdineFornitore);
                    DbParameter dbParamTipoElemento = DataAccessHelper.CreateParameter(dbCommand, "@tipoElementoKit", Convert.ToInt16(tipoElemento));
                    dbCommand.Parameters.Add(dbParamIdOrdine);
                    dbCommand.Parameters.Add(dbParamTipoElemento);

                    // The SQL text is not in the code: it is read from ORDINEFORNITORECS.XML under
                    // the given key, so changing the query means editing that XML entry.
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_DETTAGLIO_BY_ORDINE_TIPO");
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    // HasRows only skips the loop; Read alone would also end it at once when there
                    // are no rows.
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Row mapping and enrichment happen while the reader is positioned on
                            // the row; completaItemDettaglio works only on the mapped object and
                            // does not touch the reader.
                            Dettaglioordini dettaglioOrdini = getDettaglioordiniFromDBReader(dbReader);
                            // Enrichment needs sconto1, sconto2, costo and UnMis_Stampa, so it
                            // must run after getDettaglioordiniFromDBReader has filled them.
                            completaItemDettaglio(dettaglioOrdini, tipoElemento, lnround);
                            listaDettaglioOrdini.Add(dettaglioOrdini);
                        }
                    }

                    // Closed before the using block ends so the connection is disposed with no
                    // open reader on it.
                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                // The new Exception keeps only the text of the original message, prefixed with the
                // method name; the original exception type and stack trace are not carried along.
                Exception exception = new Exception("getDettaglioOrdineByIdOrdineAndTipo - " + e.Message);
                throw exception;
            }
            return listaDettaglioOrdini;
        }

        /// <summary>
        /// Same flow, parameters and enrichment as getDettaglioOrdineByIdOrdineAndTipo; the only
        /// difference is the query key GET_DETTAGLIO_BY_ORDINE_TIPO_TRATT read from the same XML
        /// file.
        /// </summary>
        public static List<Dettaglioordini> getDettaglioOrdineByIdOrdineAndTipoTratt(int idOrdineFornitore, DataBaseEnum.TipoElementoOrd tipoElemento, int lnround)
        {
            List<Dettaglioordini> listaDettaglioOrdini = new List<Dettaglioordini>();
            DbDataReader dbReader = null;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter dbParamIdOrdine = DataAccessHelper.CreateParameter(dbCommand, "@idOrdineFornitore", idOrdineFornitore);
                    DbParameter dbParamTipoElemento = DataAccessHelper.CreateParameter(dbCommand, "@tipoElementoKit", Convert.ToInt16(tipoElemento));
                    dbCommand.Parameters.Add(dbParamIdOrdine);
                    dbCommand.Parameters.Add(dbParamTipoElemento);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_DETTAGLIO_BY_ORDINE_TIPO_TRATT");
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            Dettaglioordini dettaglioOrdini = getDettaglioordiniFromDBReader(dbReader);
                            completaItemDettaglio(dettaglioOrdini, tipoElemento, lnround);
                            listaDettaglioOrdini.Add(dettaglioOrdini);
                        }
                    }

                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("getDettaglioOrdineByIdOrdineAndTipo - " + e.Message);
                throw exception;
            }
            return listaDettaglioOrdini;
        }

        /// <summary>
        /// Fills the derived display fields of one detail line in place: costoScontato,
        /// scontoDettaglioString and a translated UnMis_Stampa. The tipoElemento argument is not
        /// used in the body.
        /// </summary>
        private static void completaItemDettaglio(Dettaglioordini dettaglioOrdini, DataBaseEnum.TipoElementoOrd tipoElemento, int lnround)
        {
            // Two discounts apply in cascade, not summed; when both are zero the cost is copied as
            // is and not rounded.
            if (dettaglioOrdini.sconto1 != 0 || dettaglioOrdini.sconto2 != 0)
            {
                // Example: costo 100, sconto1 10, sconto2 5 gives 100 × 0.90 × 0.95 = 85.5.
                // Math.Round on decimal uses banker's rounding by default, so with lnround 2 a
                // value of 2.345 becomes 2.34. lnround outside 0 to 28 makes Math.Round throw, and
                // the caller wraps that exception.
                dettaglioOrdini.costoScontato = Math.Round(dettaglioOrdini.costo *
                    ((100 - Convert.ToDecimal(dettaglioOrdini.sconto1)) / 100) *
                    ((100 - Convert.ToDecimal(dettaglioOrdini.sconto2)) / 100)
                    , lnround);
            }
            else
            {
                // No rounding on this branch, so an undiscounted cost keeps all of its stored
                // decimals.
                dettaglioOrdini.costoScontato = dettaglioOrdini.costo;
            }

            // Reset first so the label reflects only the current discounts.
            dettaglioOrdini.scontoDettaglioString = string.Empty;
            // The discounts are doubles and ToString uses the current culture, so a value of 12.5
            // may appear as "12,5".
            if (dettaglioOrdini.sconto1 != 0)
            {
                dettaglioOrdini.scontoDettaglioString = dettaglioOrdini.sconto1.ToString();
            }
            if (dettaglioOrdini.sconto2 != 0)
            {
                // Builds "10 + 5" when both discounts are set, "10" with only the first, and "5"
                // with only the second, never with a leading " + ".
                if (!dettaglioOrdini.scontoDettaglioString.Equals(string.Empty))
                {
                    dettaglioOrdini.scontoDettaglioString = dettaglioOrdini.scontoDettaglioString + " + " + dettaglioOrdini.sconto2.ToString();
                }
                else
                {
                    dettaglioOrdini.scontoDettaglioString = dettaglioOrdini.sconto2.ToString();
                }
            }

            // UnMis_Stampa comes from ToString on the reader value, so a NULL column gives an
            // empty string here and the translation call is skipped.
            if (!dettaglioOrdini.UnMis_Stampa.Equals(string.Empty))
            {
                // The unit text is replaced by what FppTranslatorMsg.GetValue returns for it, with
                // an empty string as the second argument.
                dettaglioOrdini.UnMis_Stampa = FppTranslatorMsg.GetValue(dettaglioOrdini.UnMis_Stampa, "");
            }
        }

        /// <summary>
        /// Crea un oggetto Ordine a partire dal datareader passato
        /// </summary>
        /// <param name="dbReader">dbreader da cui estrarre i valori</param>
        /// <returns></returns>
        public static Ordine getOrdineFromDBReader(DbDataReader dbReader)
        {
            // Maps the current reader row to an Ordine; the reader must already be positioned on a
            // row. A NULL column gives an empty string from ToString, and the code maps that to
            // defaults: -1 for ids, 0 for sconto, DateTime.MinValue for dates and false for flags.
            Ordine ordine = new Ordine();
            try
            {
                // pkid is read with GetInt32, so it must be a non-NULL int column; otherwise the
                // getter throws and the exception is wrapped below.
                ordine.pkidOrdineFornitore = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                // Uses -1 for a missing idordine or fornitoreid, so callers can tell "no id" apart
                // from a real id 0.
                ordine.idordine = dbReader["idordine"].ToString().Equals(string.Empty)
                    ? -1
                    : Convert.ToInt32(dbReader["idordine"].ToString());

                ordine.fornitoreid = dbReader["fornitoreid"].ToString().Equals(string.Empty)
                    ? -1
                    : Convert.ToInt32(dbReader["fornitoreid"].ToString());

                // costo has no NULL check, so a NULL cost makes the whole row fail to map.
                ordine.costo = dbReader.GetDecimal(dbReader.GetOrdinal("costo"));
                // descr goes through GetEncodedString; pagamento and note below are taken as raw
                // text.
                ordine.descr = GetEncodedString(dbReader["descr"].ToString());

                ordine.sconto = dbReader["sconto"].ToString().Equals(string.Empty)
                    ? 0
                    : Convert.ToDouble(dbReader["sconto"].ToString());

                // The empty-string test only guards NULL; a non-NULL value must be a real date
                // column, since GetDateTime does not parse text.
                ordine.dataconsegna = dbReader["dataconsegna"].ToString().Equals(string.Empty)
                    ? DateTime.MinValue
                    : dbReader.GetDateTime(dbReader.GetOrdinal("dataconsegna"));

                ordine.datacompilazione = dbReader["datacompilazione"].ToString().Equals(string.Empty)
                    ? DateTime.MinValue
                    : dbReader.GetDateTime(dbReader.GetOrdinal("datacompilazione"));

                ordine.pagamento = dbReader["pagamento"].ToString();
                ordine.note = dbReader["note"].ToString();
                
                // These three flags are parsed as integer text and then converted, so "1" gives
                // true and "0" gives false; a column returning "True" would make Convert.ToInt32
                // throw.
                ordine.flagaperto = dbReader["flagaperto"].ToString().Equals(string.Empty)
                    ? false
                    : Convert.ToBoolean(Convert.ToInt32(dbReader["flagaperto"].ToString()));

                ordine.flagconsegnato = dbReader["flagconsegnato"].ToString().Equals(string.Empty)
                    ? false
                    : Convert.ToBoolean(Convert.ToInt32(dbReader["flagconsegnato"].ToString()));

                ordine.flagnomag = dbReader["flagnomag"].ToString().Equals(string.Empty)
                    ? false
                    : Convert.ToBoolean(Convert.ToInt32(dbReader["flagnomag"].ToString()));

                ordine.tipoord = dbReader["tipoord"].ToString();

                // Unlike the flags above, these three are read with GetBoolean, so their columns
                // must come back as a boolean type.
                ordine.flagverniciatura = dbReader["flagverniciatura"].ToString().Equals(string.Empty)
                    ? false
                    : dbReader.GetBoolean(dbReader.GetOrdinal("flagverniciatura"));

                ordine.flagignoramagaz = dbReader["flagignoramagaz"].ToString().Equals(string.Empty)
                    ? false
                    : dbReader.GetBoolean(dbReader.GetOrdinal("flagignoramagaz"));

                ordine.flagnascondiprezzo = dbReader["flagnascondiprezzo"].ToString().Equals(string.Empty)
                    ? false
                    : dbReader.GetBoolean(dbReader.GetOrdinal("flagnascondiprezzo"));

                ordine.fornitoreconsegna = dbReader["fornitoreconsegna"].ToString();
                
                ordine.valuta = dbReader["valuta"].ToString();

                // Delivery-address fields are copied as raw text; a NULL column becomes an empty
                // string.
                ordine.RagSoc_Dest = dbReader["RagSoc_Dest"].ToString();
                ordine.Riferimento_Dest = dbReader["Riferimento_Dest"].ToString();
                ordine.Indirizzo_Dest = dbReader["Indirizzo_Dest"].ToString();
                ordine.CAP_Dest = dbReader["CAP_Dest"].ToString();
                ordine.Citta_Dest = dbReader["Citta_Dest"].ToString();
                ordine.Prov_Dest = dbReader["Prov_Dest"].ToString();
                ordine.Stato_Dest = dbReader["Stato_Dest"].ToString();
                ordine.Tel_Dest = dbReader["Tel_Dest"].ToString();
                ordine.Fax_Dest = dbReader["Fax_Dest"].ToString();
                ordine.PartIva_Dest = dbReader["PartIva_Dest"].ToString();
                ordine.E_Mail_Dest = dbReader["E_Mail_Dest"].ToString();
                ordine.CodDaFornitore = dbReader["CodDaFornitore"].ToString();
                ordine.CodPrincDaFornitore = dbReader["CodPrincDaFornitore"].ToString();
                ordine.Notes_Dest = dbReader["Notes_Dest"].ToString();
                ordine.nomeCommessa = dbReader["nomeCommessa"].ToString();
            }
            catch (Exception e)
            {
                Exception exception = new Exception("getOrdineFromDBReader - " + e.Message);
                throw exception;
            }
            return ordine;
        }

        /// <summary>
        /// Maps the current reader row to a Fornitore. Only pkid must be non-NULL; every other
        /// column becomes an empty string, or 0 for sconto, when NULL.
        /// </summary>
        public static Fornitore getFornitoreFromDBReader (DbDataReader dbReader)
        {
            Fornitore fornitore = new Fornitore();
            try
            {
                // Most text fields go through GetEncodedString, but cap, tel, fax and partiva are
                // copied as raw text.
                fornitore.pkidFornitore = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                fornitore.nome = GetEncodedString(dbReader["nome"].ToString());
                fornitore.riferimento = GetEncodedString(dbReader["riferimento"].ToString());
                fornitore.indirizzo = GetEncodedString(dbReader["indirizzo"].ToString());
                fornitore.cap = dbReader["cap"].ToString();
                fornitore.citta = GetEncodedString(dbReader["citta"].ToString());
                fornitore.prov = GetEncodedString(dbReader["prov"].ToString());
                fornitore.stato = GetEncodedString(dbReader["stato"].ToString());
                fornitore.tel = dbReader["tel"].ToString();
                fornitore.fax = dbReader["fax"].ToString();
                fornitore.partiva = dbReader["partiva"].ToString();
                fornitore.pagamento = GetEncodedString(dbReader["pagamento"].ToString());
                fornitore.bancaappoggio = GetEncodedString(dbReader["bancaappoggio"].ToString());
                fornitore.sconto = dbReader["sconto"].ToString().Equals(string.Empty) ? 0 : Convert.ToDouble(dbReader["sconto"].ToString());
                fornitore.note = GetEncodedString(dbReader["note"].ToString());
                fornitore.e_mail = GetEncodedString(dbReader["e_mail"].ToString());
            }
            catch (Exception e)
            {
                Exception exception = new Exception("getFornitoreFromDBReader - " + e.Message);
                throw exception;
            }
            return fornitore;
        }

        /// <summary>
        /// Maps the current reader row to a Dettaglioordini with no enrichment; the discounted cost
        /// and the labels are filled later by completaItemDettaglio.
        /// </summary>
        public static Dettaglioordini getDettaglioordiniFromDBReader (DbDataReader dbReader)
        {
            Dettaglioordini dettaglioordini = new Dettaglioordini();
            try
            {
                // pkid, idordine, the quantities, costo_grezzo, costo, l, h, tipo, sconto1 and
                // sconto2 are read with typed getters and no NULL check, so a NULL in any of them
                // makes the row fail to map.
                dettaglioordini.pkidDettaglioOrdini = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));

                dettaglioordini.idordine = dbReader.GetInt32(dbReader.GetOrdinal("idordine"));
                dettaglioordini.marca = GetEncodedString(dbReader["marca"].ToString());
                dettaglioordini.serie = GetEncodedString(dbReader["serie"].ToString());
                dettaglioordini.codice = GetEncodedString(dbReader["codice"].ToString());
                // The quantities are read with GetDouble, so these columns must be floating-point
                // typed; the typed getters do not convert from other column types.
                dettaglioordini.qtaordinata = dbReader.GetDouble(dbReader.GetOrdinal("qtaordinata"));
                dettaglioordini.qtaricevuta = dbReader.GetDouble(dbReader.GetOrdinal("qtaricevuta"));
                dettaglioordini.qtaconsegnata = dbReader.GetDouble(dbReader.GetOrdinal("qtaconsegnata"));
                dettaglioordini.costo_grezzo = dbReader.GetDecimal(dbReader.GetOrdinal("costo_grezzo"));
                dettaglioordini.costo = dbReader.GetDecimal(dbReader.GetOrdinal("costo"));
                // iscons, showincarico and unvend are integer text turned into bool, so "0" gives
                // false and any other integer gives true.
                dettaglioordini.iscons = dbReader["iscons"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["iscons"].ToString()));
                dettaglioordini.trattsupint = GetEncodedString(dbReader["trattsupint"].ToString());
                dettaglioordini.trattsupext = GetEncodedString(dbReader["trattsupext"].ToString());
                dettaglioordini.coloreint = GetEncodedString(dbReader["coloreint"].ToString());
                dettaglioordini.coloreext = GetEncodedString(dbReader["coloreext"].ToString());
                dettaglioordini.nomecomm = GetEncodedString(dbReader["nomecomm"].ToString());
                dettaglioordini.voce = GetEncodedString(dbReader["voce"].ToString());
                dettaglioordini.descrinord = GetEncodedString(dbReader["descrinord"].ToString());
                dettaglioordini.codiceraw = GetEncodedString(dbReader["codiceraw"].ToString());
                dettaglioordini.l = dbReader.GetDouble(dbReader.GetOrdinal("l"));
                dettaglioordini.h = dbReader.GetDouble(dbReader.GetOrdinal("h"));
                dettaglioordini.showincarico = dbReader["showincarico"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["showincarico"].ToString()));
                dettaglioordini.tipo = dbReader.GetInt32(dbReader.GetOrdinal("tipo"));
                dettaglioordini.sconto1 = dbReader.GetDouble(dbReader.GetOrdinal("sconto1"));
                dettaglioordini.sconto2 = dbReader.GetDouble(dbReader.GetOrdinal("sconto2"));
                dettaglioordini.idverniciatura = GetEncodedString(dbReader["idverniciatura"].ToString());
                dettaglioordini.unvend = dbReader["unvend"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["unvend"].ToString()));
                // costoun stays a string, with "0" when NULL, unlike CostoUn_Stampa, which is
                // numeric.
                dettaglioordini.costoun = dbReader["costoun"].ToString().Equals(string.Empty) ? "0" : dbReader["costoun"].ToString();
                // Qta_Stampa, Conf_Stampa and UnVend_Stampa are parsed from text with
                // Convert.ToInt32, so a value with decimals makes the parse throw.
                dettaglioordini.Qta_Stampa = dbReader["Qta_Stampa"].ToString().Equals(string.Empty) ? 0 : Convert.ToInt32(dbReader["Qta_Stampa"].ToString());
                dettaglioordini.Codice_Stampa = GetEncodedString(dbReader["Codice_Stampa"].ToString());
                dettaglioordini.UnMis_Stampa = dbReader["UnMis_Stampa"].ToString();
                // CostoUn_Stampa and Area_Stampa fall back to 0 only when NULL; otherwise they are
                // read with GetDouble and must be floating-point columns.
                dettaglioordini.CostoUn_Stampa = dbReader["CostoUn_Stampa"].ToString().Equals(string.Empty) ? 0 : dbReader.GetDouble(dbReader.GetOrdinal("CostoUn_Stampa"));
                dettaglioordini.Conf_Stampa = dbReader["Conf_Stampa"].ToString().Equals(string.Empty) ? 0 : Convert.ToInt32(dbReader["Conf_Stampa"].ToString());
                dettaglioordini.UnVend_Stampa = dbReader["UnVend_Stampa"].ToString().Equals(string.Empty) ? 0 : Convert.ToInt32(dbReader["UnVend_Stampa"].ToString());
                dettaglioordini.Area_Stampa = dbReader["Area_Stampa"].ToString().Equals(string.Empty) ? 0 : dbReader.GetDouble(dbReader.GetOrdinal("Area_Stampa"));
                dettaglioordini.CodMag_Stampa = dbReader["CodMag_Stampa"].ToString();
                dettaglioordini.ClasseExport = dbReader["ClasseExport"].ToString();
                // The column is read as lower-case "label", while the property is Label.
                dettaglioordini.Label = dbReader["label"].ToString();
            }
            catch (Exception e)
            {
                Exception exception = new Exception("getDettaglioordiniFromDBReader - " + e.Message);
                throw exception;
            }
            return dettaglioordini;
        }

        /// <summary>
        /// Looks up MultiploL, MultiploH and MinFatt for a detail line by brand, series and code,
        /// writes them into the same object and returns it. When the query has no row, those three
        /// fields keep their previous values.
        /// </summary>
        private static Dettaglioordini AddMinFattAccMQByCodiceMarcaSerie(Dettaglioordini dettaglioMQ)
        {
            DbDataReader dbReader = null;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();

                    // marca, serie and codice are sent as they are on the object, after mapping.
                    DbParameter dbParamDettaglioMarca = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioMarca", dettaglioMQ.marca);
                    DbParameter dbParamDettaglioSerie = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioSerie", dettaglioMQ.serie);
                    DbParameter dbParamDettaglioCodice = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioCodice", dettaglioMQ.codice);
                    dbCommand.Parameters.Add(dbParamDettaglioMarca);
                    dbCommand.Parameters.Add(dbParamDettaglioSerie);
                    dbCommand.Parameters.Add(dbParamDettaglioCodice);

                    // Uses the ADD_MINFATT_ACCMQ_BY_CODICE_MARCA_SERIE query; the TipLib variant
                    // below is identical apart from its key.
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "ADD_MINFATT_ACCMQ_BY_CODICE_MARCA_SERIE");
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        // Only the first row is used; any further rows are ignored.
                        if (dbReader.Read())
                        {
                            dettaglioMQ.MultiploL = dbReader.GetDouble(dbReader.GetOrdinal("MultiploL"));
                            dettaglioMQ.MultiploH = dbReader.GetDouble(dbReader.GetOrdinal("MultiploH"));
                            dettaglioMQ.MinFatt = dbReader.GetDouble(dbReader.GetOrdinal("min_fatt"));
                        }
                    }
                    // The three columns are read with GetDouble and no NULL check, so a NULL in
                    // the first row makes the method throw.
                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("AddMinFattAccMQByCodiceMarcaSerie - " + e.Message);
                throw exception;
            }
            // Returns the object it was given, not a copy, so the caller's reference already holds
            // the new values.
            return dettaglioMQ;
        }

        /// <summary>
        /// Same flow and parameters as AddMinFattAccMQByCodiceMarcaSerie, using the
        /// ADD_MINFATT_TIPLIBMQ_BY_CODICE_MARCA_SERIE query.
        /// </summary>
        private static Dettaglioordini AddMinFattTipLibMQByCodiceMarcaSerie(Dettaglioordini dettaglioMQ)
        {
            DbDataReader dbReader = null;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();

                    DbParameter dbParamDettaglioMarca = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioMarca", dettaglioMQ.marca);
                    DbParameter dbParamDettaglioSerie = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioSerie", dettaglioMQ.serie);
                    DbParameter dbParamDettaglioCodice = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioCodice", dettaglioMQ.codice);
                    dbCommand.Parameters.Add(dbParamDettaglioMarca);
                    dbCommand.Parameters.Add(dbParamDettaglioSerie);
                    dbCommand.Parameters.Add(dbParamDettaglioCodice);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "ADD_MINFATT_TIPLIBMQ_BY_CODICE_MARCA_SERIE");
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            dettaglioMQ.MultiploL = dbReader.GetDouble(dbReader.GetOrdinal("MultiploL"));
                            dettaglioMQ.MultiploH = dbReader.GetDouble(dbReader.GetOrdinal("MultiploH"));
                            dettaglioMQ.MinFatt = dbReader.GetDouble(dbReader.GetOrdinal("min_fatt"));
                        }
                    }
                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("AddMinFattTipLibMQByCodiceMarcaSerie - " + e.Message);
                throw exception;
            }
            return dettaglioMQ;
        }

        /// <summary>
        /// Same in-place update of MultiploL, MultiploH and MinFatt, but the lookup uses only
        /// series and code, and the query depends on the line's tipo.
        /// </summary>
        private static Dettaglioordini AddMinFattGlsPanByCodiceSerie(Dettaglioordini dettaglioMQ)
        {
            DbDataReader dbReader = null;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();

                    DbParameter dbParamDettaglioSerie = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioSerie", dettaglioMQ.serie);
                    // The line's codice is bound under @codiceGlsPanMQ for both queries.
                    DbParameter dbParamCodiceGlsPanMQ = DataAccessHelper.CreateParameter(dbCommand, "@codiceGlsPanMQ", dettaglioMQ.codice);
                    dbCommand.Parameters.Add(dbParamDettaglioSerie);
                    dbCommand.Parameters.Add(dbParamCodiceGlsPanMQ);

                    // tipo equal to KIT_PAN selects the panel query, and KIT_VTR selects the glass
                    // query.
                    if (dettaglioMQ.tipo == Convert.ToInt16(DataBaseEnum.TipoElementoOrd.KIT_PAN))
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "ADD_MINFATT_PAN_BY_CODICE_SERIE");
                    }
                    else if (dettaglioMQ.tipo == Convert.ToInt16(DataBaseEnum.TipoElementoOrd.KIT_VTR))
                    {
                        dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "ADD_MINFATT_GLS_BY_CODICE_SERIE");
                    }
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            dettaglioMQ.MultiploL = dbReader.GetDouble(dbReader.GetOrdinal("MultiploL"));
                            dettaglioMQ.MultiploH = dbReader.GetDouble(dbReader.GetOrdinal("MultiploH"));
                            dettaglioMQ.MinFatt = dbReader.GetDouble(dbReader.GetOrdinal("min_fatt"));
                        }
                    }
                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("AddMinFattPanByCodiceSerie - " + e.Message);
                throw exception;
            }
            return dettaglioMQ;
        }

        /// <summary>
        /// Builds codiceProfiloTrattato for a profile line from its series, code and external and
        /// internal surface treatments. All matching codes are joined with single spaces, so rows
        /// "A1" and "B2" give "A1 B2".
        /// </summary>
        private static void AddCodiceTrattProfByCodiceSerieTratt(Dettaglioordini dettaglioProfilo)
        {
            DbDataReader dbReader = null;

            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();

                    DbParameter dbParamDettaglioSerie = DataAccessHelper.CreateParameter(dbCommand, "@dettaglioSerie", dettaglioProfilo.serie);
                    DbParameter dbParamCodiceProfilo = DataAccessHelper.CreateParameter(dbCommand, "@codiceProfilo", dettaglioProfilo.codice);
                    DbParameter dbParamTrattsupext = DataAccessHelper.CreateParameter(dbCommand, "@trattsupextProfilo", dettaglioProfilo.trattsupext);
                    DbParameter dbParamTrattsupint = DataAccessHelper.CreateParameter(dbCommand, "@trattsupintProfilo", dettaglioProfilo.trattsupint);
                    dbCommand.Parameters.Add(dbParamDettaglioSerie);
                    dbCommand.Parameters.Add(dbParamCodiceProfilo);
                    dbCommand.Parameters.Add(dbParamTrattsupext);
                    dbCommand.Parameters.Add(dbParamTrattsupint);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "ADD_CODICE_TRATT_PROF_BY_CODICE_SERIE_TRATT");
                    dbCommand.Connection = dbConnection;

                    dbReader = dbCommand.ExecuteReader();
                    // Reset before reading so that a query with no rows leaves an empty string and
                    // not a value from an earlier call.
                    dettaglioProfilo.codiceProfiloTrattato = string.Empty;

                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // An empty current value starts the list with no leading space; if the
                            // first row's code is empty, the next code also starts the list.
                            if (dettaglioProfilo.codiceProfiloTrattato.Equals(string.Empty))
                            {
                                dettaglioProfilo.codiceProfiloTrattato = GetEncodedString(dbReader["codiceproftrattato"].ToString());
                            }
                            else
                            {
                                dettaglioProfilo.codiceProfiloTrattato = dettaglioProfilo.codiceProfiloTrattato +
                                    " " + GetEncodedString(dbReader["codiceproftrattato"].ToString());
                            }
                        }
                    }
                    dbReader.Close();
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("AddCodiceTrattProfByCodiceSerieTratt - " + e.Message);
                throw exception;
            }
        }

        /// <summary>
        /// restituisce la lista completa di serie di profilo
        /// </summary>
        /// <returns></returns>
        public static List<string> GetSerieProfile()
        {
            // Each row adds the text of its first column in query order, whatever that column is
            // named; NULL gives an empty string, and duplicates are kept as returned.
            List<string> listSerie = new List<string>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_SERIE_PROF");
                    dbCommand.Connection = dbConnection;

                    DbDataReader dbReader = dbCommand.ExecuteReader();

                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            listSerie.Add(dbReader[0].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetSerieProfile - " + e.Message);
                throw exception;
            }
            return listSerie;
        }

        /// <summary>
        /// restituisce le correzioni de l'intera tabella FP_SERIE
        /// </summary>
        /// <returns></returns>
        public static ICollection<SerieProfilo> GetAllSerieProfile()
        {
            // Each row becomes one SerieProfilo; NULL columns map to 0 or an empty string. An
            // empty table gives an empty collection.
            ICollection<SerieProfilo> listSerie = new List<SerieProfilo>();
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_ALL_SERIE_PROF");
                    dbCommand.Connection = dbConnection;

                    DbDataReader dbReader = dbCommand.ExecuteReader();

                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            SerieProfilo item = new SerieProfilo();

                            item.Id = dbReader["PkId"] == DBNull.Value ? 0 : Convert.ToInt32(dbReader["PkId"]);
                            item.Serie = dbReader["Serie"] == DBNull.Value ? string.Empty : dbReader["Serie"].ToString();
                            item.CorrezioneRiporto = dbReader["CorrRiporto"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrRiporto"]);
                            item.CorrezioneSottozoccolo = dbReader["CorrSottozoccolo"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrSottozoccolo"]);
                            item.CorrezioneDistanziale = dbReader["CorrDistanziale"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrDistanziale"]);
                            item.CorrezionePressore = dbReader["CorrPressore"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrPressore"]);
                            item.CorrezioneCartellina = dbReader["CorrCartellina"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrCartellina"]);

                            listSerie.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetAllSerieProfile - " + e.Message);
                throw exception;
            }
            return listSerie;
        }

        /// <summary>
        /// restituisce le correzioni della serie indicata della tabella FP_SERIE
        /// </summary>
        /// <returns></returns>
        public static SerieProfilo GetSerieProfileById(string codSerie)
        {
            // Stays null unless the query returns a row, so callers must handle null for an
            // unknown series.
            SerieProfilo item = null;
            try
            {
                using (DbConnection dbConnection = m_dbProvider.CreateConnection())
                {
                    dbConnection.ConnectionString = m_connectionString;
                    dbConnection.Open();

                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // The series code is bound as @Serie for the GET_SERIE_PROF_BY_ID_SERIE query.
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_SERIE_PROF_BY_ID_SERIE");
                    dbCommand.Connection = dbConnection;
                    DbParameter dbParamIdSerie = DataAccessHelper.CreateParameter(dbCommand, "@Serie", codSerie);
                    dbCommand.Parameters.Add(dbParamIdSerie);

                    DbDataReader dbReader = dbCommand.ExecuteReader();

                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // A new object for each row, so with several matching rows the last
                            // one read is returned.
                            item = new SerieProfilo();

                            item.Id = dbReader["PkId"] == DBNull.Value ? 0 : Convert.ToInt32(dbReader["PkId"]);
                            item.Serie = dbReader["Serie"] == DBNull.Value ? string.Empty : dbReader["Serie"].ToString();
                            item.CorrezioneRiporto = dbReader["CorrRiporto"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrRiporto"]);
                            item.CorrezioneSottozoccolo = dbReader["CorrSottozoccolo"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrSottozoccolo"]);
                            item.CorrezioneDistanziale = dbReader["CorrDistanziale"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrDistanziale"]);
                            item.CorrezionePressore = dbReader["CorrPressore"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrPressore"]);
                            item.CorrezioneCartellina = dbReader["CorrCartellina"] == DBNull.Value ? 0 : Convert.ToDouble(dbReader["CorrCartellina"]);

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exception exception = new Exception("GetAllSerieProfile - " + e.Message);
                throw exception;
            }
            return item;
        }
    }
}
