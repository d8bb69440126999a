/*
 * Reads and writes profile corrections and related lookup rows through ADO.NET, as part of the
 * static partial QueryHandler. Every method opens its own connection from the shared m_dbProvider
 * and m_connectionString. Each one then loads its SQL text by key from PROFILICS.XML under
 * m_queriesXmlPath through GetSQLFromXml, binds parameters with DataAccessHelper.CreateParameter
 * and maps reader columns, turning DBNull into 0, false or an empty string. GetAssignedProfile
 * chains three steps: it indexes all linea estetica rows by Id, reads the profiles of a serie and
 * type, then runs one correction query per profile on the same connection and links each
 * correction to its indexed row. Failures reach callers as a plain Exception whose message starts
 * with the method name, followed by the original message.
 */
using System;
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public static partial class QueryHandler
    {
        #region Fields (2) 

            private static bool mustEncoding = false;
            /// <summary>
            /// The encoding is fetched in the static initializer. On a runtime with no Windows-1252
            /// code page available, GetEncoding throws here and the whole QueryHandler class fails
            /// to initialize.
            /// </summary>
            private static System.Text.Encoding Windows1252 = System.Text.Encoding.GetEncoding("Windows-1252"); 

        #endregion Fields 
        /// <summary>
        /// Plain holder with public fields; its constructor sets SerieProf to empty and the numbers
        /// to zero, so a new instance has no null string.
        /// </summary>
        public class ContattiGP {

            #region Fields (5)
            public string SerieProf;
            public double SpessoreVetro;
            public double Dx;
            public double Dy;
            public int TipoContatto;

            #endregion Fields

            #region Constructors (1) 

            public ContattiGP()
            {
                SerieProf = string.Empty;
                SpessoreVetro = 0d;
                Dx = 0d;
                Dy = 0d;
                TipoContatto = 0;
            } 

            #endregion Constructors
        };
        #region Methods (8) 

        // Public Methods (8) 

        public static ICollection<Profilo> GetAssignedProfile(int idSerie, FppUtilities.ElementType type)
        {
            // Returns the profiles of serie idSerie and element type type, each with its
            // corrections filled in, or an empty list when nothing matches. The profile reader is
            // read to the end and closed before the per-profile correction queries run on the same
            // connection.
            ICollection<Profilo> profili = new List<Profilo>();
            IDictionary<int, LineaEsteticaProfilo> dict = null;
            try
            {
                // The lookup rows load first, on a separate connection. GetAllLineaEsteticaProfilo
                // returns a list or throws, so dict is always built before the correction loop
                // looks keys up in it.
                ICollection<LineaEsteticaProfilo> lineaEstProfL = GetAllLineaEsteticaProfilo();
                if (lineaEstProfL != null)
                {
                    dict = new Dictionary<int, LineaEsteticaProfilo>();
                    foreach (LineaEsteticaProfilo lep in lineaEstProfL)
                        dict.Add(lep.Id, lep);
                }

                using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                    comm.Connection = conn;
                    // Both @SerieId and @Tipo filter the profile query, with the enum sent as its
                    // integer value.
                    comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_PROFILI_BY_IDSERIE_AND_TIPO");
                    System.Data.Common.DbParameter prmSerieId = DataAccessHelper.CreateParameter(comm, "@SerieId", idSerie);
                    comm.Parameters.Add(prmSerieId);
                    System.Data.Common.DbParameter prmTipo = DataAccessHelper.CreateParameter(comm, "@Tipo", (int)type);
                    comm.Parameters.Add(prmTipo);

                    System.Data.Common.DbDataReader dr = comm.ExecuteReader();
                    if (dr.HasRows)
                    // Lettura valori dei profili.
                    {
                        while (dr.Read())
                        {
                            Profilo p = new Profilo();
                            // A null PkId becomes 0, and that 0 is later sent as @ProfiloId for
                            // the correction query.
                            p.Id = (dr["PkId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["PkId"]);
                            p.Codice = (dr["Codice"] == DBNull.Value) ? string.Empty : dr["Codice"].ToString();
                            profili.Add(p);
                        }
                    }
                    // The reader must be closed here because the loop below opens new readers on
                    // the same connection, and providers commonly allow only one open reader per
                    // connection.
                    dr.Close();

                    // Lettura valori delle corrette di ciascun profilo letto precedentemente.
                    foreach (Profilo p in profili)
                    {
                        // The same command object serves every profile, so old parameters are
                        // cleared first; otherwise @ProfiloId and @Tipo would be added again
                        // beside the previous ones.
                        comm.Parameters.Clear();
                        comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_CORREZIONE_PROFILI");

                        System.Data.Common.DbParameter prmIdProfilo = DataAccessHelper.CreateParameter(comm, "@ProfiloId", p.Id);
                        comm.Parameters.Add(prmIdProfilo);

                        System.Data.Common.DbParameter prmTypeProfilo = DataAccessHelper.CreateParameter(comm, "@Tipo", (int)type);
                        comm.Parameters.Add(prmTypeProfilo);


                        dr = comm.ExecuteReader();
                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                CorrezioneProfilo cp = new CorrezioneProfilo();
                                cp.Id = (dr["PkId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["PkId"]);
                                // Tipo is copied from the argument, not read from the row, so
                                // every correction returned by one call carries the same type.
                                cp.Tipo = type;
                                cp.Correzione = (dr["correzione"] == DBNull.Value) ? 0d : Convert.ToDouble(dr["correzione"]);
                                // A null or 0 lineaestid, or an id absent from dict, leaves
                                // LineaEsteticaProfilo unset. For example, lineaestid 7 with no
                                // entry 7 still adds the correction, only without its linea.
                                int k = (dr["lineaestid"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["lineaestid"]);
                                if (k != 0 && dict.ContainsKey(k))
                                    cp.LineaEsteticaProfilo = dict[k];
                                p.CorrezioneProfili.Add(cp);
                            }
                        }
                        // Closed on each pass so the next profile's ExecuteReader can run on this
                        // connection.
                        dr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("GetAssignedProfile - " + ex.Message);
                throw e;
            }
            return profili;
        }

        /// <summary>
        /// Returns the linea estetica links of one profile, or an empty list when there are none.
        /// PkId, ProfID and LineaEsteticaID map null to 0, and the principal flag maps null to
        /// false.
        /// </summary>
        public static ICollection<LineaEsteticaProfilo_Profilo> GetAllLineaEsteticaByIdProfilo(int idProfilo)
        {
            ICollection<LineaEsteticaProfilo_Profilo> retList = new List<LineaEsteticaProfilo_Profilo>();
            try
            {
                using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                    comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_LINEAESTETICA_BY_ID_PROFILO");
                    comm.Connection = conn;
                    System.Data.Common.DbParameter prmProfiloId = DataAccessHelper.CreateParameter(comm, "@ProfiloId", idProfilo);
                    comm.Parameters.Add(prmProfiloId);

                    System.Data.Common.DbDataReader dr = comm.ExecuteReader();
                    if (dr.HasRows)
                    // Lettura linee estetiche del profilo.
                    {
                        while (dr.Read())
                        {
                            LineaEsteticaProfilo_Profilo lepp = new LineaEsteticaProfilo_Profilo();
                            lepp.Id = (dr["PkId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["PkId"]);
                            lepp.IdProfilo = (dr["ProfID"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["ProfID"]);
                            lepp.IdLineaEstetica = (dr["LineaEsteticaID"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["LineaEsteticaID"]);
                            // Convert.ToBoolean turns a numeric value such as 1 into true and 0
                            // into false, and also accepts the strings True and False.
                            lepp.IsLineaEsteticaPrincipale = (dr["LineaEsteticaPrincipale"] == DBNull.Value) ? false : Convert.ToBoolean(dr["LineaEsteticaPrincipale"]);

                            retList.Add(lepp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("GetAllLineaEsteticaByIdProfilo - " + ex.Message);
                throw e;
            }
            return retList;

        }

        /// <summary>
        /// Reads every linea estetica row into a new list, empty if there are no rows. It returns a
        /// list or throws, never null, which GetAssignedProfile relies on when indexing the rows by
        /// Id.
        /// </summary>
        public static ICollection<LineaEsteticaProfilo> GetAllLineaEsteticaProfilo()
        {
            ICollection<LineaEsteticaProfilo> retList = new List<LineaEsteticaProfilo>();
            try
            {
                using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();

                    comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_ALL_LINEA_ESTETICA_PROFILO");
                    comm.Connection = conn;
                    System.Data.Common.DbDataReader dr = comm.ExecuteReader();
                    if (dr.HasRows)
                    // Lettura PkId e LineaEstetica.
                    {
                        while (dr.Read())
                        {
                            LineaEsteticaProfilo lep = new LineaEsteticaProfilo();
                            lep.Id = (dr["PkId"] == DBNull.Value) ? 0 : Convert.ToInt32(dr["PkId"]);
                            lep.LineaEstetica = (dr["LineaEstetica"] == DBNull.Value) ? string.Empty : dr["LineaEstetica"].ToString();
                            // A null GuidCode becomes an empty string, so GUID is non-null for
                            // every row read here.
                            lep.GUID = (dr["GuidCode"] == DBNull.Value) ? string.Empty : dr["GuidCode"].ToString();

                            retList.Add(lep);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("GetAllLineaEsteticaProfilo - " + ex.Message);
                throw e;
            }
            return retList;
        }

        /// <summary>
        /// Inserts one correction for profile profiloId. A null cp or a negative profiloId makes
        /// the call return without doing anything and without an error, while 0 is accepted.
        /// </summary>
        public static void InsertCorrezione(CorrezioneProfilo cp, int profiloId)
        {
            if (cp != null && profiloId > -1)
            {
                try
                {
                    using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                    {
                        conn.ConnectionString = m_connectionString;
                        conn.Open();
                        System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                        // The query key depends on whether a linea is attached. With one, its Id
                        // is sent as @LineaEsteticaId; without one, the plain insert takes only
                        // the profile, the value and the type.
                        if (cp.LineaEsteticaProfilo != null)
                        {

                            comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "INSERT_CORRECTION_WITH_LINEA_ESTETICA");
                            comm.Connection = conn;

                            // With the OLE DB provider, parameters bind by position rather than by
                            // name, so the order of these Add calls has to match the placeholders
                            // in the XML query.
                            System.Data.Common.DbParameter prmProfiloId = DataAccessHelper.CreateParameter(comm, "@ProfiloId", profiloId);
                            comm.Parameters.Add(prmProfiloId);

                            System.Data.Common.DbParameter prmLineaEstId = DataAccessHelper.CreateParameter(comm, "@LineaEsteticaId", cp.LineaEsteticaProfilo.Id);
                            comm.Parameters.Add(prmLineaEstId);

                            System.Data.Common.DbParameter prmCorrezione = DataAccessHelper.CreateParameter(comm, "@Correzione", cp.Correzione);
                            comm.Parameters.Add(prmCorrezione);

                            // The type goes in as its integer enum value, the same form
                            // GetAssignedProfile filters on through @Tipo.
                            System.Data.Common.DbParameter prmTipo = DataAccessHelper.CreateParameter(comm, "@Tipo", (int)cp.Tipo);
                            comm.Parameters.Add(prmTipo);
                        }
                        else
                        {
                            comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "INSERT_CORRECTION");
                            comm.Connection = conn;

                            System.Data.Common.DbParameter prmProfiloId = DataAccessHelper.CreateParameter(comm, "@ProfiloId", profiloId);
                            comm.Parameters.Add(prmProfiloId);

                            System.Data.Common.DbParameter prmCorrezione = DataAccessHelper.CreateParameter(comm, "@Correzione", cp.Correzione);
                            comm.Parameters.Add(prmCorrezione);

                            System.Data.Common.DbParameter prmTipo = DataAccessHelper.CreateParameter(comm, "@Tipo", (int)cp.Tipo);
                            comm.Parameters.Add(prmTipo);
                        }

                        comm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Exception e = new Exception("InsertCorrezione - " + ex.Message);
                    throw e;
                }
            }
        }


        /// <summary>
        /// Updates an existing correction found by cp.Id. profiloId takes part only in the guard
        /// and is not sent to the database, and a null cp or negative profiloId returns silently.
        /// </summary>
        public static void ModifyCorrection(CorrezioneProfilo cp, int profiloId)
        {
            if (cp != null && profiloId > -1)
            {
                try
                {
                    using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                    {
                        conn.ConnectionString = m_connectionString;
                        conn.Open();
                        System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                        if (cp.LineaEsteticaProfilo != null)
                        {
                            comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "UPDATE_CORRECTION_WITH_LINEA_ESTETICA");
                            comm.Connection = conn;

                            // This query names the parameter @LineaEstetica, unlike the
                            // @LineaEsteticaId of the insert, so the name must match
                            // UPDATE_CORRECTION_WITH_LINEA_ESTETICA in the XML.
                            System.Data.Common.DbParameter prmLineaEst = DataAccessHelper.CreateParameter(comm, "@LineaEstetica", cp.LineaEsteticaProfilo.Id);
                            comm.Parameters.Add(prmLineaEst);

                            System.Data.Common.DbParameter prmCorrezione = DataAccessHelper.CreateParameter(comm, "@Correzione", cp.Correzione);
                            comm.Parameters.Add(prmCorrezione);

                            System.Data.Common.DbParameter prmIdCorrezione = DataAccessHelper.CreateParameter(comm, "@IdCorrezione", cp.Id);
                            comm.Parameters.Add(prmIdCorrezione);
                        }
                        else
                        {
                            comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "UPDATE_CORRECTION");
                            comm.Connection = conn;

                            System.Data.Common.DbParameter prmCorrezione = DataAccessHelper.CreateParameter(comm, "@Correzione", cp.Correzione);
                            comm.Parameters.Add(prmCorrezione);

                            System.Data.Common.DbParameter prmIdCorrezione = DataAccessHelper.CreateParameter(comm, "@IdCorrezione", cp.Id);
                            comm.Parameters.Add(prmIdCorrezione);
                        }
                        comm.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Exception e = new Exception("ModifyCorrection - " + ex.Message);
                    throw e;
                }

            }
        }

        /// <summary>
        /// Deletes by correction Id with no range check. The row count from ExecuteNonQuery is
        /// discarded, so a call whose id matches no row returns normally.
        /// </summary>
        public static void DeleteCorrection(int correzioneId)
        {
            try
            {
                using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                    comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "DELETE_CORRECTION");
                    comm.Connection = conn;

                    System.Data.Common.DbParameter prmIdCorrezione = DataAccessHelper.CreateParameter(comm, "@IdCorrezione", correzioneId);
                    comm.Parameters.Add(prmIdCorrezione);

                    comm.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("DeleteCorrection - " + ex.Message);
                throw e;
            }
        }

        /// <summary>
        /// Writes the five correction values of serieProfilo, bound together with its Serie, and
        /// returns how many rows changed. -1 comes back both for a null serieProfilo and for zero
        /// affected rows, so 3 updated rows give 3 and none give -1.
        /// </summary>
        public static int UpdateCorrezioneProfilo(SerieProfilo serieProfilo)
        {
            int retVal = -1;
            if (serieProfilo != null)
            {
                try
                {
                    using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                    {
                        conn.ConnectionString = m_connectionString;
                        conn.Open();
                        System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                        comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "SET_CORR_SERIE_PROFILO");
                        comm.Connection = conn;

                        System.Data.Common.DbParameter prmValoreCorrRiporto = DataAccessHelper.CreateParameter(comm, "@ValoreCorrRiporto", serieProfilo.CorrezioneRiporto);
                        comm.Parameters.Add(prmValoreCorrRiporto);

                        System.Data.Common.DbParameter prmValoreCorrSottoZoccolo = DataAccessHelper.CreateParameter(comm, "@ValoreCorrSottozoccolo", serieProfilo.CorrezioneSottozoccolo);
                        comm.Parameters.Add(prmValoreCorrSottoZoccolo);

                        System.Data.Common.DbParameter prmValoreCorrDistanziale = DataAccessHelper.CreateParameter(comm, "@ValoreCorrDistanziale", serieProfilo.CorrezioneDistanziale);
                        comm.Parameters.Add(prmValoreCorrDistanziale);

                        System.Data.Common.DbParameter prmValoreCorrPressore = DataAccessHelper.CreateParameter(comm, "@ValoreCorrPressore", serieProfilo.CorrezionePressore);
                        comm.Parameters.Add(prmValoreCorrPressore);

                        System.Data.Common.DbParameter prmValoreCorrCartellina = DataAccessHelper.CreateParameter(comm, "@ValoreCorrCartellina", serieProfilo.CorrezioneCartellina);
                        comm.Parameters.Add(prmValoreCorrCartellina);

                        System.Data.Common.DbParameter prmSerie = DataAccessHelper.CreateParameter(comm, "@Serie", serieProfilo.Serie);
                        comm.Parameters.Add(prmSerie);

                        System.Data.Common.DbDataReader dataReader = comm.ExecuteReader();
                        if (dataReader.RecordsAffected >= 1)
                            retVal = dataReader.RecordsAffected;
                        else
                            retVal = -1;
                    }
                }
                catch (Exception ex)
                {
                    Exception e = new Exception("UpdateCorrezioneProfilo - " + ex.Message);
                    throw e;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Fills two parallel arrays in which index i of each comes from the same row. Both come
        /// back empty with false when the query finds nothing, and true means at least one row was
        /// read.
        /// </summary>
        public static bool dalGetTipiBlocchiProfili(out string[] out_TipoBlocco, out long[] out_PkId)
        {
            bool retval = false;
            try
            {
                using (System.Data.Common.DbConnection conn = m_dbProvider.CreateConnection())
                {
                    conn.ConnectionString = m_connectionString;
                    conn.Open();
                    System.Data.Common.DbCommand comm = m_dbProvider.CreateCommand();
                    comm.CommandText = GetSQLFromXml(m_queriesXmlPath + "PROFILICS.XML", "GET_TIPO_BLOCCO_PROF");
                    comm.Connection = conn;

                    List<string> tbc = new List<string>();
                    List<long> l = new List<long>();
                    System.Data.Common.DbDataReader dr = comm.ExecuteReader();
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            // A null TipoBlocco becomes an empty string through DBNull.ToString. A
                            // null PkId makes Convert.ToInt32 throw, and a value outside the Int32
                            // range throws OverflowException before it is widened to long.
                            tbc.Add(dr["TipoBlocco"].ToString());
                            l.Add(Convert.ToInt32(dr["PkId"]));
                        }

                        retval = true;
                    }

                    // The out arrays are assigned after the reader loop on every normal return.
                    // When an exception propagates they stay unassigned, which C# permits because
                    // the method does not return.
                    out_TipoBlocco = tbc.ToArray();
                    out_PkId = l.ToArray();
                }
            }
            catch (Exception ex)
            {
                Exception e = new Exception("dalGetTipiBlocchiProfili - " + ex.Message);
                throw e;
            }
            return retval;
        }

        #endregion Methods
    }

}
