/*
 * Reads and writes offer and supplier-order data through the shared provider factory m_dbProvider,
 * the connection string m_connectionString and SQL text loaded by key from XML files under
 * m_queriesXmlPath. Each public query method opens its own connection in a using block, binds
 * named parameters, runs one command and lets the connection close on exit. The ...FromDBReader
 * mappers copy the reader's current row into a model object, so callers must have called Read
 * first. The order readers map rows with getOrdineFromDBReader, then attach a supplier and a
 * currency to each order through nested lookups. Failures are rethrown as new exceptions whose
 * message starts with a method label.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using FppUtilities;
using DorraLor.FpPro.Dal_m.DataBaseModel;

namespace DorraLor.FpPro.Dal_m
{
    static public partial class QueryHandler
    {
        /// <summary>
        /// Insert di una Introduzione/Conclusione
        /// </summary>
        /// <returns></returns>
        public static bool InsertIntroConcl(string nome, string testo, bool isIntro, bool isConcl,bool isDefault, int tipo)
        {
            // Starts false, but false is never actually returned: any failure below throws, so a
            // caller gets either true or an exception.
            var returnValue = false;
            try
            {
                // A fresh connection per call; the using block closes it on every exit, including
                // the rethrow from the catch below.
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    // The connection string has to be set before Open, because Open uses it to
                    // connect.
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    // The command comes from the same provider factory as the connection, so the
                    // parameter objects built from it match that provider. It is tied to the
                    // connection only just before execution.
                    var cmd = m_dbProvider.CreateCommand();

                    var pNome = DataAccessHelper.CreateParameter(cmd, "@nome", nome);
                    var pTesto = DataAccessHelper.CreateParameter(cmd, "@testo", testo);
                    // Flags are stored as 16-bit integers: Convert.ToInt16 turns true into 1 and
                    // false into 0. getIntroConclFromDBReader decodes that encoding back with
                    // Convert.ToInt32 and Convert.ToBoolean.
                    var pIsIntro = DataAccessHelper.CreateParameter(cmd, "@isIntro", Convert.ToInt16(isIntro));
                    var pIsConcl = DataAccessHelper.CreateParameter(cmd, "@isConcl", Convert.ToInt16(isConcl));
                    var pIsDefault = DataAccessHelper.CreateParameter(cmd, "@isDefault", Convert.ToInt16(isDefault));
                    // tipo is passed as an int, but getIntroConclFromDBReader reads it back with
                    // Convert.ToInt16. A value such as 40000 could be written here yet would throw
                    // an OverflowException when read.
                    var pTipo = DataAccessHelper.CreateParameter(cmd, "@tipo", tipo); 

                    // Parameters are added in creation order; a provider that binds by position
                    // rather than by name relies on the SQL text using the placeholders in this
                    // same order.
                    cmd.Parameters.Add(pNome);
                    cmd.Parameters.Add(pTesto);
                    cmd.Parameters.Add(pIsIntro);
                    cmd.Parameters.Add(pIsConcl);
                    cmd.Parameters.Add(pIsDefault);
                    cmd.Parameters.Add(pTipo);

                    // The statement is looked up under INSERT_INTROCONCL in OFFERTACS.XML, so its
                    // placeholder names must match the six @ names bound above.
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "INSERT_INTROCONCL");

                    // Assigned only after the parameters and SQL are in place; ExecuteNonQuery
                    // needs both the connection set and open.
                    cmd.Connection = theConnection;
                    // The affected-row count is not checked, so an insert that affects zero rows
                    // still reports true.
                    var insertedItem = cmd.ExecuteNonQuery();
                    returnValue = true;
                }
            }
            catch (System.Exception ex)
            {
                // Only the caught exception's message is carried over, prefixed with the method
                // name; its type and inner details are not attached to the new exception.
                System.Exception e = new System.Exception("InsertIntroConcl - " + ex.Message);
                throw e;
            }
            return returnValue;
        }
        /// <summary>
        /// Update del testo e di isdefault
        /// </summary>
        /// <returns></returns>
        public static bool UpdateIntroConclTestoIsDefaultById(string testo,  bool isDefault, int pkId)
        {
            // As in InsertIntroConcl, success yields true and any failure throws, so false never
            // reaches the caller.
            var returnValue = false;
            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    var cmd = m_dbProvider.CreateCommand();

                    // The text and the 0/1 flag are both bound here; which row they change depends
                    // on how the SQL under UPDATE_INTROCONCL_TESTO_ISDEFAULT_BY_ID uses @pkId.
                    var pTesto = DataAccessHelper.CreateParameter(cmd, "@testo", testo);
                    var pIsDefault = DataAccessHelper.CreateParameter(cmd, "@isDefault", Convert.ToInt16(isDefault));
                    var pPkId = DataAccessHelper.CreateParameter(cmd, "@pkId", pkId);

                    cmd.Parameters.Add(pTesto);
                    cmd.Parameters.Add(pIsDefault);
                    cmd.Parameters.Add(pPkId);

                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTROCONCL_TESTO_ISDEFAULT_BY_ID");

                    cmd.Connection = theConnection;
                    // The row count is ignored: an unknown pkId updates nothing and still returns
                    // true.
                    var retValue = cmd.ExecuteNonQuery();
                    returnValue = true;
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("UpdateIntroConclTestoIsDefaultById - " + ex.Message);
                throw e;
            }
            return returnValue;
        }
        /// <summary>
        /// Update del flag isdefault per id
        /// </summary>
        /// <returns></returns>
        public static bool UpdateIntroConclIsDefaultById( bool isDefault, int pkId)
        {
            var returnValue = false;
            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    var cmd = m_dbProvider.CreateCommand();
                    // Only the flag is bound here, with the same 0/1 encoding as the other
                    // writers; the SQL under UPDATE_INTROCONCL_ISDEFAULT_BY_ID decides which rows
                    // change.
                    var pIsDefault = DataAccessHelper.CreateParameter(cmd, "@isDefault", Convert.ToInt16(isDefault));
                    var pPkId = DataAccessHelper.CreateParameter(cmd, "@pkId", pkId);

                    cmd.Parameters.Add(pIsDefault);
                    cmd.Parameters.Add(pPkId);

                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTROCONCL_ISDEFAULT_BY_ID");

                    cmd.Connection = theConnection;
                    // As above, zero affected rows still yields true.
                    var retValue = cmd.ExecuteNonQuery();
                    returnValue = true;
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("UpdateIntroConclIsDefaultById - " + ex.Message);
                throw e;
            }
            return returnValue;
        }


        /// <summary>
        ///  Metodo che prende il valore delle varie colonne della tabelle vocicommessa a partire
        ///  dal recordset dbReader di ADO.NET
        /// </summary>
        /// <param name="dbReader"></param>
        /// <returns></returns>
        public static VociCommessa getVociCommessaFromDBReader(DbDataReader dbReader)
        {
            // Reads only the reader's current row and never advances it, so the caller must have
            // positioned it with Read. Every column named below must exist in the result set, or
            // GetOrdinal and the indexer throw into the catch.
            var returnValue = new VociCommessa();
            try
            {
                // Typed getters such as GetInt32 and GetDecimal need a non-NULL value of a
                // matching type. Columns read this way have no NULL fallback, so a NULL there ends
                // in the catch.
                returnValue.pkidVociCommessa = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                returnValue.nome = dbReader["nome"].ToString();
                // A NULL column turns into an empty string through DBNull's ToString, which is
                // what this test detects. Here a NULL idcliente becomes -1, the marker used for
                // optional ids throughout this file.
                returnValue.idcliente = dbReader["idcliente"].ToString().Equals(string.Empty) == true ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("idcliente"));
                returnValue.idconfigprev = dbReader.GetInt32(dbReader.GetOrdinal("idconfigprev"));
                returnValue.descr = dbReader["descr"].ToString();
                returnValue.itemdescription = dbReader["itemdescription"].ToString();
                returnValue.voce = dbReader.GetInt32(dbReader.GetOrdinal("voce"));
                returnValue.label = dbReader["label"].ToString();
                returnValue.lVoce = dbReader.GetInt32(dbReader.GetOrdinal("l"));
                returnValue.hVoce = dbReader.GetInt32(dbReader.GetOrdinal("h"));
                returnValue.costoaccessori = dbReader.GetDecimal(dbReader.GetOrdinal("costoaccessori"));
                returnValue.costoguarnizioni = dbReader.GetDecimal(dbReader.GetOrdinal("costoguarnizioni"));
                returnValue.costopannelli = dbReader.GetDecimal(dbReader.GetOrdinal("costopannelli"));
                returnValue.costoprofili = dbReader.GetDecimal(dbReader.GetOrdinal("costoprofili"));
                returnValue.costovetri = dbReader.GetDecimal(dbReader.GetOrdinal("costovetri"));
                returnValue.costoprofiligrezzi = dbReader.GetDecimal(dbReader.GetOrdinal("costoprofiligrezzi"));
                returnValue.costoprofilitrattamenti = dbReader.GetDecimal(dbReader.GetOrdinal("costoprofilitrattamenti"));
                returnValue.costobarre = dbReader.GetDecimal(dbReader.GetOrdinal("costobarre"));
                returnValue.costobarregr = dbReader.GetDecimal(dbReader.GetOrdinal("costobarregr"));
                returnValue.costobarretratt = dbReader.GetDecimal(dbReader.GetOrdinal("costobarretratt"));
                returnValue.costo_mq = dbReader.GetDecimal(dbReader.GetOrdinal("costo_mq"));
                returnValue.peso = dbReader["peso"].ToString().Equals(string.Empty) == true ? 0 : Convert.ToDouble(dbReader["peso"].ToString());
                returnValue.sfrido = Convert.ToDouble(dbReader["sfrido"].ToString());

                returnValue.surplusaccessori = dbReader.GetDecimal(dbReader.GetOrdinal("surplusaccessori"));
                returnValue.surplusguarnizioni = dbReader.GetDecimal(dbReader.GetOrdinal("surplusguarnizioni"));
                returnValue.pesoprofilipezzi = Convert.ToDouble(dbReader["pesoprofilipezzi"].ToString());
                returnValue.pesoprofilibarre = Convert.ToDouble(dbReader["pesoprofilibarre"].ToString());
                // Flags stored as numbers go from text to Int32 to bool: "0" gives false and any
                // other integer, such as "1" or "2", gives true. NULL gives false, while
                // non-numeric text such as "True" from a boolean-typed column throws.
                returnValue.calcolalistatagliopezzi = dbReader["calcolalistatagliopezzi"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["calcolalistatagliopezzi"].ToString()));
                returnValue.spesegenerali = dbReader.GetDecimal(dbReader.GetOrdinal("spesegenerali"));
                returnValue.utile = dbReader.GetDecimal(dbReader.GetOrdinal("utile"));
                returnValue.sconto = dbReader.GetDecimal(dbReader.GetOrdinal("sconto"));
                returnValue.provvigioni = dbReader.GetDecimal(dbReader.GetOrdinal("provvigioni"));
                returnValue.iva = dbReader.GetDecimal(dbReader.GetOrdinal("iva"));
                returnValue.tipologia = dbReader["tipologia"].ToString();
                returnValue.numerostrutture = dbReader.GetInt32(dbReader.GetOrdinal("numerostrutture"));
                returnValue.serieprofili = dbReader["serieprofili"].ToString();
                returnValue.trattsupext = dbReader["trattsupext"].ToString();
                returnValue.trattsupint = dbReader["trattsupint"].ToString();
                returnValue.trattsupaccessori = dbReader["trattsupaccessori"].ToString();
                returnValue.serievetri = dbReader["serievetri"].ToString();
                returnValue.seriepannelli = dbReader["seriepannelli"].ToString();
                returnValue.variazioneaccessori = Convert.ToDouble(dbReader["variazioneaccessori"].ToString());
                returnValue.variazionepannelli = Convert.ToDouble(dbReader["variazionepannelli"].ToString());
                returnValue.variazioneprofili = Convert.ToDouble(dbReader["variazioneprofili"].ToString());
                returnValue.variazionevetri = Convert.ToDouble(dbReader["variazionevetri"].ToString());
                returnValue.costoprofilitrattamentipezzi = dbReader.GetDecimal(dbReader.GetOrdinal("costoprofilitrattamentipezzi"));
                returnValue.trasmissioneluminosa = Convert.ToDouble(dbReader["trasmissioneluminosa"].ToString());
                returnValue.area = dbReader["area"].ToString().Equals(string.Empty) == true ? 0 : Convert.ToDouble(dbReader["area"].ToString());
                returnValue.conduttanzatermica = Convert.ToDouble(dbReader["conduttanzatermica"].ToString());
                returnValue.classetenuta = dbReader["classetenuta"].ToString();
                returnValue.classeresistenza = dbReader["classeresistenza"].ToString();
                returnValue.note = dbReader["note"].ToString();
                returnValue.modificato = dbReader["modificato"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["modificato"].ToString()));
                returnValue.introduzione = dbReader["introduzione"].ToString();
                returnValue.conclusione = dbReader["conclusione"].ToString();
                returnValue.showmqoffer = dbReader["showmqoffer"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["showmqoffer"].ToString()));
                returnValue.hidetotoffer = dbReader["hidetotoffer"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["hidetotoffer"].ToString()));
                returnValue.hideivaoffer = dbReader["hideivaoffer"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["hideivaoffer"].ToString()));
                returnValue.escludivetri = dbReader["escludivetri"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["escludivetri"].ToString()));
                returnValue.escludipannelli = dbReader["escludipannelli"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["escludipannelli"].ToString()));
                returnValue.idversionecommessa = dbReader.GetInt32(dbReader.GetOrdinal("idversionecommessa"));
                returnValue.impmodificato = dbReader["impmodificato"].ToString().Equals(string.Empty) == true ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["impmodificato"].ToString()));
                returnValue.classepermeabilita = dbReader["classepermeabilita"].ToString();
                // This flag is read with GetBoolean instead of the text-to-int route used for the
                // other flags, so its column must come back as a boolean-compatible type. NULL
                // still maps to false.
                returnValue.calcolalistataglioauto = dbReader["calcolalistataglioauto"].ToString().Equals(string.Empty) == true ? false : dbReader.GetBoolean(dbReader.GetOrdinal("calcolalistataglioauto"));
                returnValue.sfridocalcolato = Convert.ToDouble(dbReader["sfridocalcolato"].ToString());
                returnValue.maggrottpannelli = Convert.ToDouble(dbReader["maggrottpannelli"].ToString());
                returnValue.maggrottvetri = Convert.ToDouble(dbReader["maggrottvetri"].ToString());
                returnValue.importoprovvigioni = dbReader.GetDecimal(dbReader.GetOrdinal("importoprovvigioni"));
                returnValue.importoiva = dbReader.GetDecimal(dbReader.GetOrdinal("importoiva"));
                returnValue.importosconto = dbReader.GetDecimal(dbReader.GetOrdinal("importosconto"));
                // peso, area, SurPlusProfili, ImponibileNet and Costo_mq_Voce are the only numeric
                // fields in this mapper with a 0 fallback for NULL. Every other Convert-parsed
                // number here requires a value.
                returnValue.SurPlusProfili = dbReader["SurPlusProfili"].ToString().Equals(string.Empty) ? 0 : Convert.ToDouble(dbReader["SurPlusProfili"].ToString());
                returnValue.MinFatt = Convert.ToDouble(dbReader["MinFatt"].ToString());
                returnValue.TrattSupExtText = dbReader["TrattSupExtText"].ToString();
                returnValue.TrattSupIntText = dbReader["TrattSupIntText"].ToString();
                returnValue.TrattSupAccText = dbReader["TrattSupAccText"].ToString();
                returnValue.SerieVetriText = dbReader["SerieVetriText"].ToString();
                returnValue.SeriePannelliText = dbReader["SeriePannelliText"].ToString();
                returnValue.CostoProfiliGrezziLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoProfiliGrezziLordi"));
                returnValue.CostoProfiliTrattamentiLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoProfiliTrattamentiLordi"));
                returnValue.CostoProfiliTrattamentiPezziLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoProfiliTrattamentiPezziLordi"));
                returnValue.CostoBarreLorde = dbReader.GetDecimal(dbReader.GetOrdinal("CostoBarreLorde"));
                returnValue.CostoProfiliLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoProfiliLordi"));
                returnValue.TotaleLordo = dbReader.GetDecimal(dbReader.GetOrdinal("TotaleLordo"));
                returnValue.CostoVetriLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoVetriLordi"));
                returnValue.CostoPannelliLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoPannelliLordi"));
                returnValue.CostoAccessoriLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoAccessoriLordi"));
                returnValue.CostoGuarnizioniLordi = dbReader.GetDecimal(dbReader.GetOrdinal("CostoGuarnizioniLordi"));
                returnValue.CostoPuro = dbReader.GetDecimal(dbReader.GetOrdinal("CostoPuro"));
                returnValue.CostoIndustriale = dbReader.GetDecimal(dbReader.GetOrdinal("CostoIndustriale"));
                returnValue.Imponibile = dbReader.GetDecimal(dbReader.GetOrdinal("Imponibile"));
                // ImponibileNet takes Convert.ToDecimal on text rather than GetDecimal, which
                // allows the NULL fallback to 0 through a culture-dependent round trip via a
                // string.
                returnValue.ImponibileNet = (dbReader["ImponibileNet"].ToString().Equals(string.Empty)) ? 0 : Convert.ToDecimal(dbReader["ImponibileNet"].ToString());
                returnValue.Totale = dbReader.GetDecimal(dbReader.GetOrdinal("Totale"));
                returnValue.ImportoUtile = dbReader.GetDecimal(dbReader.GetOrdinal("ImportoUtile"));
                // ImpTemp takes the same text route but has no empty check, so a NULL there
                // throws.
                returnValue.ImpTemp = Convert.ToDecimal(dbReader["ImpTemp"].ToString());
                returnValue.ImponibileImposto = dbReader.GetDecimal(dbReader.GetOrdinal("ImponibileImposto"));
                returnValue.Costo_mq_Voce = (dbReader["Costo_mq_Voce"].ToString().Equals(string.Empty)) ? 0 : Convert.ToDecimal(dbReader["Costo_mq_Voce"].ToString());
                returnValue.ImportoSpeseGen = dbReader.GetDecimal(dbReader.GetOrdinal("ImportoSpeseGen"));
                returnValue.ImponibileIvato = dbReader.GetDecimal(dbReader.GetOrdinal("ImponibileIvato"));
            }
            catch (Exception ex)
            {
                // Any missing column, NULL in a column without a fallback, or unparsable text ends
                // up here under this method's label.
                Exception e = new Exception("getVociCommessaFromDBReader - " + ex.Message);
                throw e;
            }
            return returnValue;
        }

        /// <summary>
        ///  Metodo che prende il valore delle varie colonne della tabelle Valuta a partire
        ///  dal recordset dbReader di ADO.NET
        /// </summary>
        /// <param name="dbReader"></param>
        /// <returns></returns>
        public static Valuta getValutaFromDBReader(DbDataReader dbReader)
        {
            // Like the other mappers, this expects the reader to be positioned on a row already.
            var returnValue = new Valuta();
            try
            {
                returnValue.pkidValuta = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                returnValue.descr = dbReader["descr"].ToString();
                // valuta and euro2val are parsed from text with no empty check, so both columns
                // must be non-NULL.
                returnValue.valuta = Convert.ToDouble(dbReader["valuta"].ToString());
                returnValue.simbolo = dbReader["simbolo"].ToString();
                // cifredec and usaeuro fall back to 0 on NULL. usaeuro stays an integer, unlike
                // isvalbase, which is turned into a bool.
                returnValue.cifredec = (dbReader["cifredec"].ToString().Equals(string.Empty) == true) ? 0 : Convert.ToInt32(dbReader["cifredec"].ToString());
                returnValue.usaeuro = (dbReader["usaeuro"].ToString().Equals(string.Empty) == true) ? 0 : Convert.ToInt32(dbReader["usaeuro"].ToString()); 
                returnValue.euro2val = Convert.ToDouble(dbReader["euro2val"].ToString());
                // isvalbase goes from text to Int32 to bool with no NULL check: "1" gives true,
                // "0" gives false, and NULL throws.
                returnValue.isvalbase = Convert.ToBoolean(Convert.ToInt32(dbReader["isvalbase"].ToString()));
                // NULL or empty text and the literal "0" are all treated as no separator and
                // stored as an empty string. Any other text, such as "," or ".", is kept as it is.
                if (dbReader["sepdec"].ToString().Equals(string.Empty) || dbReader["sepdec"].ToString().Equals("0"))
                {
                    returnValue.sepdec = string.Empty;
                }
                else
                {
                    returnValue.sepdec = dbReader["sepdec"].ToString();
                }
                // The same rule applies to sepmigl: empty or "0" becomes an empty string, and
                // anything else is copied.
                if (dbReader["sepmigl"].ToString().Equals(string.Empty) || dbReader["sepmigl"].ToString().Equals("0"))
                {
                    returnValue.sepmigl = string.Empty;
                }
                else
                {
                    returnValue.sepmigl = dbReader["sepmigl"].ToString();
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("getValutaFromDBReader - " + ex.Message);
                throw e;
            }
            return returnValue;
        }
        /// <summary>
        ///  Metodo che prende il valore delle varie colonne della tabelle commesseop a partire
        ///  dal recordset dbReader di ADO.NET
        /// </summary>
        /// <param name="dbReader"></param>
        /// <returns></returns>
        public static StatoCommessa getStatoCommessaFromDBReader(DbDataReader dbReader)
        {
            // Optional ids and dates get marker values instead of throwing, while the remaining
            // columns must hold values of the expected type.
            var returnValue = new StatoCommessa();
            try
            {
                returnValue.pkidStatoCommesse = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                returnValue.idstatocommesse = dbReader.GetInt32(dbReader.GetOrdinal("idstatocommesse"));
                // idcliente, idcantiere, idintro, idconcl and attributoid map NULL to -1, so
                // callers test for -1 to detect a missing id.
                returnValue.idcliente = dbReader["idcliente"].ToString().Equals(string.Empty) ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("idcliente"));
                returnValue.idcantiere = dbReader["idcantiere"].ToString().Equals(string.Empty) ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("idcantiere"));
                // dataconsegna, dataordine, datacreazione and DataModifica map NULL to
                // DateTime.MinValue, which is the value to compare against when a date is absent.
                returnValue.dataconsegna = dbReader["dataconsegna"].ToString().Equals(string.Empty) ? DateTime.MinValue : dbReader.GetDateTime(dbReader.GetOrdinal("dataconsegna"));
                returnValue.dataordine = dbReader["dataordine"].ToString().Equals(string.Empty) ? DateTime.MinValue : dbReader.GetDateTime(dbReader.GetOrdinal("dataordine"));
                returnValue.idunivoco = dbReader["idunivoco"].ToString();
                returnValue.idintro = dbReader["idintro"].ToString().Equals(string.Empty) ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("idintro"));
                returnValue.idconcl = dbReader["idconcl"].ToString().Equals(string.Empty) ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("idconcl"));
                returnValue.pkidversionecommessa = dbReader.GetInt32(dbReader.GetOrdinal("pkidversionecommessa"));
                // The nine idunivoco100 to idunivoco900 columns are copied as text; NULL becomes
                // an empty string, not null.
                returnValue.IDUnivoco100 = dbReader["idunivoco100"].ToString();
                returnValue.IDUnivoco200 = dbReader["idunivoco200"].ToString();
                returnValue.IDUnivoco300 = dbReader["idunivoco300"].ToString();
                returnValue.IDUnivoco400 = dbReader["idunivoco400"].ToString();
                returnValue.IDUnivoco500 = dbReader["idunivoco500"].ToString();
                returnValue.IDUnivoco600 = dbReader["idunivoco600"].ToString();
                returnValue.IDUnivoco700 = dbReader["idunivoco700"].ToString();
                returnValue.IDUnivoco800 = dbReader["idunivoco800"].ToString();
                returnValue.IDUnivoco900 = dbReader["idunivoco900"].ToString();
                returnValue.nomecommessa = dbReader["nomecommessa"].ToString();
                // stampaetic and SightInt need numeric text: "0" gives false and any other integer
                // gives true. NULL or a boolean-typed value throws.
                returnValue.stampaetic = Convert.ToBoolean(Convert.ToInt32(dbReader["stampaetic"].ToString()));
                returnValue.nomecommordine = dbReader["nomecommordine"].ToString();
                // ordine, impegnato, scaricato, inprod, inlotto and prev are parsed from text as
                // Int16. A NULL, or a value outside -32768 to 32767, makes Convert.ToInt16 throw.
                returnValue.ordine = Convert.ToInt16(dbReader["ordine"].ToString());
                returnValue.impegnato = Convert.ToInt16(dbReader["impegnato"].ToString());
                returnValue.scaricato = Convert.ToInt16(dbReader["scaricato"].ToString());
                returnValue.inprod = Convert.ToInt16(dbReader["inprod"].ToString());
                returnValue.inlotto = Convert.ToInt16(dbReader["inlotto"].ToString());
                returnValue.prev = Convert.ToInt16(dbReader["prev"].ToString());
                returnValue.attributoid = dbReader["attributoid"].ToString().Equals(string.Empty) ? -1 : dbReader.GetInt32(dbReader.GetOrdinal("attributoid"));
                returnValue.descrizione = dbReader["descrizione"].ToString();
                returnValue.utente = dbReader["utente"].ToString();
                returnValue.datacreazione = dbReader["datacreazione"].ToString().Equals(string.Empty) ? DateTime.MinValue : dbReader.GetDateTime(dbReader.GetOrdinal("datacreazione"));
                returnValue.fpc = dbReader["fpc"].ToString();
                returnValue.uso = dbReader["uso"].ToString();
                // collaboratore, posatore and AnnoArchiviazione use GetInt32 with no fallback, so
                // their columns must hold non-NULL integers.
                returnValue.collaboratore = dbReader.GetInt32(dbReader.GetOrdinal("collaboratore"));
                returnValue.posatore = dbReader.GetInt32(dbReader.GetOrdinal("posatore"));
                returnValue.DataModifica = dbReader["DataModifica"].ToString().Equals(string.Empty) ? DateTime.MinValue : dbReader.GetDateTime(dbReader.GetOrdinal("DataModifica"));
                returnValue.AnnoArchiviazione = dbReader.GetInt32(dbReader.GetOrdinal("AnnoArchiviazione"));
                returnValue.NumDop = dbReader["NumDop"].ToString();
                returnValue.JobGUID = dbReader["JobGUID"].ToString();
                returnValue.EtichettaAnfit = dbReader["EtichettaAnfit"].ToString();
                // GetInt16 expects the provider to hand back a 16-bit integer for SeparaProfili.
                returnValue.SeparaProfili = dbReader.GetInt16(dbReader.GetOrdinal("SeparaProfili"));
                returnValue.IfcFile = dbReader["IfcFile"].ToString();
                returnValue.SightInt = Convert.ToBoolean(Convert.ToInt32(dbReader["SightInt"].ToString()));
            }
            catch (Exception ex)
            {
                Exception e = new Exception("getValutaFromDBReader - " + ex.Message);
                throw e;
            }
            return returnValue;
        }

        /// <summary>
        ///  Metodo che prende il valore delle varie colonne della tabelle introconcls a partire
        ///  dal recordset dbReader di ADO.NET
        /// </summary>
        /// <param name="dbReader"></param>
        /// <returns></returns>
        public static IntroConcl getIntroConclFromDBReader(DbDataReader dbReader)
        {
            // Reads back what InsertIntroConcl and the update methods store: the 0/1 flags are
            // decoded, and a NULL flag is treated as false.
            var returnValue = new IntroConcl();
            try
            {
                returnValue.pkidIntroConcl = dbReader.GetInt32(dbReader.GetOrdinal("pkid"));
                returnValue.nome = dbReader["nome"].ToString();
                returnValue.testo = dbReader["testo"].ToString();
                returnValue.isintro = dbReader["isintro"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["isintro"].ToString()));
                returnValue.isconcl = dbReader["isconcl"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["isconcl"].ToString()));
                returnValue.isdefault = dbReader["isdefault"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt32(dbReader["isdefault"].ToString()));
                // serie and composizione are not among the parameters InsertIntroConcl binds; they
                // hold whatever the stored row contains, or an empty string for NULL.
                returnValue.serie = dbReader["serie"].ToString();
                returnValue.composizione = dbReader["composizione"].ToString();
                // tipo falls back to -1 on NULL and is otherwise parsed as Int16. A value like
                // 40000 stored through InsertIntroConcl's int parameter would throw an
                // OverflowException here.
                returnValue.tipo = (dbReader["tipo"].ToString().Equals(string.Empty) == true) ? -1 : Convert.ToInt16(dbReader["tipo"].ToString());
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getIntroduzioniFromDBReader - " + ex.Message);
                throw e;
            }
            return returnValue;
        }

        public static Fornitore getFornitoreById(int idFornitore)
        {
            // When no row matches, the caller gets this default Fornitore, not null, so a miss
            // cannot be detected with a null check.
            Fornitore returnValue = new Fornitore();
            // Declared outside the using block and assigned only once the command has run.
            DbDataReader dbReader = null;
            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    var cmd = m_dbProvider.CreateCommand();

                    // Bound as the @idFornitore placeholder of GET_FORNITORE_BY_ID in
                    // ORDINEFORNITORECS.XML.
                    var pIdFornitore = DataAccessHelper.CreateParameter(cmd, "@idFornitore", idFornitore);
                    cmd.Parameters.Add(pIdFornitore);

                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_FORNITORE_BY_ID");

                    cmd.Connection = theConnection;
                    dbReader = cmd.ExecuteReader();
                    // Only the first returned row is mapped, through getFornitoreFromDBReader; any
                    // further rows are ignored.
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            returnValue = getFornitoreFromDBReader(dbReader);

                        }
                    }
                    // On the success path the reader is closed here, before the using block
                    // disposes the connection.
                    dbReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getFornitore - " + ex.Message);
                throw e;
            }
            return returnValue;
        }

        public static Fornitore getFornitoreByNome(string nameFornitore)
        {
            // Follows the same pattern as getFornitoreById but looks up by name: a miss yields a
            // default Fornitore, and only the first of several matches is mapped.
            Fornitore returnValue = new Fornitore();
            DbDataReader dbReader = null;
            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    var cmd = m_dbProvider.CreateCommand();

                    // The name is passed as a parameter value, not spliced into the SQL text. How
                    // names match, such as case handling, depends on the GET_FORNITORE_BY_NOME
                    // statement.
                    var pNomeFornitore = DataAccessHelper.CreateParameter(cmd, "@nomeFornitore", nameFornitore);
                    cmd.Parameters.Add(pNomeFornitore);

                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_FORNITORE_BY_NOME");

                    cmd.Connection = theConnection;
                    dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        if (dbReader.Read())
                        {
                            returnValue = getFornitoreFromDBReader(dbReader);

                        }
                    }
                    dbReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getFornitoreByName - " + ex.Message);
                throw e;
            }
            return returnValue;
        }

        public static List<Ordine> getOrdiniFornitoreAll()
        {
            // The list starts empty and is returned empty when the query yields no rows.
            List<Ordine> returnValue = new List<Ordine>();

            DbDataReader dbReader = null;

            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    //leggi gli ordini dei fornitori
                    var cmd = m_dbProvider.CreateCommand();
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_ORDINI_FORNITORE_ALL");
                    cmd.Connection = theConnection;
                    // This reader stays open on its connection while each row is enriched.
                    // getFornitoreById opens its own separate connection, so it does not compete
                    // for this one.
                    dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            // Each row is mapped first and then enriched. For N orders this makes
                            // up to N supplier lookups, each on a new connection, plus up to N
                            // getValutaByDescr calls.
                            Ordine ordFornitore = getOrdineFromDBReader(dbReader);
                            // -1 marks an order with no supplier id. No lookup is made, and
                            // FornitoreOrdine keeps whatever getOrdineFromDBReader left in it.
                            if (ordFornitore.fornitoreid != -1)
                            {
                                ordFornitore.FornitoreOrdine = getFornitoreById(ordFornitore.fornitoreid);
                            }
                            // The currency is looked up by its description text, not by an id; an
                            // empty description skips the lookup.
                            if (ordFornitore.valuta != String.Empty)
                            {
                                ordFornitore.ValutaOrdineFornitore = getValutaByDescr(ordFornitore.valuta);
                            }
                            returnValue.Add(ordFornitore);

                        }
                    }
                    dbReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getOrdiniFornitoreAll - " + ex.Message);
                throw e;
            }

            return returnValue;
        }

        public static List<Ordine> getOrdiniFornitoreByCommessa(string gCommessa)
        {
            // Follows the same flow as getOrdiniFornitoreAll, filtered by the text key gCommessa
            // bound to @gCommessa.
            List<Ordine> returnValue = new List<Ordine>();

            DbDataReader dbReader = null;

            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    //leggi gli ordini dei fornitori
                    var cmd = m_dbProvider.CreateCommand();

                    // gCommessa is passed as a parameter value, so any text, including an empty
                    // string, reaches the statement unchanged.
                    var pGCommessa = DataAccessHelper.CreateParameter(cmd, "@gCommessa", gCommessa);
                    cmd.Parameters.Add(pGCommessa);

                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_ORDINI_FORNITORE_BY_COMMESSA");
                    cmd.Connection = theConnection;
                    dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        while (dbReader.Read())
                        {
                            Ordine ordFornitore = getOrdineFromDBReader(dbReader);
                            if (ordFornitore.fornitoreid != -1)
                            {
                                ordFornitore.FornitoreOrdine = getFornitoreById(ordFornitore.fornitoreid);
                            }
                            if (ordFornitore.valuta != String.Empty)
                            {
                                ordFornitore.ValutaOrdineFornitore = getValutaByDescr(ordFornitore.valuta);
                            }
                            returnValue.Add(ordFornitore);
                        }
                    }
                    dbReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getOrdiniFornitoreByCommessa - " + ex.Message);
                throw e;
            }

            return returnValue;
        }

        public static Ordine getOrdineFornitoreByIdOrdine(int idOrdineFornitore)
        {
            // When no row matches, this default Ordine is returned, and neither the supplier nor
            // the currency lookup runs.
            Ordine returnValue = new Ordine();

            DbDataReader dbReader = null;
            try
            {
                using (var theConnection = m_dbProvider.CreateConnection())
                {
                    theConnection.ConnectionString = m_connectionString;
                    theConnection.Open();

                    //leggi l'ordine passato come parametro
                    var cmd = m_dbProvider.CreateCommand();
                    var pIdOrdineFornitore = DataAccessHelper.CreateParameter(cmd, "@idOrdineFornitore", idOrdineFornitore);
                    cmd.Parameters.Add(pIdOrdineFornitore);
                    cmd.CommandText = GetSQLFromXml(m_queriesXmlPath + "ORDINEFORNITORECS.XML", "GET_ORDINE_FORNITORE_BY_IDORDINE");
                    cmd.Connection = theConnection;
                    dbReader = cmd.ExecuteReader();
                    if (dbReader.HasRows)
                    {
                        // Only the first matching row is used; enrichment follows the same -1 and
                        // empty-description rules as the list readers.
                        if (dbReader.Read())
                        {
                            returnValue = getOrdineFromDBReader(dbReader);
                            if (returnValue.fornitoreid != -1)
                            {
                                returnValue.FornitoreOrdine = getFornitoreById(returnValue.fornitoreid);
                            }
                            if (returnValue.valuta != String.Empty)
                            {
                                returnValue.ValutaOrdineFornitore = getValutaByDescr(returnValue.valuta);
                            }
                        }

                    }
                    dbReader.Close();
                }
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception("getOrdineFornitoreByIdOrdine - " + ex.Message);
                throw e;
            }

            return returnValue;
        }

    }
}
