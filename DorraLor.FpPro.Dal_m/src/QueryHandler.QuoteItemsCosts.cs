/*
 * Loads TestataCommessa, VociCommessa, Valuta, StatoCommessa, SpeseVarie, SpeseLavorazione and
 * PreventivoPrezziTipLibera records for QueryHandler. Every method follows the same path: it opens
 * a new connection from the shared m_dbProvider and m_connectionString, binds its arguments as
 * named parameters, loads the SQL text for a named key from OFFERTACS.XML under m_queriesXmlPath,
 * runs it as a reader and maps the rows to objects. No connection or other state is kept between
 * calls, so the methods can be called in any order. When nothing matches, single-record methods
 * return a default-constructed object and list methods return an empty list.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        /// <summary>
        /// Returns the header of one version of a commessa, built from the first row of
        /// GET_TESTATA_COMMESSA. The version id and the commessa name in the result come from the
        /// arguments, not from the row, so the query must already filter on both parameters for the
        /// object to be consistent.
        /// </summary>
        public static TestataCommessa getTestataCommessa(string gCommessa, Int32 gIdVersioneCommessa)
        {
            // Default object returned as is when the query yields no row, so callers cannot rely
            // on a null check to detect a missing header.
            TestataCommessa bo = new TestataCommessa();
            DbDataReader myReader = null;
            try
            {
                // A fresh connection is created and disposed per call; nothing is pooled or shared
                // at this level beyond the connection string.
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // Parameter names must match the placeholders in the SQL text loaded below;
                    // renaming either side alone breaks the binding.
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    // The SQL is not inline: it is looked up by key in the XML file, so the
                    // columns read below are fixed by that file's query.
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_TESTATA_COMMESSA");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    // HasRows guards the Read; only the first row is used even if the query
                    // returns several.
                    if (myReader.HasRows)
                        if (myReader.Read())
                        {
                            // Constructor arguments are positional, so their order must follow the
                            // TestataCommessa constructor exactly. The text fields nomeversione,
                            // vostroriferimento, UnMis_Gr and UnMis_Tr pass through
                            // GetEncodedString while note is copied raw. GetInt32 and GetDateTime
                            // throw on a NULL column, and that error is rewrapped by the catch
                            // below.
                            bo = new TestataCommessa(
                                myReader.GetInt32(myReader.GetOrdinal("pkid")),
                                myReader.GetInt32(myReader.GetOrdinal("idtestatacommessa")),
                                gIdVersioneCommessa,
                                GetEncodedString(myReader["nomeversione"].ToString()),
                                myReader.GetDateTime(myReader.GetOrdinal("datadicalcolo")),
                                myReader.GetDateTime(myReader.GetOrdinal("datavalidita")),
                                GetEncodedString(myReader["vostroriferimento"].ToString()),
                                myReader.GetInt32(myReader.GetOrdinal("provieneda")),
                                myReader["note"].ToString(),
                                GetEncodedString(myReader["UnMis_Gr"].ToString()),
                                GetEncodedString(myReader["UnMis_Tr"].ToString()),
                                gCommessa,
                                myReader.GetInt32(myReader.GetOrdinal("contversione")));
                        }
                    myReader.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the message of the original error is carried over, prefixed with the method
                // name; callers receive a plain Exception and cannot catch by the original type.
                Exception ecc = new Exception("getTestataCommessa - " + ex.Message);
                throw ecc;
            }

            // Reached both when a row was mapped and when none was found; in the second case bo is
            // still the parameterless instance.
            return bo;
        }

        /// <summary>
        /// Returns all VociCommessa rows of one commessa version as mapped by
        /// getVociCommessaFromDBReader, in the order the GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE_0
        /// query produces. Compared with getInfoVociCommessaOrderedByVoce, the only difference in
        /// this code is the query key.
        /// </summary>
        public static List<VociCommessa> getInfoVociCommessaOrderedByVoceConVoce0(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<VociCommessa> elencoVociCommessa = new List<VociCommessa>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    // Ordering is entirely the query's job; the loop below appends rows in reader
                    // order and sorts nothing.
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE_0");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    // An empty result leaves the list empty rather than null.
                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            // Row mapping is shared with the other VociCommessa queries, so every
                            // query feeding it must return the columns that helper reads.
                            VociCommessa vociCommessa = QueryHandler.getVociCommessaFromDBReader(myReader);
                            elencoVociCommessa.Add(vociCommessa);
                        }
                    myReader.Close();
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getInfoVociCommessaOrderedByVoceConVoce0 - " + ex.Message);
                throw ecc;
            }

            return elencoVociCommessa;
        }

        /// <summary>
        /// Returns a single VociCommessa from the first row of
        /// GET_INFO_VOCI_COMMESSA_RIEPILOGO_VOCE_0, mapped by the same helper as the list queries.
        /// </summary>
        public static VociCommessa getInfoVociCommessaRiepilogoVoce0(string gCommessa, Int32 gIdVersioneCommessa)
        {
            // Returned unchanged when no row is found.
            VociCommessa vociCommessa = new VociCommessa();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INFO_VOCI_COMMESSA_RIEPILOGO_VOCE_0");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    // Any rows after the first are ignored.
                    if (myReader.HasRows)
                        if (myReader.Read())
                        {
                            vociCommessa = QueryHandler.getVociCommessaFromDBReader(myReader);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getInfoVociCommessaRiepilogoVoce0 - " + ex.Message);
                throw ecc;
            }

            return vociCommessa;
        }

        /// <summary>
        /// Same flow as getInfoVociCommessaOrderedByVoceConVoce0, but with the
        /// GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE query; the list order is whatever that query
        /// returns.
        /// </summary>
        public static List<VociCommessa> getInfoVociCommessaOrderedByVoce(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<VociCommessa> elencoVociCommessa = new List<VociCommessa>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            VociCommessa vociCommessa = QueryHandler.getVociCommessaFromDBReader(myReader);
                            elencoVociCommessa.Add(vociCommessa);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getInfoVociCommessaOrderedByVoce - " + ex.Message);
                throw ecc;
            }

            return elencoVociCommessa;
        }

        /// <summary>
        /// Returns one VociCommessa per row of GET_INFO_VOCI_COMMESSA_ORDERED_BY_SERIE, but fills
        /// only the name, version id and the OrderedBySerie part instead of using the shared row
        /// mapper, so the other fields keep their defaults.
        /// </summary>
        public static List<VociCommessa> getInfoVociCommessaOrderedBySerie(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<VociCommessa> elencoVociCommessa = new List<VociCommessa>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INFO_VOCI_COMMESSA_ORDERED_BY_SERIE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            // Name and version come from the arguments rather than from the row.
                            VociCommessa vociCommessa = new VociCommessa();
                            vociCommessa.nome = gCommessa;
                            vociCommessa.idversionecommessa = gIdVersioneCommessa;
                            // This assumes the VociCommessa constructor creates OrderedBySerie;
                            // the assignment goes straight into it.
                            vociCommessa.OrderedBySerie.Serie = myReader["Serie"].ToString();
                            // A NULL column reads back as an empty string through ToString, so
                            // NULL maps to -1; otherwise the column must be a 32-bit integer for
                            // GetInt32. For example, Ordine NULL gives -1 and Ordine 3 gives 3.
                            // The same rule applies to Voce on the next line.
                            vociCommessa.OrderedBySerie.Ordine = myReader["Ordine"].ToString().Equals(string.Empty) ? -1 : myReader.GetInt32(myReader.GetOrdinal("Ordine"));
                            vociCommessa.OrderedBySerie.Voce = myReader["Voce"].ToString().Equals(string.Empty) ? -1 : myReader.GetInt32(myReader.GetOrdinal("Voce"));
                            elencoVociCommessa.Add(vociCommessa);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getInfoVociCommessaOrderedBySerie - " + ex.Message);
                throw ecc;
            }

            return elencoVociCommessa;
        }

        /// <summary>
        /// Same flow as the other VociCommessa list readers, using the
        /// GET_INFO_VOCI_COMMESSA_ORDERED_BY_LABEL query and the shared row mapper.
        /// </summary>
        public static List<VociCommessa> getInfoVociCommessaOrderedByLabel(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<VociCommessa> elencoVociCommessa = new List<VociCommessa>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_INFO_VOCI_COMMESSA_ORDERED_BY_LABEL");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            VociCommessa vociCommessa = QueryHandler.getVociCommessaFromDBReader(myReader);
                            elencoVociCommessa.Add(vociCommessa);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getInfoVociCommessaOrderedByLabel - " + ex.Message);
                throw ecc;
            }

            return elencoVociCommessa;
        }

        /// <summary>
        /// Returns only the Voce numbers of one commessa version, in query order; duplicates in the
        /// result set are kept.
        /// </summary>
        public static List<int> getVociCommessaByVersione(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<int> elencoVociCommessa = new List<int>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);

                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_VOCI_COMMESSA_BY_VERSIONE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            // The value is parsed from its text through Int16, so a number outside
                            // -32768..32767 or a NULL column makes the conversion throw, and the
                            // catch rewraps it. For example, "12" gives 12.
                            int numeroVoce = Convert.ToInt16(myReader["Voce"].ToString());
                            elencoVociCommessa.Add(numeroVoce);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getVociCommessaByVersione - " + ex.Message);
                throw ecc;
            }

            return elencoVociCommessa;
        }

        /// <summary>
        /// Reads the base Valuta from the first row of GET_VALUTA_BASE; this query takes no
        /// parameters.
        /// </summary>
        public static Valuta getValutaBase()
        {
            Valuta valutaBase = new Valuta();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_VALUTA_BASE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    // Without a row, the parameterless Valuta is returned.
                    if (myReader.HasRows)
                        if (myReader.Read())
                        {
                            valutaBase = QueryHandler.getValutaFromDBReader(myReader);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getValutaBase - " + ex.Message);
                throw ecc;
            }


            return valutaBase;
        }

        /// <summary>
        /// Returns every row of GET_VALUTA_ALL mapped through getValutaFromDBReader, in query
        /// order.
        /// </summary>
        public static List<Valuta> getValutaAll()
        {
            List<Valuta> elencoValuta = new List<Valuta>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_VALUTA_ALL");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            elencoValuta.Add(QueryHandler.getValutaFromDBReader(myReader));
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getValutaAll - " + ex.Message);
                throw ecc;
            }


            return elencoValuta;
        }

        /// <summary>
        /// Looks up one Valuta by its description and returns the first matching row, or a
        /// parameterless Valuta when none matches.
        /// </summary>
        public static Valuta getValutaByDescr(string descrValuta)
        {
            Valuta valutaBase = new Valuta();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    // The description is bound as a parameter, not concatenated into the SQL text.
                    DbParameter p = DataAccessHelper.CreateParameter(dbCommand, "@descrValuta", descrValuta);
                    dbCommand.Parameters.Add(p);
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_VALUTA_BY_DESCR");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        if (myReader.Read())
                        {
                            valutaBase = QueryHandler.getValutaFromDBReader(myReader);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getValutaByDescr - " + ex.Message);
                throw ecc;
            }


            return valutaBase;
        }

        /// <summary>
        /// Returns the StatoCommessa for a commessa name from the first row of
        /// GET_STATO_COMMESSE_BY_NOME_COMMESSA; no version is involved.
        /// </summary>
        public static StatoCommessa getStatoCommessaByNomeCommessa(string gCommessa)
        {
            StatoCommessa statoCommessa = new StatoCommessa();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_STATO_COMMESSE_BY_NOME_COMMESSA");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        if (myReader.Read())
                        {
                            // Mapping is delegated, so the columns required are those read by
                            // getStatoCommessaFromDBReader.
                            statoCommessa = QueryHandler.getStatoCommessaFromDBReader(myReader);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getStatoCommessaByNomeCommessa - " + ex.Message);
                throw ecc;
            }
            return statoCommessa;
        }

        /// <summary>
        /// Returns the SpeseVarie rows of one commessa version, mapping each column by hand. Typed
        /// getters such as GetInt16 and GetDecimal require the column to be non-NULL and of exactly
        /// that type, while the flag columns are tolerant of NULL.
        /// </summary>
        public static List<SpeseVarie> getSpeseVarie(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<SpeseVarie> elencoSpeseVarie = new List<SpeseVarie>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_SPESE_VARIE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            SpeseVarie speseVarie = new SpeseVarie();
                            // pkid is stored in pkidSpeseVarie, not in a field named pkid.
                            speseVarie.pkidSpeseVarie = myReader.GetInt32(myReader.GetOrdinal("pkid"));
                            speseVarie.nomecommessa = myReader["nomecommessa"].ToString();
                            // voce and, further down, PosizCalc and ApplIva are read as 16-bit
                            // integers, so the columns must have that type or GetInt16 throws.
                            speseVarie.voce = myReader.GetInt16(myReader.GetOrdinal("voce"));
                            speseVarie.descrspesa = myReader["descrspesa"].ToString();
                            speseVarie.prezzo = myReader.GetDecimal(myReader.GetOrdinal("prezzo"));
                            speseVarie.prezzofisso = myReader.GetDecimal(myReader.GetOrdinal("prezzofisso"));
                            speseVarie.prezzomq = myReader.GetDecimal(myReader.GetOrdinal("prezzomq"));
                            speseVarie.percvoce = myReader.GetDecimal(myReader.GetOrdinal("percvoce"));
                            // Flags are read as text: empty or NULL gives false; otherwise the
                            // text is parsed as Int16 and any non-zero value is true. For example,
                            // "0" gives false and "2" gives true. Non-numeric text throws a format
                            // error. The same rule is used for isforjob and isaddtot.
                            speseVarie.isshowoffer = myReader["isshowoffer"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt16(myReader["isshowoffer"].ToString()));
                            speseVarie.isforjob = myReader["isforjob"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt16(myReader["isforjob"].ToString()));
                            speseVarie.isaddtot = myReader["isaddtot"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt16(myReader["isaddtot"].ToString()));
                            // The version id comes from the argument, not from the row.
                            speseVarie.idversionecommessa = gIdVersioneCommessa;
                            speseVarie.codice = myReader["codice"].ToString();
                            // Read as Int16 like voce, with no NULL handling.
                            speseVarie.PosizCalc = myReader.GetInt16(myReader.GetOrdinal("PosizCalc"));
                            speseVarie.ApplIva = myReader.GetInt16(myReader.GetOrdinal("ApplIva"));
                            elencoSpeseVarie.Add(speseVarie);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getSpeseVarie - " + ex.Message);
                throw ecc;
            }
            return elencoSpeseVarie;
        }

        /// <summary>
        /// Returns the SpeseLavorazione rows of one commessa version, mapped by hand in the same
        /// way as getSpeseVarie, with isshowoffer and isaddestimate as tolerant flags.
        /// </summary>
        public static List<SpeseLavorazione> getSpeseLavorazione(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<SpeseLavorazione> elencoSpeseLavorazione = new List<SpeseLavorazione>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_SPESE_LAVORAZIONE");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            SpeseLavorazione speseLavorazione = new SpeseLavorazione();
                            speseLavorazione.pkidSpeseLavorazione = myReader.GetInt32(myReader.GetOrdinal("pkid"));
                            speseLavorazione.nomecommessa = myReader["nomecommessa"].ToString();
                            speseLavorazione.voce = myReader.GetInt16(myReader.GetOrdinal("voce"));
                            // numerostrutture is read as a 32-bit integer, unlike voce, which is
                            // 16-bit.
                            speseLavorazione.numerostrutture = myReader.GetInt32(myReader.GetOrdinal("numerostrutture"));
                            speseLavorazione.descrspesa = myReader["descrspesa"].ToString();
                            speseLavorazione.prezzo = myReader.GetDecimal(myReader.GetOrdinal("prezzo"));
                            // tempo is converted through its text form: NULL or empty gives 0.0.
                            // The string is produced and parsed with the current culture, so a
                            // value such as 1.5 round-trips within the same process culture.
                            speseLavorazione.tempo = myReader["tempo"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["tempo"].ToString());
                            speseLavorazione.prezzoh = myReader.GetDecimal(myReader.GetOrdinal("prezzoh"));
                            speseLavorazione.prezzomq = myReader.GetDecimal(myReader.GetOrdinal("prezzomq"));
                            speseLavorazione.isshowoffer = myReader["isshowoffer"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt16(myReader["isshowoffer"].ToString()));
                            speseLavorazione.isaddestimate = myReader["isaddestimate"].ToString().Equals(string.Empty) ? false : Convert.ToBoolean(Convert.ToInt16(myReader["isaddestimate"].ToString()));
                            speseLavorazione.idversionecommessa = gIdVersioneCommessa;
                            speseLavorazione.codice = myReader["codice"].ToString();
                            speseLavorazione.ApplIva = myReader.GetInt16(myReader.GetOrdinal("ApplIva"));
                            elencoSpeseLavorazione.Add(speseLavorazione);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getSpeseLavorazione - " + ex.Message);
                throw ecc;
            }
            return elencoSpeseLavorazione;
        }

        /// <summary>
        /// Returns the PreventivoPrezziTipLibera rows of one commessa version. Apart from pkid and
        /// accessorioid, every column is read defensively: text columns become strings and numeric
        /// columns fall back to 0, 0.0 or 0.0M when NULL.
        /// </summary>
        public static List<PreventivoPrezziTipLibera> getPreventivoPrezziTipologiaLibera(string gCommessa, Int32 gIdVersioneCommessa)
        {
            List<PreventivoPrezziTipLibera> elencoPreventivoPrezziTipologiaLibera = new List<PreventivoPrezziTipLibera>();

            DbDataReader myReader = null;
            try
            {
                using (DbConnection conn = m_dbProvider.CreateConnection())
                {
                    // Apro la connessione al db
                    conn.ConnectionString = m_connectionString;
                    conn.Open();

                    // Creo ed imposto il comando
                    DbCommand dbCommand = m_dbProvider.CreateCommand();
                    DbParameter p1 = DataAccessHelper.CreateParameter(dbCommand, "@gCommessa", gCommessa);
                    DbParameter p2 = DataAccessHelper.CreateParameter(dbCommand, "@gIdVersioneCommessa", gIdVersioneCommessa);
                    dbCommand.Parameters.Add(p1);
                    dbCommand.Parameters.Add(p2);
                    dbCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "OFFERTACS.XML", "GET_PREVENTIVO_PREZZI_TIPOLOGIA_LIBERA");
                    dbCommand.Connection = conn;

                    myReader = dbCommand.ExecuteReader();

                    if (myReader.HasRows)
                        while (myReader.Read())
                        {
                            PreventivoPrezziTipLibera preventivoPrezziTipologiaLibera = new PreventivoPrezziTipLibera();
                            // pkid and accessorioid use GetInt32 directly and therefore must never
                            // be NULL.
                            preventivoPrezziTipologiaLibera.pkidPreventivoPrezziTipLibera = myReader.GetInt32(myReader.GetOrdinal("pkid"));
                            preventivoPrezziTipologiaLibera.accessorioid = myReader.GetInt32(myReader.GetOrdinal("accessorioid"));
                            preventivoPrezziTipologiaLibera.nomecommessa = myReader["nomecommessa"].ToString();
                            // As in the other readers, the version id is taken from the argument.
                            preventivoPrezziTipologiaLibera.idversionecommessa = gIdVersioneCommessa;
                            // A NULL voce maps to -1, not to 0, which sets it apart from the
                            // numeric defaults below; other values are parsed as Int16.
                            preventivoPrezziTipologiaLibera.voce = myReader["voce"].ToString().Equals(string.Empty) ? -1 : Convert.ToInt16(myReader["voce"].ToString());
                            preventivoPrezziTipologiaLibera.marca = myReader["marca"].ToString();
                            preventivoPrezziTipologiaLibera.serie = myReader["serie"].ToString();
                            preventivoPrezziTipologiaLibera.codice = myReader["codice"].ToString();
                            preventivoPrezziTipologiaLibera.classe = myReader["classe"].ToString();
                            preventivoPrezziTipologiaLibera.descr = myReader["descr"].ToString();
                            preventivoPrezziTipologiaLibera.trattsup = myReader["trattsup"].ToString();
                            preventivoPrezziTipologiaLibera.colore = myReader["colore"].ToString();
                            // Double columns are converted through their text with the current
                            // culture; NULL or empty gives 0.0. The same pattern applies to h,
                            // multiplol, multiploh, surplus, varlistino, area, magg_fsq and qta.
                            preventivoPrezziTipologiaLibera.l = myReader["l"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["l"].ToString());
                            preventivoPrezziTipologiaLibera.h = myReader["h"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["h"].ToString());
                            // Money columns use the decimal path, so NULL gives 0.0M and other
                            // values are parsed as decimal; the same applies to costonetto,
                            // min_fatt and surpluscosto.
                            preventivoPrezziTipologiaLibera.prezzo = myReader["prezzo"].ToString().Equals(string.Empty) ? 0.0M : Convert.ToDecimal(myReader["prezzo"].ToString());
                            preventivoPrezziTipologiaLibera.costonetto = myReader["costonetto"].ToString().Equals(string.Empty) ? 0.0M : Convert.ToDecimal(myReader["costonetto"].ToString());
                            preventivoPrezziTipologiaLibera.multiplol = myReader["multiplol"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["multiplol"].ToString());
                            preventivoPrezziTipologiaLibera.multiploh = myReader["multiploh"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["multiploh"].ToString());
                            preventivoPrezziTipologiaLibera.min_fatt = myReader["min_fatt"].ToString().Equals(string.Empty) ? 0.0M : Convert.ToDecimal(myReader["min_fatt"].ToString());
                            // These two columns are checked for NULL through their text but then
                            // read with GetInt32, so a non-NULL value must be a 32-bit integer
                            // column; NULL gives 0.
                            preventivoPrezziTipologiaLibera.un_vend = myReader["un_vend"].ToString().Equals(string.Empty) ? 0 : myReader.GetInt32(myReader.GetOrdinal("un_vend"));
                            preventivoPrezziTipologiaLibera.un_mis = myReader["un_mis"].ToString().Equals(string.Empty) ? 0 : myReader.GetInt32(myReader.GetOrdinal("un_mis"));
                            // surplus is a double while surpluscosto below is a decimal, so the
                            // two take different conversion paths.
                            preventivoPrezziTipologiaLibera.surplus = myReader["surplus"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["surplus"].ToString());
                            preventivoPrezziTipologiaLibera.surpluscosto = myReader["surpluscosto"].ToString().Equals(string.Empty) ? 0.0M : Convert.ToDecimal(myReader["surpluscosto"].ToString());
                            preventivoPrezziTipologiaLibera.varlistino = myReader["varlistino"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["varlistino"].ToString());
                            preventivoPrezziTipologiaLibera.area = myReader["area"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["area"].ToString());
                            preventivoPrezziTipologiaLibera.magg_fsq = myReader["magg_fsq"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["magg_fsq"].ToString());
                            preventivoPrezziTipologiaLibera.codicemag = myReader["codicemag"].ToString();
                            preventivoPrezziTipologiaLibera.qta = myReader["qta"].ToString().Equals(string.Empty) ? 0.0 : Convert.ToDouble(myReader["qta"].ToString());
                            // posizione, codicetrattato and fileNameImg are copied as text; NULL
                            // becomes an empty string.
                            preventivoPrezziTipologiaLibera.posizione = myReader["posizione"].ToString();
                            preventivoPrezziTipologiaLibera.codicetrattato = myReader["codicetrattato"].ToString();
                            preventivoPrezziTipologiaLibera.fileNameImg = myReader["fileNameImg"].ToString();
                            elencoPreventivoPrezziTipologiaLibera.Add(preventivoPrezziTipologiaLibera);
                        }
                }
            }
            catch (Exception ex)
            {
                Exception ecc = new Exception("getPreventivoPrezziTipologiaLibera - " + ex.Message);
                throw ecc;
            }

            // Empty when the version has no rows; the order follows the query.
            return elencoPreventivoPrezziTipologiaLibera;
        }
    }
}
