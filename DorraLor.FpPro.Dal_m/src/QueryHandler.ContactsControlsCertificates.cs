/*
 * Reads and writes contact offsets, quality-control phases with their non-conformities, and
 * certificate data, with SQL text fetched by key from XML query files through GetSQLFromXml. Most
 * methods use the main database through m_dbProvider and m_connectionString. The four phase and
 * non-conformity readers first call InitQueryHandlerDLKit and then use m_dbProviderDLKit and
 * connectionStringDLKit. Every method opens its own connection in a using block, binds named
 * parameters, and maps result columns by position into the returned objects, so there is no shared
 * transaction between calls. Every failure is caught and rethrown as a plain Exception whose
 * message is a short prefix followed by the original message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;


using FppLogManager;
using FppTranslator;

using DorraLor.Core.FPPro;


namespace DorraLor.FpPro.Dal_m 
{
    public static partial class QueryHandler
    {

		/// <summary>
		/// Runs UPD_CONTACT_GP with five values taken from ContactGP and returns the number of rows
		/// changed, or -1 when none matched, so 0 is never returned. A null ContactGP fails on the
		/// first property read, and that NullReferenceException is rewrapped by the catch.
		/// </summary>
		public static int UpdContactGP(ContattiGP ContactGP)
		{
			int rowAffected = -1;
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "CONTATTICS.XML", "UPD_CONTACT_GP");
					myCommand.Connection = myConnection;
					// Parameter names must match the placeholders in the XML SQL text; note that
					// SerieProf is bound as @Serie here, while GetContactGP binds @SerieProf.
					DbParameter Par = DataAccessHelper.CreateParameter(myCommand, "@Dx", ContactGP.Dx);
					myCommand.Parameters.Add(Par);
					DbParameter ParDy = DataAccessHelper.CreateParameter(myCommand, "@Dy", ContactGP.Dy);
					myCommand.Parameters.Add(ParDy);
					DbParameter ParTipoContatto = DataAccessHelper.CreateParameter(myCommand, "@TipoContatto", ContactGP.TipoContatto);
					myCommand.Parameters.Add(ParTipoContatto);
					DbParameter ParSerie = DataAccessHelper.CreateParameter(myCommand, "@Serie", ContactGP.SerieProf);
					myCommand.Parameters.Add(ParSerie);
					DbParameter ParSpessoreVetro = DataAccessHelper.CreateParameter(myCommand, "@SpessoreVetro", ContactGP.SpessoreVetro);
					myCommand.Parameters.Add(ParSpessoreVetro);
					// The update goes through a reader, so the changed-row count comes from
					// RecordsAffected instead of from an ExecuteNonQuery return value.
					DbDataReader myReader = myCommand.ExecuteReader();
					
					// Example: an update that touches 2 rows returns 2, and one that matches
					// nothing returns -1, which is the same value as the initial default.
					if (myReader.RecordsAffected >= 1)
					{
                        rowAffected = myReader.RecordsAffected;
					}
					else
					{
						// Nessun record trovato     
						rowAffected = -1;
					}
				}
			}
			catch (Exception ex)
			{
				// Callers above this layer see only a plain Exception, so they cannot catch by the
				// original exception type; the message is all that survives.
				Exception exc = new Exception("UpdContactGP - " + ex.Message);
				throw exc;
			}
			return rowAffected;
		}

		/// <summary>
		/// Deletes by contact type alone, so all rows of that type go regardless of series or glass
		/// thickness. Returns whatever ExecuteNonQuery reports, and -1 stays only if execution
		/// never completes, in which case the catch throws anyway.
		/// </summary>
		public static int DelContactGPForType(int TipoContatto)
		{
			int rowAffected = -1;
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "CONTATTICS.XML", "DEL_CONTACT_GP_FORTYPE");
					myCommand.Connection = myConnection;
					
					DbParameter ParTipoContatto = DataAccessHelper.CreateParameter(myCommand, "@TipoContatto", TipoContatto);
					myCommand.Parameters.Add(ParTipoContatto);
					
					rowAffected = myCommand.ExecuteNonQuery();

				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("DelContactGPForType - " + ex.Message);
				throw exc;
			}
			return rowAffected;
		}

		
		/// <summary>
		/// Inserts the same five ContattiGP values that UpdContactGP writes and returns the
		/// ExecuteNonQuery count, normally 1 for a single-row insert.
		/// </summary>
		public static int InsContactGP(ContattiGP ContactGP) 
		{
			int rowAffected = -1;
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "CONTATTICS.XML", "INS_CONTACT_GP");
					myCommand.Connection = myConnection;
					DbParameter ParSpessoreVetro = DataAccessHelper.CreateParameter(myCommand, "@SpessoreVetro", ContactGP.SpessoreVetro);
					myCommand.Parameters.Add(ParSpessoreVetro);
					DbParameter Par = DataAccessHelper.CreateParameter(myCommand, "@Dx", ContactGP.Dx);
					myCommand.Parameters.Add(Par);
					DbParameter ParDy = DataAccessHelper.CreateParameter(myCommand, "@Dy", ContactGP.Dy);
					myCommand.Parameters.Add(ParDy);
					DbParameter ParTipoContatto = DataAccessHelper.CreateParameter(myCommand, "@TipoContatto", ContactGP.TipoContatto);
					myCommand.Parameters.Add(ParTipoContatto);
					DbParameter ParSerie = DataAccessHelper.CreateParameter(myCommand, "@Serie", ContactGP.SerieProf);
					myCommand.Parameters.Add(ParSerie);
					rowAffected = myCommand.ExecuteNonQuery();

				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("UpdContactGP - " + ex.Message);
				throw exc;
			}
			return rowAffected;
		}

		/// <summary>
		/// Always returns a ContattiGP and never null; when no row matches, its fields keep the
		/// defaults of a new ContattiGP.
		/// </summary>
		public static ContattiGP GetContactGP(string SerieProf, int TipoContatto)
		{
			ContattiGP cgp = new ContattiGP();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "CONTATTICS.XML", "GET_CONTACT_GP");
					myCommand.Connection = myConnection;
					DbParameter Par = DataAccessHelper.CreateParameter(myCommand, "@SerieProf", SerieProf);
					myCommand.Parameters.Add(Par);
					DbParameter ParTipoContatto = DataAccessHelper.CreateParameter(myCommand, "@TipoContatto", TipoContatto);
					myCommand.Parameters.Add(ParTipoContatto);

					DbDataReader myReader = myCommand.ExecuteReader();
					if (myReader.HasRows)
					{
						// Each row overwrites the same object, so if several rows match, the last
						// row read is the one returned.
						while (myReader.Read())
						{
							cgp.SerieProf = myReader[0].ToString();
							// A direct unboxing cast needs the column to arrive as a boxed double.
							// A DBNull or any other numeric type throws InvalidCastException,
							// which the catch rewraps.
							cgp.SpessoreVetro = (double)myReader[1];
							cgp.Dx = (double)myReader[2];
							cgp.Dy = (double)myReader[3];
							// TipoContatto is copied from the argument rather than read from the
							// row, so the query only needs to return the four columns 0 to 3.
							cgp.TipoContatto = TipoContatto;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetContactGP - " + ex.Message);
				throw exc;
			}
			return cgp;
		}
		
		/// <summary>
		/// Builds one ContattiGP per row for the given contact type, using the same column layout
		/// as GetContactGP, and returns an empty list when nothing matches.
		/// </summary>
		public static List<ContattiGP> GetContactGPAll(int TipoContatto)
		{
			List<ContattiGP> clist = new List<ContattiGP>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "CONTATTICS.XML", "GET_CONTACT_GP_ALL");
					myCommand.Connection = myConnection;
					DbParameter ParTipoContatto = DataAccessHelper.CreateParameter(myCommand, "@TipoContatto", TipoContatto);
					myCommand.Parameters.Add(ParTipoContatto);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							ContattiGP cgp = new ContattiGP();
							cgp.SerieProf = myReader[0].ToString();
							cgp.SpessoreVetro = (double)myReader[1];
							cgp.Dx = (double)myReader[2];
							cgp.Dy = (double)myReader[3];
							cgp.TipoContatto = TipoContatto;
							clist.Add(cgp);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetContactGPAll - " + ex.Message);
				throw exc;
			}
			return clist;
		}


		/// <summary>
		/// Returns one entry per phase-control row of the given order, each carrying its own
		/// non-conformity list fetched by a separate query.
		/// </summary>
		public static List<FasiControlliCommessa> GetFasiControlliCommessa(string IdCommessa)
		{
			List<FasiControlliCommessa> clist = new List<FasiControlliCommessa>();
			try
			{
				// Runs on every call before the DLKit provider and connection string are used,
				// because those are what this setup call prepares.
				InitQueryHandlerDLKit(FPProIni.System.SQLPath);

				using (DbConnection myConnection = m_dbProviderDLKit.CreateConnection())
				{
					myConnection.ConnectionString = connectionStringDLKit;
					myConnection.Open();
					DbCommand myCommand = m_dbProviderDLKit.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DLKITCS.XML", "GET_FASI_CONTROLLI_COMMESSA");
					myCommand.Connection = myConnection;
					DbParameter ParIdCommessa = DataAccessHelper.CreateParameter(myCommand, "@IdCommessa", IdCommessa);
					myCommand.Parameters.Add(ParIdCommessa);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							FasiControlliCommessa cgp = new FasiControlliCommessa();

							// Column 0 is skipped and IdCommessa comes from the argument; the
							// mapping starts at column 1.
							cgp.IdCommessa = IdCommessa;
							cgp.Fase = myReader[1].ToString();
							cgp.Controllo = Convert.ToInt32(myReader[2]);
							cgp.Nome = myReader[3].ToString();
							cgp.Descrizione = myReader[4].ToString();
							cgp.Campionamento = myReader[5].ToString();
							cgp.FrequenzaCampionamento = Convert.ToDouble(myReader[6]);

							// This opens a second DLKit connection for each row while this reader
							// is still open; for example, 10 phase rows cost 11 queries in total.
							cgp.NonConformita = GetNonConformitaControllo(cgp.Controllo);
							// The dummy entry is appended only when real non-conformities exist.
							// Example: 2 found become 3, with the "00OK00" entry last and labelled
							// by the translated ID_NESSUNA text, while a control with none keeps
							// an empty list.
							if (cgp.NonConformita.Count > 0)
							{
								// devo inserire dummy per settare ok
								cgp.NonConformita.Add(new NonConformita("00OK00", FppTranslatorMsg.GetValue("ID_NESSUNA", "")));
							}

							clist.Add(cgp);
						}
					}
					
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("FasiControlliCommessa - " + ex.Message);
				throw exc;
			}
			return clist;
		}

		/// <summary>
		/// Same flow as GetFasiControlliCommessa, but column 0 fills Struttura instead of being
		/// skipped, and an eighth column, column 7, fills Etichetta.
		/// </summary>
		public static List<FasiControlliStruttura> GetFasiControlliStruttura(string IdCommessa)
		{
			List<FasiControlliStruttura> clist = new List<FasiControlliStruttura>();
			try
			{
				InitQueryHandlerDLKit(FPProIni.System.SQLPath);

				using (DbConnection myConnection = m_dbProviderDLKit.CreateConnection())
				{
					myConnection.ConnectionString = connectionStringDLKit;
					myConnection.Open();
					DbCommand myCommand = m_dbProviderDLKit.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DLKITCS.XML", "GET_FASI_CONTROLLI_STRUTTURA");
					myCommand.Connection = myConnection;
					DbParameter ParIdCommessa = DataAccessHelper.CreateParameter(myCommand, "@IdCommessa", IdCommessa);
					myCommand.Parameters.Add(ParIdCommessa);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							FasiControlliStruttura csc = new FasiControlliStruttura();

							csc.Struttura = myReader[0].ToString();
							csc.Fase = myReader[1].ToString();
							csc.Controllo = Convert.ToInt32(myReader[2]);
							csc.Nome = myReader[3].ToString();
							csc.Descrizione = myReader[4].ToString();
							csc.Campionamento = myReader[5].ToString();
							csc.FrequenzaCampionamento = Convert.ToDouble(myReader[6]);
							csc.Etichetta = myReader[7].ToString();
							// Same per-row query and the same rule of adding the dummy only to
							// non-empty lists as in the order-level reader.
							csc.NonConformita = GetNonConformitaControllo(csc.Controllo);
							if (csc.NonConformita.Count > 0)
							{
								// devo inserire dummy per settare ok
								csc.NonConformita.Add(new NonConformita("00OK00", FppTranslatorMsg.GetValue("ID_NESSUNA", "")));
							}

							clist.Add(csc);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("FasiControlliStruttura - " + ex.Message);
				throw exc;
			}
			return clist;
		}

		/// <summary>
		/// Uses if instead of while, so only the first matching row is read. Column 1 is skipped
		/// and Nome is set from the argument, and a missing order yields an empty CommessaFasi, not
		/// null.
		/// </summary>
		public static CommessaFasi GetCommessaFasi(string NomeCommessa)
		{
			CommessaFasi cp = new CommessaFasi();
			try
			{
				InitQueryHandlerDLKit(FPProIni.System.SQLPath);

				using (DbConnection myConnection = m_dbProviderDLKit.CreateConnection())
				{
					myConnection.ConnectionString = connectionStringDLKit;
					myConnection.Open();
					DbCommand myCommand = m_dbProviderDLKit.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DLKITCS.XML", "GET_COMMESSA_FASI");
					myCommand.Connection = myConnection;
					DbParameter ParIdCommessa = DataAccessHelper.CreateParameter(myCommand, "@NomeCommessa", NomeCommessa);
					myCommand.Parameters.Add(ParIdCommessa);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						if (myReader.Read())
						{
							cp.IdCommessa = myReader[0].ToString();
							cp.Nome = NomeCommessa;
							cp.Descrizione = myReader[2].ToString();
							cp.Cliente = myReader[3].ToString();
						}
					}

					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("CommessaFasi - " + ex.Message);
				throw exc;
			}
			return cp;
		}

		/// <summary>
		/// Called once per row by both phase readers, and it also stands alone. Each call repeats
		/// InitQueryHandlerDLKit and opens its own connection, and it returns an empty list when
		/// the control has no non-conformities.
		/// </summary>
		public static List<NonConformita> GetNonConformitaControllo(int IdControllo)
		{
			List<NonConformita> clist = new List<NonConformita>();
			try
			{
				InitQueryHandlerDLKit(FPProIni.System.SQLPath);

				using (DbConnection myConnection = m_dbProviderDLKit.CreateConnection())
				{
					myConnection.ConnectionString = connectionStringDLKit;
					myConnection.Open();
					DbCommand myCommand = m_dbProviderDLKit.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DLKITCS.XML", "GET_NC_CONTROLLO");
					myCommand.Connection = myConnection;
					DbParameter ParIdControllo = DataAccessHelper.CreateParameter(myCommand, "@IdControllo", IdControllo);
					myCommand.Parameters.Add(ParIdControllo);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							NonConformita nc = new NonConformita();

							// Columns 0 to 3 map to control id, non-conformity id, name and
							// description, and DBNull in either id column throws through
							// Convert.ToInt32.
							nc.IdControllo = Convert.ToInt32(myReader[0]);
							nc.IdNC = Convert.ToInt32(myReader[1]);
							nc.Nome = myReader[2].ToString();
							nc.Descrizione = myReader[3].ToString();

							clist.Add(nc);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("NonConformita - " + ex.Message);
				throw exc;
			}
			return clist;
		}

		/// <summary>
		/// Takes no parameter and returns column 0 of the last row read, passed through
		/// GetEncodedString, or String.Empty when the query yields no rows.
		/// </summary>
		public static string GetModelloDichiarazione()
		{
			string strmodello = String.Empty;
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_MODEL_DICH_CE");
					myCommand.Connection = myConnection;
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							// Every row overwrites strmodello, so the query's row order decides
							// which value wins when more than one row comes back.
							strmodello = GetEncodedString(myReader[0].ToString());
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetModelloDichiarazione - " + ex.Message);
				throw exc;
			}
			return strmodello;
		}

		/// <summary>
		/// Returns one TestsInfoObj per row for the structure id. The first three text columns pass
		/// through GetEncodedString, and column 3 is converted as a number.
		/// </summary>
		public static List<TestsInfoObj> GetTestsInfo(string StructId)
		{
			List<TestsInfoObj> list = new List<TestsInfoObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_TESTS_INFO");
					myCommand.Connection = myConnection;
					DbParameter ParStructId = DataAccessHelper.CreateParameter(myCommand, "@StructId", StructId);
					myCommand.Parameters.Add(ParStructId);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							TestsInfoObj obj = new TestsInfoObj();
							obj.IdDescr = GetEncodedString(myReader[0].ToString());
							obj.Valore = GetEncodedString(myReader[1].ToString());
							obj.IdProvaItt = GetEncodedString(myReader[2].ToString());
							// Convert.ToInt16 throws OverflowException for values outside -32768
							// to 32767 and InvalidCastException for DBNull, and either one aborts
							// the whole list.
							obj.VieneDaCe = Convert.ToInt16(myReader[3]);
							list.Add(obj);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetTestsInfo - " + ex.Message);
				throw exc;
			}
			return list;
		}

		/// <summary>
		/// Returns an ObservableCollection rather than a List, and it is filled before being handed
		/// back, so no change notifications fire during loading.
		/// </summary>
		public static ObservableCollection<StatoCommesseStruttureValCeObj> GetStructTests(string StructId)
		{
			ObservableCollection<StatoCommesseStruttureValCeObj> list = new ObservableCollection<StatoCommesseStruttureValCeObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_STRUCT_TESTS");
					myCommand.Connection = myConnection;
					DbParameter ParStructId = DataAccessHelper.CreateParameter(myCommand, "@StructId", StructId);
					myCommand.Parameters.Add(ParStructId);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							// The shared row mapper fills the object first; column 5 is then
							// written into IdProvaDescr after it, so any value the mapper set
							// there is replaced.
							StatoCommesseStruttureValCeObj obj = getStatoCommesseStruttureValCeObjFromDBReader(myReader);
							obj.IdProvaDescr = GetEncodedString(myReader[5].ToString());

							list.Add(obj);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetStructTests - " + ex.Message);
				throw exc;
			}
			return list;
		}

		/// <summary>
		/// Maps through getProvaIttObjFromDBReader, the same mapper as GetIttValueCeByDescr. The
		/// last matching row wins, and a code with no match returns a new ProvaIttObj instead of
		/// null.
		/// </summary>
		public static ProvaIttObj GetTestsFromCode(string TestCode)
		{
			ProvaIttObj ret = new ProvaIttObj();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_TESTS_FROM_CODE");
					myCommand.Connection = myConnection;
					DbParameter ParTestCode = DataAccessHelper.CreateParameter(myCommand, "@TestCode", TestCode);
					myCommand.Parameters.Add(ParTestCode);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							ret = getProvaIttObjFromDBReader(myReader);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetTestsFromCode - " + ex.Message);
				throw exc;
			}
			return ret;
		}


		/// <summary>
		/// Fills one CertifInfoObj from the last row read for the structure id, or returns it
		/// untouched when no row matches.
		/// </summary>
		public static CertifInfoObj GetCertifInfo(string StructId)
		{
			CertifInfoObj ret = new CertifInfoObj();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_CERTIF_INFO");
					myCommand.Connection = myConnection;
					DbParameter ParStructId = DataAccessHelper.CreateParameter(myCommand, "@StructId", StructId);
					myCommand.Parameters.Add(ParStructId);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							ret.TipoApertura = GetEncodedString(myReader[0].ToString());
							ret.Marca = GetEncodedString(myReader[1].ToString());
							ret.Serie = GetEncodedString(myReader[2].ToString());
							ret.DescrUso = GetEncodedString(myReader[3].ToString());
							ret.DirettivaRiferimento = GetEncodedString(myReader[4].ToString());
							// The id column is copied as plain text, while columns 0 to 4 go
							// through GetEncodedString.
							ret.StatoCommesseStruttureId = myReader[5].ToString();
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetCertifInfo - " + ex.Message);
				throw exc;
			}
			return ret;
		}

		/// <summary>
		/// Both the job name and the structure label are bound, and one JobCertifInfoObj is
		/// produced per row. Columns 0 and 1 are ids kept raw, and columns 2 to 4 are encoded.
		/// </summary>
		public static List<JobCertifInfoObj> GetJobCertifInfo(string JobName, string StructLabel)
		{
			List<JobCertifInfoObj> lobj = new List<JobCertifInfoObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_JOB_CERTIF_INFO");
					myCommand.Connection = myConnection;
					DbParameter ParJobName = DataAccessHelper.CreateParameter(myCommand, "@JobName", JobName);
					myCommand.Parameters.Add(ParJobName);
					DbParameter ParStructLabel = DataAccessHelper.CreateParameter(myCommand, "@StructLabel", StructLabel);
					myCommand.Parameters.Add(ParStructLabel);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							JobCertifInfoObj obj = new JobCertifInfoObj();
							obj.PkId = myReader[0].ToString();
							obj.StatoCommesseStruttureId = myReader[1].ToString();
							obj.NumCertificato = GetEncodedString(myReader[2].ToString());
							obj.Laboratorio = GetEncodedString(myReader[3].ToString());
							obj.TipoAperturaCertificato = GetEncodedString(myReader[4].ToString());
							lobj.Add(obj);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetJobCertifInfo - " + ex.Message);
				throw exc;
			}
			return lobj;
		}

		/// <summary>
		/// Unlike the other list readers, this one never returns an empty list.
		/// </summary>
		public static List<GetJobCeObj> GetJobCe(string Id)
		{
			List<GetJobCeObj> lobj = new List<GetJobCeObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_JOB_CE");
					myCommand.Connection = myConnection;
					DbParameter ParId = DataAccessHelper.CreateParameter(myCommand, "@Id", Id);
					myCommand.Parameters.Add(ParId);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							GetJobCeObj obj = new GetJobCeObj();
							obj.NumCertificato = GetEncodedString(myReader[0].ToString());
							obj.Laboratorio = GetEncodedString(myReader[1].ToString());
							lobj.Add(obj);
						}
					}
					else
					{
						// When no row matches, a single placeholder with empty strings is added,
						// so callers can read element 0 safely. A count of 1 therefore does not
						// prove a match; an empty NumCertificato marks the placeholder.
						GetJobCeObj obj = new GetJobCeObj();
						obj.NumCertificato = "";
						obj.Laboratorio = "";
						lobj.Add(obj);
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetJobCe - " + ex.Message);
				throw exc;
			}
			return lobj;
		}

		/// <summary>
		/// Maps five encoded text columns per row and returns an empty list when the id has no
		/// rows.
		/// </summary>
		public static List<IttCertJobCeObj> GetIttCertJobCe(string Id)
		{
			List<IttCertJobCeObj> lobj = new List<IttCertJobCeObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_ITT_CERT_JOB_CE");
					myCommand.Connection = myConnection;
					DbParameter ParId = DataAccessHelper.CreateParameter(myCommand, "@Id", Id);
					myCommand.Parameters.Add(ParId);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							IttCertJobCeObj obj = new IttCertJobCeObj();
							obj.IdDescr = GetEncodedString(myReader[0].ToString());
							obj.Porta = GetEncodedString(myReader[1].ToString());
							obj.Finestra = GetEncodedString(myReader[2].ToString());
							obj.Codice = GetEncodedString(myReader[3].ToString());
							obj.Valore = GetEncodedString(myReader[4].ToString());
							
							lobj.Add(obj);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetIttCertJobCe - " + ex.Message);
				throw exc;
			}
			return lobj;
		}

		/// <summary>
		/// Maps 25 positional columns, 0 to 24, into one CertificatiCeObj. The last row wins, and
		/// the object keeps its defaults when the certificate number is not found.
		/// </summary>
		public static CertificatiCeObj GetCertifValueCe(string numcertificato)
		{
			CertificatiCeObj obj = new CertificatiCeObj();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_CERTIF_VALUE_CE");
					myCommand.Connection = myConnection;
					DbParameter Parnumcertificato = DataAccessHelper.CreateParameter(myCommand, "@numcertificato", numcertificato);
					myCommand.Parameters.Add(Parnumcertificato);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							// PkId, NumeroAnte, DimL, DimH, AoC1, AnnoNorma, DoorWin and Obsoleto
							// are copied raw; the remaining columns pass through GetEncodedString,
							// so reordering the SELECT shifts every mapping after the change.
							obj.PkId = myReader[0].ToString();
							obj.TipoApertura = GetEncodedString(myReader[1].ToString());
							obj.Marca = GetEncodedString(myReader[2].ToString());
							obj.Serie = GetEncodedString(myReader[3].ToString());
							obj.DescrUso = GetEncodedString(myReader[4].ToString());
							obj.DirettivaRiferimento = GetEncodedString(myReader[5].ToString());
							obj.ModelloEtichetta = GetEncodedString(myReader[6].ToString());
							obj.ModelloEtichettaMini = GetEncodedString(myReader[7].ToString());
							obj.Prm = GetEncodedString(myReader[8].ToString());
							obj.NumeroAnte = myReader[9].ToString();
							obj.Pdf = GetEncodedString(myReader[10].ToString());
							obj.Notes = GetEncodedString(myReader[11].ToString());
							obj.Laboratorio = GetEncodedString(myReader[12].ToString());
							obj.NumCertificato = GetEncodedString(myReader[13].ToString());
							obj.DimL = myReader[14].ToString();
							obj.DimH = myReader[15].ToString();
							obj.CertifPdf = GetEncodedString(myReader[16].ToString());
							obj.NumIdentif = GetEncodedString(myReader[17].ToString());
							obj.AoC1 = myReader[18].ToString();
							obj.AnnoNorma = myReader[19].ToString();
							obj.DoorWin = myReader[20].ToString();
							obj.Materiale = GetEncodedString(myReader[21].ToString());
							obj.Obsoleto = myReader[22].ToString();
							obj.NomeCertificatore = GetEncodedString(myReader[23].ToString());
							obj.NumeroCertificatoCe = GetEncodedString(myReader[24].ToString());
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetCertifValueCe - " + ex.Message);
				throw exc;
			}
			return obj;
		}

		/// <summary>
		/// Returns one performance entry per row for the id, using 9 positional columns. PkId,
		/// CertificatiCeId, ValoreEstend and UwCalcolato are kept raw, and the rest are encoded.
		/// </summary>
		public static List<CertificatiCePrestazioniObj> GetCertifIttValueCe(string id)
		{
			List<CertificatiCePrestazioniObj> lobj = new List<CertificatiCePrestazioniObj>();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_CERTIF_ITTVALUE_CE");
					myCommand.Connection = myConnection;
					DbParameter Parid = DataAccessHelper.CreateParameter(myCommand, "@id", id);
					myCommand.Parameters.Add(Parid);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							CertificatiCePrestazioniObj obj = new CertificatiCePrestazioniObj();
							obj.PkId = myReader[0].ToString();
							obj.CertificatiCeId = myReader[1].ToString();
							obj.Descrizione = GetEncodedString(myReader[2].ToString());
							obj.Valore = GetEncodedString(myReader[3].ToString());
							obj.TipoEstend = GetEncodedString(myReader[4].ToString());
							obj.ValoreEstend = myReader[5].ToString();
							obj.GuidCode = GetEncodedString(myReader[6].ToString());
							obj.UwCalcolato = myReader[7].ToString();
							obj.DirettivaRiferimento = GetEncodedString(myReader[8].ToString());
							lobj.Add(obj);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetCertifIttValueCe - " + ex.Message);
				throw exc;
			}
			return lobj;
		}

		/// <summary>
		/// Uses the same mapper and the same last-row-wins rule as GetTestsFromCode, but keyed by
		/// description, and returns a new ProvaIttObj when nothing matches.
		/// </summary>
		public static ProvaIttObj GetIttValueCeByDescr(string Descrizione)
		{
			ProvaIttObj obj = new ProvaIttObj();
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "GET_ITTVALUE_CE_BYDESCR");
					myCommand.Connection = myConnection;
					DbParameter Par = DataAccessHelper.CreateParameter(myCommand, "@Descrizione", Descrizione);
					myCommand.Parameters.Add(Par);
					DbDataReader myReader = myCommand.ExecuteReader();

					if (myReader.HasRows)
					{
						while (myReader.Read())
						{
							obj = getProvaIttObjFromDBReader(myReader);
						}
					}
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("GetIttValueCeByDescr - " + ex.Message);
				throw exc;
			}
			return obj;
		}

		/// <summary>
		/// Deletes by the two ids and returns nothing, so a caller cannot tell whether any row was
		/// removed; only a thrown exception signals failure.
		/// </summary>
		public static void DelIttValueJobCe(string id, string idtt)
		{
			try
			{

				using (DbConnection myConnection = m_dbProvider.CreateConnection())
				{
					myConnection.ConnectionString = m_connectionString;
					myConnection.Open();
					DbCommand myCommand = m_dbProvider.CreateCommand();
					myCommand.CommandText = GetSQLFromXml(m_queriesXmlPath + "DOCCECS.XML", "DEL_IIT_VALUE_JOB_CE");
					myCommand.Connection = myConnection;
					DbParameter ParId = DataAccessHelper.CreateParameter(myCommand, "@id", id);
					myCommand.Parameters.Add(ParId);
					DbParameter Paridtt = DataAccessHelper.CreateParameter(myCommand, "@idtt", idtt);
					myCommand.Parameters.Add(Paridtt);
					// The affected-row count from ExecuteNonQuery is discarded here.
					myCommand.ExecuteNonQuery();
					myConnection.Close();
				}
			}
			catch (Exception ex)
			{
				Exception exc = new Exception("DelIttValueJobCe - " + ex.Message);
				throw exc;
			}
			
		}
	}
}
