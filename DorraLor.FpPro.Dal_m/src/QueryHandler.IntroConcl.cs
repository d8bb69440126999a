/*
 * Reads and writes the data behind a job's quote: the pricing configuration, the elements split
 * out of a job, and the introduction and closing texts of offers and estimates. Every method
 * follows the same pattern: open a new connection from m_dbProvider and m_connectionString, bind
 * named parameters with DataAccessHelper.CreateParameter, take the SQL text from OFFERTACS.XML
 * under m_queriesXmlPath by a query key, then read rows or run an update. Lookup methods return a
 * default value when no row matches: an empty list, a new object, an empty string or -1. The two
 * combined update methods first look up a row id by job name and run their update only when that
 * lookup finds a row. Any failure is rethrown as a new Exception whose message starts with the
 * method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace DorraLor.FpPro.Dal_m {
    public static partial class QueryHandler {
        /// <summary>
        /// Loads one pricing configuration by id and maps the first returned row onto a new
        /// ConfigPrev. Numeric columns that read as an empty string, as a database null does,
        /// become zero. Dash-separated columns are split into arrays, and flag pairs are parsed
        /// from those arrays. If the query returns no row, the caller gets the ConfigPrev exactly
        /// as its constructor left it.
        /// </summary>
        public static ConfigPrev getConfigPrevByID(int IDConfigPrev) {
            ConfigPrev configPrev = new ConfigPrev();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    // The SQL under GET_CONFIG_PREV_BY_ID has to use the placeholder
                    // @IDConfigPrevCommessa, not the argument's name, or the parameter will not
                    // bind.
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@IDConfigPrevCommessa", IDConfigPrev);
                    myCommand.Parameters.Add(myParam);
                    // The SQL text is read from OFFERTACS.XML by key each time the method runs, so
                    // changing the query there changes the method without recompiling.
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_CONFIG_PREV_BY_ID"); ;
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    // Only the first row is mapped. Any further rows the query returns are
                    // ignored.
                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // GetInt32 expects a non-null integer column, so a null or differently
                            // typed pkid throws here and is wrapped by the outer catch.
                            configPrev.pkidConfigPrev = reader.GetInt32(reader.GetOrdinal("pkid"));
                            // Each numeric column follows the same rule: the value is turned into
                            // text, and empty text becomes zero, otherwise it is parsed. For
                            // example, a null spesegen gives "" and so 0, while a stored 12.50
                            // formats and parses back as 12.50. Both the formatting and
                            // Convert.ToDecimal use the current culture, so the round trip stays
                            // consistent within one culture. Text that does not parse throws and
                            // aborts the whole load.
                            configPrev.spesegen = reader["spesegen"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["spesegen"].ToString());
                            configPrev.utile = reader["utile"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["utile"].ToString());
                            configPrev.iva = reader["iva"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["iva"].ToString());
                            configPrev.costotaglio = reader["costotaglio"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["costotaglio"].ToString());
                            configPrev.costolav = reader["costolav"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["costolav"].ToString());
                            configPrev.costomont = reader["costomont"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["costomont"].ToString());
                            configPrev.costoposa = reader["costoposa"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["costoposa"].ToString());
                            configPrev.sfrido = reader["sfrido"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["sfrido"].ToString());
                            configPrev.arrotondamento = reader["arrotondamento"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(reader["arrotondamento"].ToString());
                            // nome is copied as text. A null column gives an empty string, not
                            // null.
                            configPrev.nome = reader["nome"].ToString(); ;
                            configPrev.provvigione = reader["provvigione"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["provvigione"].ToString());
                            configPrev.varprof = reader["varprof"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["varprof"].ToString());
                            configPrev.varacc = reader["varacc"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["varacc"].ToString());
                            configPrev.varvetri = reader["varvetri"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["varvetri"].ToString());
                            configPrev.varpan = reader["varpan"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["varpan"].ToString());
                            configPrev.imballo = reader["imballo"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["imballo"].ToString());
                            configPrev.viaggio = reader["viaggio"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["viaggio"].ToString());
                            configPrev.matvari = reader["matvari"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["matvari"].ToString());
                            configPrev.altro = reader["altro"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["altro"].ToString());
                            configPrev.posamq1 = reader["posamq1"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["posamq1"].ToString());
                            configPrev.posamq2 = reader["posamq2"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["posamq2"].ToString());
                            configPrev.posamq3 = reader["posamq3"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["posamq3"].ToString());
                            configPrev.posamq4 = reader["posamq4"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["posamq4"].ToString());
                            configPrev.posamq5 = reader["posamq5"].ToString().Equals(string.Empty) ? decimal.Zero : Convert.ToDecimal(reader["posamq5"].ToString());
                            // These columns hold dash-separated pairs that are split into string
                            // arrays. For example, "1-0" becomes ["1","0"], and an empty or null
                            // column becomes a one-element array [""].
                            configPrev.speseutileaccessori = reader["speseutileaccessori"].ToString().Split('-');
                            configPrev.speseutilepannelli = reader["speseutilepannelli"].ToString().Split('-');
                            configPrev.speseutilevetri = reader["speseutilevetri"].ToString().Split('-');
                            configPrev.speseutileprofili = reader["speseutileprofili"].ToString().Split('-');
                            configPrev.speseutilemano = reader["speseutilemano"].ToString().Split('-');
                            configPrev.SpeseUtileVarie1 = reader["SpeseUtileVarie1"].ToString().Split('-');
                            configPrev.SpeseUtileVarie2 = reader["SpeseUtileVarie2"].ToString().Split('-');

                            // The first element of each pair sets a "spese" flag and the second
                            // sets the matching "utile" flag: each is parsed as Int16, and any
                            // non-zero value means true. With "1-0", speseaccessori is true and
                            // utileaccessori is false.
                            try {
                                // The assignments run in order. If one pair is empty, has only one
                                // part or is not numeric, the flags already set keep their values
                                // and none of the later flags in this block are assigned.
                                configPrev.speseaccessori = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutileaccessori[0]));
                                configPrev.utileaccessori = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutileaccessori[1]));
                                configPrev.spesevetri = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutilevetri[0]));
                                configPrev.utilevetri = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutilevetri[1]));
                                configPrev.speseprofili = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutileprofili[0]));
                                configPrev.utileprofili = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutileprofili[1]));
                                configPrev.spesemano = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutilemano[0]));
                                configPrev.utilemano = Convert.ToBoolean(Convert.ToInt16(configPrev.speseutilemano[1]));
                                configPrev.speseVarie1 = Convert.ToBoolean(Convert.ToInt16(configPrev.SpeseUtileVarie1[0]));
                                configPrev.utileVarie1 = Convert.ToBoolean(Convert.ToInt16(configPrev.SpeseUtileVarie1[1]));
                                configPrev.speseVarie2 = Convert.ToBoolean(Convert.ToInt16(configPrev.SpeseUtileVarie2[0]));
                                configPrev.utileVarie2 = Convert.ToBoolean(Convert.ToInt16(configPrev.SpeseUtileVarie2[1]));
                            } catch(Exception ex) {
                                // A parse failure in the flag block is caught here and only builds
                                // an exception object, so loading goes on with the remaining
                                // columns below.
                                Exception innerException = new Exception("getConfigPrevByID - SpeseUtile" + ex.Message);
                            }
                            // These four columns are read as doubles, after the flag block, so a
                            // bad flag pair does not stop them from being loaded.
                            configPrev.maggrottpannelli = reader["maggrottpannelli"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(reader["maggrottpannelli"].ToString());
                            configPrev.maggrottvetri = reader["maggrottvetri"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(reader["maggrottvetri"].ToString());
                            configPrev.costoassemblaggio = reader["costoassemblaggio"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(reader["costoassemblaggio"].ToString());
                            configPrev.MinFatt = reader["MinFatt"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(reader["MinFatt"].ToString());
                        }
                    }
                }
            } catch(Exception ex) {
                // Any other failure, from opening the connection to parsing a column, is rethrown
                // as a new Exception. It carries the method name and the original message text,
                // but not the original exception object.
                Exception innerException = new Exception("getConfigPrevByID - " + ex.Message);
                throw innerException;
            }
            // When no row matched, this is the new, unfilled ConfigPrev created at the top of the
            // method.
            return configPrev;
        }

        /// <summary>
        /// Returns every split-out element stored for one job version and element type, one
        /// CommesseElementiScorporati per row. The list is empty when nothing matches.
        /// </summary>
        public static List<CommesseElementiScorporati> getCommesseElementiScorporati(string gCommessa, int gIdVersioneCommessa, DataBaseEnum.TipoElemento tipo) {
            List<CommesseElementiScorporati> CommesseElementiScorporatis = new List<CommesseElementiScorporati>();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    // The enum is converted to Int16 and then widened to int before binding. An
                    // enum value outside the Int16 range makes Convert.ToInt16 throw an
                    // OverflowException, which the catch below wraps.
                    DbParameter myParam3 = DataAccessHelper.CreateParameter(myCommand, "@tipo", (int)Convert.ToInt16(tipo));
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.Parameters.Add(myParam3);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_COMMESSE_ELEMENTI_SCORPORATI");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        while(reader.Read()) {
                            CommesseElementiScorporati CommesseElementiScorporati = new CommesseElementiScorporati();
                            // Only pkid, commessaid and descr come from the row. pkid and
                            // commessaid must be non-null integers for GetInt32.
                            CommesseElementiScorporati.pkidCommesseElementiScorporati = reader.GetInt32(reader.GetOrdinal("pkid"));
                            CommesseElementiScorporati.commessaid = reader.GetInt32(reader.GetOrdinal("commessaid"));
                            // The version, type and job name are copied from the arguments, not
                            // read back from the row, so they always match the filter that was
                            // passed in.
                            CommesseElementiScorporati.idversionecommessa = gIdVersioneCommessa;
                            CommesseElementiScorporati.tipo = tipo;
                            CommesseElementiScorporati.descr = reader["descr"].ToString();
                            CommesseElementiScorporati.commessa = gCommessa;
                            CommesseElementiScorporatis.Add(CommesseElementiScorporati);
                        }
                    }
                }
            } catch(Exception ex) {
                // Wrapped with the method name so the caller can tell which lookup failed.
                Exception innerException = new Exception("getCommesseElementiScorporati - " + ex.Message);
                throw innerException;
            }
            return CommesseElementiScorporatis;
        }

        /// <summary>
        /// Lists the introduction texts for one type, mapping each row through
        /// getIntroConclFromDBReader. The result is an empty list when the query returns nothing.
        /// </summary>
        public static List<IntroConcl> getIntroduzioni(int tipoIntroConcl) {
            List<IntroConcl> IntroduzioniList = new List<IntroConcl>();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@tipoIntroConcl", tipoIntroConcl);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INTRODUZIONI_BY_TIPO");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        while(reader.Read()) {
                            // Every returned row is mapped and added in the order the query
                            // delivers them.
                            IntroConcl Introduzione = getIntroConclFromDBReader(reader);
                            IntroduzioniList.Add(Introduzione);
                        }
                    }
                }
            } catch(Exception ex) {
                // Failures inside getIntroConclFromDBReader also land here, since it runs inside
                // this try block.
                Exception innerException = new Exception("getIntroduzioni - " + ex.Message);
                throw innerException;
            }
            return IntroduzioniList;
        }

        /// <summary>
        /// Lists the closing texts for one type. It mirrors getIntroduzioni and differs only in the
        /// query key GET_CONCLUSIONI_BY_TIPO.
        /// </summary>
        public static List<IntroConcl> getConclusioni(int tipoIntroConcl) {
            List<IntroConcl> ConclusioniList = new List<IntroConcl>();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@tipoIntroConcl", tipoIntroConcl);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_CONCLUSIONI_BY_TIPO");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        while(reader.Read()) {
                            // Each row is mapped by the same helper as the introductions, so both
                            // lists share one row shape.
                            IntroConcl Conclusione = getIntroConclFromDBReader(reader);
                            ConclusioniList.Add(Conclusione);
                        }
                    }
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("getConclusioni - " + ex.Message);
                throw innerException;
            }
            return ConclusioniList;
        }

        /// <summary>
        /// Returns the standard introduction for one type, taken from the first row of
        /// GET_INTRO_STD_BY_TIPO. A new, unfilled IntroConcl is returned when there is no row.
        /// </summary>
        public static IntroConcl getIntroSTD(int tipoIntroConcl) {
            IntroConcl IntroduzioneSTD = new IntroConcl();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@tipoIntroConcl", tipoIntroConcl);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INTRO_STD_BY_TIPO");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        // If the query yields several rows, only the first becomes the standard
                        // introduction.
                        if(reader.Read()) {
                            IntroduzioneSTD = getIntroConclFromDBReader(reader);
                        }
                    }
                }
            } catch(Exception ex) {
                // The message prefix here is spelled getIntrostd, so a search for the method name
                // in logs has to allow for that spelling.
                Exception innerException = new Exception("getIntrostd - " + ex.Message);
                throw innerException;
            }
            return IntroduzioneSTD;
        }

        /// <summary>
        /// Returns the standard closing text for one type from the first row of
        /// GET_CONCL_STD_BY_TIPO, or a new IntroConcl when no row is found.
        /// </summary>
        public static IntroConcl getConclSTD(int tipoIntroConcl) {
            IntroConcl ConclusioneSTD = new IntroConcl();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@tipoIntroConcl", tipoIntroConcl);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_CONCL_STD_BY_TIPO");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        // Only the first row is used, and it is passed through the shared row
                        // mapper.
                        if(reader.Read()) {
                            ConclusioneSTD = getIntroConclFromDBReader(reader);
                        }
                    }
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("getConclSTD - " + ex.Message);
                throw innerException;
            }
            return ConclusioneSTD;
        }

        /// <summary>
        /// Looks up the introduction linked to an order job by its job name, using only the first
        /// returned row. A new IntroConcl is returned when the name matches nothing.
        /// </summary>
        public static IntroConcl getIntroFromNomeCommessaOrdine(string gCommessa) {
            IntroConcl IntroFromNomeCommessaOrdine = new IntroConcl();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INTRO_FROM_NOME_COMMESSAORDINE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // The object created at the top of the method is replaced only when a
                            // row is actually read.
                            IntroFromNomeCommessaOrdine = getIntroConclFromDBReader(reader);
                        }
                    }
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("getIntroFromNomeCommessaOrdine - " + ex.Message);
                throw innerException;
            }
            return IntroFromNomeCommessaOrdine;
        }

        /// <summary>
        /// Counterpart of getIntroFromNomeCommessaOrdine for the closing text, using the query key
        /// GET_CONCL_FROM_NOME_COMMESSAORDINE.
        /// </summary>
        public static IntroConcl getConclFromNomeCommessaOrdine(string gCommessa) {
            IntroConcl ConclFromNomeCommessaOrdine = new IntroConcl();
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_CONCL_FROM_NOME_COMMESSAORDINE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // With no matching row, the caller gets the new IntroConcl created at
                            // the top of the method and cannot tell it apart from an empty record.
                            ConclFromNomeCommessaOrdine = getIntroConclFromDBReader(reader);
                        }
                    }
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("getConclFromNomeCommessaOrdine - " + ex.Message);
                throw innerException;
            }
            return ConclFromNomeCommessaOrdine;
        }

        /// <summary>
        /// Returns the introduction text stored on one job version as a plain string. The job name
        /// and version number both filter the query.
        /// </summary>
        public static string getIntroFromCommesse(string gCommessa, int gIdVersioneCommessa) {
            string Introduzione = string.Empty;
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INTRO_FROM_COMMESSE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // A null introduzione column and a missing row both give an empty
                            // string, so the caller cannot tell the two cases apart.
                            Introduzione = reader["introduzione"].ToString();
                        }
                    }
                }
            } catch(Exception ex) {
                // The wrapped message keeps only the text of the original error.
                Exception innerException = new Exception("getIntroFromCommesse - " + ex.Message);
                throw innerException;
            }
            return Introduzione;
        }

        /// <summary>
        /// Returns the closing text of one job version. It mirrors getIntroFromCommesse and reads
        /// the conclusione column.
        /// </summary>
        public static string getConclFromCommesse(string gCommessa, int gIdVersioneCommessa) {
            string Conclusione = string.Empty;
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_CONCL_FROM_COMMESSE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // As with the introduction, a null column or no row yields an empty
                            // string.
                            Conclusione = reader["conclusione"].ToString();
                        }
                    }
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("getConclFromCommesse - " + ex.Message);
                throw innerException;
            }
            return Conclusione;
        }

        /// <summary>
        /// Links an introduction id and a closing id to an order job in two steps, each on its own
        /// connection. First it resolves the job name to the order row's pkid, then it runs
        /// UPDATE_INTROCONCL_OFFERTA on that row. It returns false without updating when the name
        /// matches no row, and true once the update command has run.
        /// </summary>
        public static bool UpdateIntroConclOfferta(int idIntro, int idConcl, string gCommessa) {
            bool result = false;
            DbDataReader reader = null;
            // -1 marks "no order row found" and decides below whether the update step runs.
            int idCommessaInOrdine = -1;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    myCommand.Parameters.Add(myParam);
                    // This is the same lookup that GetIdCommessaInOrdineByNomeCommessa performs,
                    // and only its first row's pkid is used.
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // pkid goes through text and then Convert.ToInt32, so a null pkid
                            // becomes "" and throws a FormatException that is wrapped below.
                            idCommessaInOrdine = Convert.ToInt32(reader["pkid"].ToString());
                        }
                    }
                    // The reader is closed before the connection so that the lookup is fully
                    // released before the second connection is opened.
                    reader.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                }
            } catch(Exception ex) {
                // The message names the lookup query, so it shows which of the two steps failed.
                Exception innerException = new Exception("UpdateIntroConclOfferta - GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA - " + ex.Message);
                throw innerException;
            }
            // The update is skipped entirely when no order row was found, which leaves result
            // false.
            if(!(idCommessaInOrdine == -1)) {
                try {
                    using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                        myConnection.ConnectionString = m_connectionString;
                        myConnection.Open();
                        DbCommand myCommand = m_dbProvider.CreateCommand();
                        DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@idIntro", idIntro);
                        DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@idConcl", idConcl);
                        DbParameter myParam3 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommessaInOrdine);
                        myCommand.Parameters.Add(myParam);
                        myCommand.Parameters.Add(myParam2);
                        myCommand.Parameters.Add(myParam3);
                        // The SQL under UPDATE_INTROCONCL_OFFERTA has to use @idIntro, @idConcl
                        // and @pkId, matching the names bound above.
                        myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTROCONCL_OFFERTA");
                        myCommand.Connection = myConnection;
                        int count = myCommand.ExecuteNonQuery();
                        // result becomes true as soon as the command runs without throwing,
                        // whatever number of rows it affected.
                        result = true;
                    }
                } catch(Exception ex) {
                    // Errors in the update step get their own message prefix, distinct from the
                    // lookup step's.
                    Exception innerException = new Exception("UpdateIntroConclOfferta - UPDATE_INTROCONCL_OFFERTA - " + ex.Message);
                    throw innerException;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets only the introduction id on an order row whose pkid is already known, for example
        /// one returned by GetIdCommessaInOrdineByNomeCommessa. It returns true whenever the update
        /// runs without throwing, even if no row had that pkid.
        /// </summary>
        public static bool UpdateIntroOfferta(int idIntro, int idCommessaInOrdine) {
            bool result = false;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@idIntro", idIntro);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommessaInOrdine);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTRO_OFFERTA");
                    myCommand.Connection = myConnection;
                    int count = myCommand.ExecuteNonQuery();
                    // The affected-row count is not checked, so a pkid of -1 or a missing pkid
                    // still yields true.
                    result = true;
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("UpdateIntroOfferta - " + ex.Message);
                throw innerException;
            }
            return result;
        }

        /// <summary>
        /// Sets only the closing id on an order row given by pkid. It mirrors UpdateIntroOfferta,
        /// using the query key UPDATE_CONCL_OFFERTA.
        /// </summary>
        public static bool UpdateConclOfferta(int idConcl, int idCommessaInOrdine) {
            bool result = false;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@idConcl", idConcl);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommessaInOrdine);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_CONCL_OFFERTA");
                    myCommand.Connection = myConnection;
                    int count = myCommand.ExecuteNonQuery();
                    // As in UpdateIntroOfferta, success means the command did not throw, not that
                    // a row changed.
                    result = true;
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("UpdateConclOfferta - " + ex.Message);
                throw innerException;
            }
            return result;
        }

        /// <summary>
        /// Resolves a job name to its order row pkid using the first returned row, or returns -1
        /// when no row matches. The result can be passed as the pkid argument of UpdateIntroOfferta
        /// and UpdateConclOfferta.
        /// </summary>
        public static int GetIdCommessaInOrdineByNomeCommessa(string gCommessa) {
            int idCommessaInOrdine = -1;
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // A null pkid gives empty text, and Convert.ToInt32 throws on it, so
                            // this method returns -1 only when no row is returned at all.
                            idCommessaInOrdine = Convert.ToInt32(reader["pkid"].ToString());
                        }
                    }
                    // The reader, the command and the connection are released in that order before
                    // the using block disposes the connection again.
                    reader.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("GetIdCommessaInOrdineByNomeCommessa - " + ex.Message);
                throw innerException;
            }
            return idCommessaInOrdine;
        }

        /// <summary>
        /// Writes the introduction and closing texts of one job version in two steps. First it
        /// resolves the name and version pair to a pkid with
        /// GET_ID_COMMESSE_BY_NOMECOMMESSE_IDVERSIONE, then it runs UPDATE_INTROCONCL_PREVENTIVO on
        /// that row. It returns false without writing when no row matches.
        /// </summary>
        public static bool UpdateIntroConclPreventivo(string Introduzione, string Conclusione, string gCommessa, int gIdVersioneCommessa) {
            bool result = false;
            DbDataReader reader = null;
            // -1 marks "no job version found" and gates the update step below.
            int idCommesse = -1;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_ID_COMMESSE_BY_NOMECOMMESSE_IDVERSIONE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // Only the first matching row's pkid is used, parsed through text like
                            // the other id lookups.
                            idCommesse = Convert.ToInt32(reader["pkid"].ToString());
                        }
                    }
                    reader.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                }
            } catch(Exception ex) {
                // Lookup failures are reported with this prefix, and update failures with the one
                // further down.
                Exception innerException = new Exception("UpdateIntroConclPreventivo - GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA - " + ex.Message);
                throw innerException;
            }
            // With no matching job version, nothing is written and the method returns false.
            if(!(idCommesse == -1)) {
                try {
                    using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                        myConnection.ConnectionString = m_connectionString;
                        myConnection.Open();
                        DbCommand myCommand = m_dbProvider.CreateCommand();
                        // Both texts are bound as string parameters, so their content reaches the
                        // database as values and is not spliced into the SQL.
                        DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@Introduzione", Introduzione);
                        DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@Conclusione", Conclusione);
                        DbParameter myParam3 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommesse);
                        myCommand.Parameters.Add(myParam);
                        myCommand.Parameters.Add(myParam2);
                        myCommand.Parameters.Add(myParam3);
                        myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTROCONCL_PREVENTIVO");
                        myCommand.Connection = myConnection;
                        int count = myCommand.ExecuteNonQuery();
                        // true means the update command ran without throwing, not that a row was
                        // necessarily changed.
                        result = true;
                    }
                } catch(Exception ex) {
                    Exception innerException = new Exception("UpdateIntroConclPreventivo - UPDATE_INTROCONCL_PREVENTIVO" + ex.Message);
                    throw innerException;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes only the introduction text of one job row given by pkid, for example an id from
        /// GetIdCommesseByNomeCommesseIdVersione. It returns true whenever the update command
        /// completes without an exception.
        /// </summary>
        public static bool UpdateIntroPreventivoByIdCommesse(string Introduzione, int idCommesse) {
            bool result = false;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@Introduzione", Introduzione);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommesse);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_INTRO_PREVENTIVO");
                    myCommand.Connection = myConnection;
                    int count = myCommand.ExecuteNonQuery();
                    // The affected-row count is not checked, so a pkid that matches no row still
                    // returns true.
                    result = true;
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("UpdateIntroPreventivoByIdCommesse" + ex.Message);
                throw innerException;
            }
            return result;
        }

        /// <summary>
        /// Writes only the closing text of one job row given by pkid. It mirrors
        /// UpdateIntroPreventivoByIdCommesse, using the query key UPDATE_CONCL_PREVENTIVO.
        /// </summary>
        public static bool UpdateConclPreventivoByIdCommesse(string Conclusione, int idCommesse) {
            bool result = false;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@Conclusione", Conclusione);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@pkId", idCommesse);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "UPDATE_CONCL_PREVENTIVO");
                    myCommand.Connection = myConnection;
                    int count = myCommand.ExecuteNonQuery();
                    // Success is reported whatever number of rows the update touched.
                    result = true;
                }
            } catch(Exception ex) {
                Exception innerException = new Exception("UpdateConclPreventivoByIdCommesse" + ex.Message);
                throw innerException;
            }
            return result;
        }

        /// <summary>
        /// Resolves a job name and version number to that row's pkid, or returns -1 when nothing
        /// matches. It runs the same query as the lookup step of UpdateIntroConclPreventivo.
        /// </summary>
        public static int GetIdCommesseByNomeCommesseIdVersione(string gCommessa, int gIdVersioneCommessa) {
            int idCommesse = -1;
            DbDataReader reader = null;
            try {
                using(DbConnection myConnection = m_dbProvider.CreateConnection()) {
                    myConnection.ConnectionString = m_connectionString;
                    myConnection.Open();
                    DbCommand myCommand = m_dbProvider.CreateCommand();
                    DbParameter myParam = DataAccessHelper.CreateParameter(myCommand, "@gCommessa", gCommessa);
                    DbParameter myParam2 = DataAccessHelper.CreateParameter(myCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    myCommand.Parameters.Add(myParam);
                    myCommand.Parameters.Add(myParam2);
                    myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_ID_COMMESSE_BY_NOMECOMMESSE_IDVERSIONE");
                    myCommand.Connection = myConnection;
                    reader = myCommand.ExecuteReader();

                    if(reader.HasRows) {
                        if(reader.Read()) {
                            // If several rows match, only the first one's pkid is returned. A null
                            // pkid throws while parsing and does not produce -1.
                            idCommesse = Convert.ToInt32(reader["pkid"].ToString());
                        }
                    }
                    // The resources are released explicitly before the using block ends, as in the
                    // other id lookups.
                    reader.Close();
                    myCommand.Dispose();
                    myConnection.Close();
                }
            } catch(Exception ex) {
                // The wrapped exception keeps only the original message, prefixed with this
                // method's name.
                Exception innerException = new Exception("GetIdCommesseByNomeCommesseIdVersione - " + ex.Message);
                throw innerException;
            }
            return idCommesse;
        }
    }
}
