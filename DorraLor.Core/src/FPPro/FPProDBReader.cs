using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;

namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Static reader over one shared connection for the whole process. OpenConnection must run
    /// before any Select method, because CreateCommand uses the connection field with no null
    /// check. Nothing here locks, so callers on different threads share the same connection and
    /// version flag.
    /// </summary>
    public static class FPProDBReader
    {
        /// <summary>
        /// Fixed once in the static constructor. Changing the database type at run time has no
        /// effect until the process restarts.
        /// </summary>
        private static string _connectionString;
        private static DbConnection _connection;
        /// <summary>
        /// Only 1 selects the ODBC/MySQL path. Any other value falls back to the OLE DB/Access
        /// path.
        /// </summary>
        private static int _connectionType;
        /// <summary>
        /// 1 means the table and column names use underscores (for example Serie_Profili). 0 means
        /// names with spaces in square brackets. Only OpenConnection sets it to 1, and only when
        /// the back-end version is 7 or higher.
        /// </summary>
        private static UInt32 _sqlVersion;

        /// <summary>
        /// Runs on the first touch of the class. An exception from the ini readers surfaces as a
        /// TypeInitializationException, and after that the class stays unusable for the rest of the
        /// process.
        /// </summary>
        static FPProDBReader()
        {
            // Genera la directory di avvio di FPPro
            var dummy = FPProIni.System.StartPath;

            // Recupera il BD usato tra i tre possibili
            _connectionType = FPProIni.System.DbType;

            // Costruisce la stringa di connessione in base al BD selezionato
            // ReSharper disable SwitchStatementMissingSomeCases
            switch (_connectionType)
            // ReSharper restore SwitchStatementMissingSomeCases
            {
                // Chooses the MySQL connection string from the connection ini. This value must
                // match the MySQL branch in OpenConnection, so that the ODBC string goes to an
                // OdbcConnection.
                case (int)EnumDbType.MYSQL:
                    _connectionString = FPPDbConnIni.FPProMySql.ConnectionString;
                    break;
                default: // Default restante a piuÂ¿ frequente
                    // The Access connection string holds the literal [MDB_PATH] token. It is
                    // replaced with the configured database file path. If the token is missing,
                    // the string is used unchanged.
                    _connectionString = FPPDbConnIni.FPPro.ConnectionString.Replace("[MDB_PATH]", FPProIni.System.MdbPath);
                    break;
            }
        }

        /// <summary>
        /// Crea il comando da eseguire
        /// </summary>
        /// <param name="query">La query SQL da eseguire</param>
        /// <param name="parameters">I parametri da passare alla query</param>
        /// <returns>Un oggetto command per la esecuzione della query</returns>
        private static DbCommand CreateCommand(string query, params object[] parameters)
        {
            // Builds a command on the current connection and adds positional parameters named @p0,
            // @p1 and so on. Both OLE DB and ODBC bind the ? markers by position, not by name. The
            // order of the arguments must therefore match the order of the ? markers in the SQL.
            try
            {
                // Crea il comando
                var sqlCommand = _connection.CreateCommand();
                // A null _connection throws here. The error is rewrapped as "CreateCommand - ..."
                // and only the message is kept.
                sqlCommand.CommandText = query;
                // Aggiunge i parametri
                for (var i = 0; i < parameters.Length; i++)
                {
                    var sqlParameter = sqlCommand.CreateParameter();
                    // The names are for readability only. With two arguments the names are @p0 and
                    // @p1, bound to the first and second ? in the text.
                    sqlParameter.ParameterName = "@p" + i;
                    // A null argument is passed as a null Value, not as DBNull.Value.
                    sqlParameter.Value = parameters[i];
                    sqlCommand.Parameters.Add(sqlParameter);
                }
                return sqlCommand;
            }
            catch (Exception ex)
            {
                // The wrapper keeps only the message text. The original exception type and stack
                // trace are lost, so callers can only read the error from the text prefix.
                var newEx = new Exception("CreateCommand - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Seleziona la versione del BD in uso.
        /// </summary>
        /// <returns>La versione del BD in caso di successo altrimenti zero</returns>
        private static double SelectDBVersion()
        {
            try
            {
                // Reads the back-end schema version from a single-row table. The result decides
                // which naming style the later queries use.
                var sqlCmd = CreateCommand("SELECT Versione FROM VersioneBackEnd");
                // The cast assumes a text column. A numeric column type makes the cast throw, and
                // that is reported as a SelectDBVersion failure.
                var version = (string)sqlCmd.ExecuteScalar();
                // A missing row or an empty value gives version 0. OpenConnection then keeps the
                // bracketed Access-style names.
                if (String.IsNullOrEmpty(version))
                    return 0;
                try
                {
                    // The invariant culture makes "7.1" parse as 7.1 regardless of the machine's
                    // regional settings. A comma decimal such as "7,1" does not parse that way.
                    return double.Parse(version, NumberFormatInfo.InvariantInfo);
                }
                catch
                {
                    // An unreadable version gives -1. Like 0, this is below 7, so the old naming
                    // style stays in effect.
                    return -1;
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectDBVersion - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Apre la connessione
        /// </summary>
        public static void OpenConnection()
        {
            // If anything fails, including the version query, the connection is closed and
            // disposed before the error is rethrown. A failed open leaves _connection null.
            try
            {
                // Reset first, so a reopen against an older database does not keep the flag from
                // an earlier connection.
                _sqlVersion = 0;

                // Apre il BD usato e ne ricava il driver per le query
                // ReSharper disable SwitchStatementMissingSomeCases
                switch (_connectionType)
                // ReSharper restore SwitchStatementMissingSomeCases
                {
                    // This case must stay in step with the static constructor, which put the MySQL
                    // ODBC string in _connectionString.
                    case (int)EnumDbType.MYSQL:
                        _connection = new OdbcConnection(_connectionString);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        // Any earlier connection object is replaced without being closed. Callers
                        // are expected to call CloseConnection before reopening.
                        _connection = new OleDbConnection(_connectionString);
                        break;
                }

                // The version query needs an open connection, so it must run after this call.
                _connection.Open();

                // Rileva la versione del database
                if (SelectDBVersion() >= 7)
                    _sqlVersion = 1;
            }
            catch (Exception ex)
            {
                // CloseConnection can itself throw. If it does, that exception replaces the
                // original open error.
                CloseConnection();
                var newEx = new Exception("OpenConnection - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Chiude la connessione
        /// </summary>
        public static void CloseConnection()
        {
            // Calling this more than once, or before opening, does nothing.
            if (_connection == null) return;
            // Clears the naming flag, so the next open detects the version again.
            _sqlVersion = 0;

            // The state is a flags value, so the bitwise test checks the Open bit. Dispose runs
            // even when the connection is already closed.
            try
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                if (Convert.ToBoolean(_connection.State & ConnectionState.Open))
                    _connection.Close();
                _connection.Dispose();
            }
            catch (Exception ex)
            {
                var newEx = new Exception("CloseConnection - " + ex.Message);
                throw newEx;
            }
            finally
            {
                // Always cleared, even when Close or Dispose throws. A later open therefore starts
                // from a new connection object.
                _connection = null;
            }
        }

        /// <summary>
        /// Recupera la descrizione di un profilo di una serie
        /// </summary>
        /// <param name="series">Serie del profilo in lavorazione</param>
        /// <param name="code">Codice del profilo in lavorazione</param>
        /// <returns>La descrizione del profilo in lavorazione in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobProfileDescription(string series, string code)
        {
            // Returns the first matching description. If there is no match or the value is null,
            // it returns an empty string. A DBNull value makes the string cast throw.
            try
            {
                DbCommand sqlCmd = null;
                // The two query texts differ only in the table name: Serie_Profili versus [Serie
                // Profili]. Parameter order: series, then code.
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT P.Descr FROM Serie_Profili AS SP, Profili AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT P.Descr FROM [Serie Profili] AS SP, Profili AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                }
                // The using block disposes whichever command the switch built. Both branches
                // always assign it, so it is never null here.
                using (sqlCmd)
                {
                    var description = (string)sqlCmd.ExecuteScalar();
                    return (description == null ? String.Empty : description);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobProfileDescription - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera se è stato spezzato un profilo di una serie
        /// </summary>
        /// <param name="series">Serie del profilo in lavorazione</param>
        /// <param name="code">Codice del profilo in lavorazione</param>
        /// <returns><em>True</em> se il profilo in lavorazione è spezzato altrimenti <em>False</em></returns>
        public static bool SelectIsJobProfileSplitted(string series, string code)
        {
            // A missing row gives false, because Convert.ToBoolean(null) is false. A DBNull value
            // throws an InvalidCastException, which is wrapped in the message.
            try
            {
                DbCommand sqlCmd = null;
                // Same series-and-code join as the description lookup. Only the selected column,
                // Separa, differs.
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT P.Separa FROM Serie_Profili AS SP, Profili AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT P.Separa FROM [Serie Profili] AS SP, Profili AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                }
                using (sqlCmd)
                {
                    // Numeric flags convert as nonzero equals true. For example, -1 (Access Yes)
                    // and 1 both give true.
                    return Convert.ToBoolean(sqlCmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectIsJobProfileSplitted - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la descrizione di un vetro di una serie
        /// </summary>
        /// <param name="series">Serie del vetro in lavorazione</param>
        /// <param name="code">Codice del vetro in lavorazione</param>
        /// <returns>La descrizione del vetro in lavorazione in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobItemGlassDescription(string series, string code)
        {
            // Same pattern as the profile lookup, applied to the glass tables. Parameters: series,
            // then code.
            try
            {
                DbCommand sqlCmd = null;
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT V.Descr FROM Serie_Vetri AS SV, Vetri AS V WHERE SV.pkId = V.SerieId AND SV.Serie = ? AND V.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT V.Descr FROM [Serie Vetri] AS SV, Vetri AS V WHERE SV.pkId = V.SerieId AND SV.Serie = ? AND V.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                }
                using (sqlCmd)
                {
                    var description = (string)sqlCmd.ExecuteScalar();
                    return (description == null ? String.Empty : description);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobItemGlassDescription - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la descrizione di un pannello di una serie
        /// </summary>
        /// <param name="series">Serie del pannello in lavorazione</param>
        /// <param name="code">Codice del pannello in lavorazione</param>
        /// <returns>La descrizione del pannello in lavorazione in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobItemPanelDescription(string series, string code)
        {
            // Same pattern, applied to the panel tables. Parameters: series, then code.
            try
            {
                DbCommand sqlCmd = null;
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT P.Descr FROM Serie_Pannelli AS SP, Pannelli AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT P.Descr FROM [Serie Pannelli] AS SP, Pannelli AS P WHERE SP.pkId = P.SerieId AND SP.Serie = ? AND P.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, series, code);
                        break;
                }
                using (sqlCmd)
                {
                    var description = (string)sqlCmd.ExecuteScalar();
                    return (description == null ? String.Empty : description);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobItemPanelDescription - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la descrizione di un accessorio di una serie di una marca
        /// </summary>
        /// <param name="brand">Marca dell'accessorio in lavorazione</param>
        /// <param name="series">Serie dell'accessorio in lavorazione</param>
        /// <param name="code">Codice dell'accessorio in lavorazione</param>
        /// <returns>La descrizione dell'accessorio in lavorazione in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobFittingDescription(string brand, string series, string code)
        {
            // Three-level join: brand, then series, then fitting. The ? markers expect brand,
            // series and code in that order.
            try
            {
                DbCommand sqlCmd = null;
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT A.Descr FROM Marca_Accessori AS MA, Serie_Accessori AS SA, Accessori AS A WHERE MA.Marca = ? AND MA.pkId = SA.MarcaID AND SA.Serie = ? AND SA.pkId = A.SerieID AND A.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, brand, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT A.Descr FROM [Marca Accessori] AS MA, [Serie Accessori] AS SA, Accessori AS A WHERE MA.Marca = ? AND MA.pkId = SA.MarcaID AND SA.Serie = ? AND SA.pkId = A.SerieID AND A.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, brand, series, code);
                        break;
                }
                using (sqlCmd)
                {
                    var description = (string)sqlCmd.ExecuteScalar();
                    return (description == null ? String.Empty : description);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobFittingDescription - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera il tipo unitario della categoria in lavorazione.
        /// ATTENZIONE: il valore restituito non Ã¿ piÂ¿ utile da quando i valori supportati dal programma 
        /// sono aumentati in quanto il campo del tabella ora Ã¿ codificato su un byte e non su due bit come in
        /// precedenza.
        /// </summary>
        /// <param name="category">Categoria dell'accessorio in lavorazione</param>
        /// <returns>L'indice del tipo unitario della categoria in caso di successo altrimenti ZERO (tipo pezzi)</returns>
        public static int SelectJobFittingCategoryType(string category)
        {
            // Returns the raw unit-of-measure value for a category. The XML summary warns that
            // this value no longer fits the older two-bit meaning.
            try
            {
                DbCommand sqlCmd = null;
                // The names differ by back end: Un_mis and Descr_cat versus the bracketed [Un mis]
                // and [Descr cat].
                switch (_sqlVersion)
                {
                    case 1:
                        var sqlText = "SELECT Un_mis FROM CATEGORIE WHERE Descr_cat = ?";
                        sqlCmd = CreateCommand(sqlText, category);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT [Un mis] FROM CATEGORIE WHERE [Descr cat] = ?";
                        sqlCmd = CreateCommand(sqlText, category);
                        break;
                }
                // This command is not disposed, unlike the other lookups. A missing row gives 0,
                // because Convert.ToInt32(null) is 0, and 0 is the pieces type in the summary.
                return Convert.ToInt32(sqlCmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobFittingCategoryType - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera il tipo unitario delle categorie Fpro
        /// </summary>
        /// <returns>Dictionary per la codifica delle unità di misura dei coprifori</returns>
        public static Dictionary<string, Int32> SelectJobFittingCategory()
        {
            // Builds a map from category description to unit type. The first row wins for a
            // duplicate description. Empty descriptions are skipped.
            try
            {
                DbCommand sqlCmd = null;
                // The aliases Description and Type give both back ends the same column names for
                // the reader below.
                switch (_sqlVersion)
                {
                    case 1:
                        sqlCmd =
                            CreateCommand(
                                "SELECT Descr_cat AS Description, Un_mis AS Type FROM CATEGORIE");
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlCmd =
                            CreateCommand(
                                "SELECT [Descr cat] AS Description, [Un mis] AS Type FROM CATEGORIE");
                        break;
                }
                using (sqlCmd)
                {
                    var categories = new Dictionary<string, Int32>();
                    using (var sqlReader = sqlCmd.ExecuteReader())
                    {
                        try
                        {
                            while (sqlReader.Read())
                            {
                                // A DBNull description makes this cast throw and aborts the whole
                                // load.
                                var description = (string)sqlReader["Description"];
                                // Unboxing requires the column to arrive as a 16-bit integer. A
                                // provider that returns a different integer type makes this throw.
                                var type = (Int16)sqlReader["Type"];
                                // ContainsKey stops Add from throwing on duplicates. For example,
                                // two rows named "Viti" keep only the first row's type.
                                if (!String.IsNullOrEmpty(description) && !categories.ContainsKey(description))
                                    categories.Add(description, type);
                            }
                        }
                        finally
                        {
                            // Closing explicitly in finally is redundant with the using block, but
                            // it is harmless. The reader must close before the command is
                            // disposed.
                            sqlReader.Close();
                        }
                    }
                    return categories;
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobFittingCategory - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la linea stampa di un accessorio di una serie di una marca
        /// </summary>
        /// <param name="brand">Marca dell'accessorio in lavorazione</param>
        /// <param name="series">Serie dell'accessorio in lavorazione</param>
        /// <param name="code">Codice dell'accessorio in lavorazione</param>
        /// <returns>La linea stampa dell'accessorio in lavorazione in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobFittingLine(string brand, string series, string code)
        {
            // Looks up the name of the print group that a fitting is attached to through the
            // fp_altreclassi link table. If there are several links, ExecuteScalar returns only
            // the first row's name.
            try
            {
                DbCommand sqlCmd = null;
                switch (_sqlVersion)
                {
                    case 1:
                        // The ? markers expect brand, series and code, in the order MA.Marca,
                        // SA.Serie, A.Codice.
                        var sqlText = "SELECT GS.Nome FROM GruppiStampa AS GS, fp_altreclassi AS AC, Accessori AS A, Serie_Accessori AS SA, Marca_Accessori AS MA WHERE GS.pkId = AC.ClasseID AND AC.ElementoID = A.pkId AND SA.pkId = A.SerieID AND MA.pkId = SA.MarcaID AND MA.Marca = ? AND SA.Serie = ? AND A.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, brand, series, code);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlText = "SELECT GS.Nome FROM GruppiStampa AS GS, fp_altreclassi AS AC, Accessori AS A, [Serie Accessori] AS SA, [Marca Accessori] AS MA WHERE GS.pkId = AC.ClasseID AND AC.ElementoID = A.pkId AND SA.pkId = A.SerieID AND MA.pkId = SA.MarcaID AND MA.Marca = ? AND SA.Serie = ? AND A.Codice = ?";
                        sqlCmd = CreateCommand(sqlText, brand, series, code);
                        break;
                }
                using (sqlCmd)
                {
                    var description = (string)sqlCmd.ExecuteScalar();
                    return (description == null ? String.Empty : description);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobFittingLine - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Estra info azienda
        /// </summary>
        /// <returns>Info sull'azienda</returns>
        public static string SelectFirmInfo()
        {
            // This query is not switched on _sqlVersion, so the same table name is used for both
            // back ends.
            try
            {
                var sqlCmd = CreateCommand(
                        "SELECT RagSoc,Indirizzo,CAP,Citta,Prov,Tel FROM FirmInfo");
                var description = "";

                using (sqlCmd)
                {
                    using (var sqlReader = sqlCmd.ExecuteReader())
                    {
                        try
                        {
                            // If FirmInfo has several rows, only the last one survives, because
                            // each row overwrites the result. If the table is empty, the result is
                            // an empty string.
                            while (sqlReader.Read())
                            {
                                var ragSoc = sqlReader["RagSoc"].ToString();
                                var indirizzo = sqlReader["Indirizzo"].ToString();
                                var cap = sqlReader["CAP"].ToString();
                                var citta = sqlReader["Citta"].ToString();
                                var prov = sqlReader["Prov"].ToString();
                                var tel = sqlReader["Tel"].ToString();

                                // Layout: the company name, a pipe, then the address, city,
                                // province and phone separated by spaces. The CAP column is read
                                // but not used. DBNull fields become empty strings through
                                // ToString.
                                description = ragSoc + "|" + indirizzo + " " + citta + " " + prov + " " + tel;
                            }
                        }
                        finally
                        {
                            sqlReader.Close();
                        }
                    }
                    return description;
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectFirmInfo - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera il cliente/cantiere della commessa in lavorazione
        /// </summary>
        /// <param name="jobName">Nome della commessa</param>
        /// <returns>Il nome del cliente/cantiere della commessa in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobCustomer(string jobName)
        {
            // Result format: "customer/site". If no customer is found, the whole result is an
            // empty string, even when a site exists. If a customer is found without a site, the
            // result is "customer/".
            try
            {
                DbCommand sqlCmd;
                // The Ordine flag decides which name column the following joins filter on:
                // NomeCommOrdine when it is 1, otherwise NomeCommessa.
                short ordine = 0;
                sqlCmd =
                    CreateCommand(
                        "SELECT SC.Ordine FROM StatoCommesse AS SC WHERE SC.NomeCommessa = ?;",
                        jobName);
                using (sqlCmd)
                {
                    // The query runs twice, once for the null test and once for the value. A
                    // DBNull result passes the null test, and then the short unboxing throws.
                    if (sqlCmd.ExecuteScalar() == null)
                        ordine = 0;
                    else
                        ordine = (short)sqlCmd.ExecuteScalar();
                }

                // Both commands take jobName as their single parameter. sqlCmd2 is not in a using
                // block, so only sqlCmd1 is disposed.
                DbCommand sqlCmd1, sqlCmd2 = null;
                if (ordine == 1)
                {
                    sqlCmd1 =
                        CreateCommand(
                            "SELECT C.RagSoc FROM StatoCommesse AS SC INNER JOIN Clienti AS C ON SC.IDCliente = C.pkId WHERE SC.NomeCommOrdine = ?;",
                            jobName);

                    sqlCmd2 =
                        CreateCommand(
                            "SELECT C.RagSoc FROM StatoCommesse AS SC INNER JOIN Fp_codtabindirizzi AS C ON SC.IDCantiere = C.pkId WHERE SC.NomeCommOrdine = ?;",
                            jobName);
                }
                else
                {
                    sqlCmd1 =
                        CreateCommand(
                            "SELECT C.RagSoc FROM StatoCommesse AS SC INNER JOIN Clienti AS C ON SC.IDCliente = C.pkId WHERE SC.NomeCommessa = ?;",
                            jobName);

                    sqlCmd2 =
                        CreateCommand(
                            "SELECT C.RagSoc FROM StatoCommesse AS SC INNER JOIN Fp_codtabindirizzi AS C ON SC.IDCantiere = C.pkId WHERE SC.NomeCommessa = ?;",
                            jobName);
                }
                // The customer and site queries run one after the other on the same connection.
                using (sqlCmd1)
                {
                    var customer1 = (string)sqlCmd1.ExecuteScalar();
                    var customer2 = (string)sqlCmd2.ExecuteScalar();
                    if (customer2 == null)
                        customer2 = String.Empty;
                    return (customer1 == null
                            ? String.Empty
                            : customer1 + "/" + customer2);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobCustomer - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera il cantiere della commessa in lavorazione
        /// </summary>
        /// <param name="jobName">Nome della commessa/ordine</param>
        /// <returns>Il nome del cantiere della commessa/ordine in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobSite(string jobName)
        {
            // The two back ends use different joins. MySQL reads IDCantiere directly from
            // StatoCommesse. Access goes through CommesseInOrdine. Both filter on the order name.
            try
            {
                DbCommand sqlCmd = null;
                switch (_sqlVersion)
                {
                    case 1:
                        sqlCmd = CreateCommand("SELECT C.RagSoc FROM StatoCommesse AS SC INNER JOIN Fp_codtabindirizzi AS C ON SC.IDCantiere = C.pkId WHERE SC.NomeCommOrdine = ?;", jobName);
                        break;
                    default: // Default restante a piuÂ¿ frequente
                        sqlCmd = CreateCommand("SELECT C.RagSoc FROM (StatoCommesse AS SC INNER JOIN CommesseInOrdine AS CIO ON SC.PkId = CIO.IDStatoCommesse) INNER JOIN Fp_codtabindirizzi AS C ON CIO.IDCantiere = C.pkId WHERE SC.NomeCommOrdine = ?;", jobName);
                        break;
                }
                using (sqlCmd)
                {
                    // Returns an empty string when there is no site. A DBNull value makes the cast
                    // throw.
                    var customer = (string)sqlCmd.ExecuteScalar();
                    return (customer == null ? String.Empty : customer);
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobSite - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la data dell'ordine della commessa in lavorazione
        /// </summary>
        /// <param name="jobName">Nome della commessa</param>
        /// <param name="date">Data dell'ordine in caso di successo altrimenti DateTime.MinValue</param>
        /// <returns><em>True</em> se la funzione Ã¿ riuscita a recuperare il codice altrimenti <em>False</em></returns>
        public static bool SelectJobOrderDate(string jobName, out DateTime date)
        {
            // The out value is set before any query, so it is defined on every return path. On an
            // exception the method throws instead of returning.
            try
            {
                // Inzializza il risultato ad invalido
                date = DateTime.MinValue;

                using (var sqlCmd = CreateCommand("SELECT CIO.DataOrdine FROM StatoCommesse AS SC INNER JOIN CommesseInOrdine AS CIO ON SC.PkId = CIO.IDStatoCommesse WHERE SC.NomeCommOrdine = ?", jobName))
                {
                    var result = sqlCmd.ExecuteScalar();
                    // ReSharper disable once PossibleNullReferenceException
                    if (result == null || result.GetType() != typeof(DateTime)) return false;
                    date = (DateTime)result;
                    return true;
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobOrderDate - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la data di consegna della commessa in lavorazione
        /// </summary>
        /// <param name="jobName">Nome della commessa</param>
        /// <param name="date">Data di consegna in caso di successo altrimenti DateTime.MinValue</param>
        /// <returns><em>True</em> se la funzione Ã¿ riuscita a recuperare il codice altrimenti <em>False</em></returns>
        public static bool SelectJobDeliveryDate(string jobName, ref DateTime date)
        {
            // Tries the order delivery date first. If there is none, it falls back to the quote
            // table, matched on the job name rather than the order name.
            try
            {
                // The value passed in by the caller is always overwritten.
                date = DateTime.MinValue;
                using (var sqlCmd = CreateCommand("SELECT CIO.DataConsegna FROM StatoCommesse AS SC INNER JOIN CommesseInOrdine AS CIO ON SC.PkId = CIO.IDStatoCommesse WHERE SC.NomeCommOrdine = ?", jobName))
                {
                    var result = sqlCmd.ExecuteScalar();
                    // ReSharper disable once PossibleNullReferenceException
                    if (result != null && result.GetType() == typeof(DateTime))
                        if (((DateTime)result).Year != 1899)
                        {
                            date = (DateTime)result;
                            return true;
                        }
                    using (
                        var sqlCmd1 =
                            CreateCommand(
                                "SELECT CIO.DataConsegna FROM StatoCommesse AS SC INNER JOIN CommesseInPreventivo AS CIO ON SC.pkid = CIO.IDStatoCommesse WHERE SC.nomecommessa = ?", jobName))
                    {
                        var result1 = sqlCmd1.ExecuteScalar();
                        // ReSharper disable once PossibleNullReferenceException
                        if (result1 == null || result1.GetType() != typeof(DateTime)) return false;
                        date = (DateTime)result1;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobDeliveryDate - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera il tipo di una commessa/ordine
        /// </summary>
        /// <param name="jobName">Nome della commessa/ordine</param>
        /// <param name="itemLabel">Codice dell'elemento</param>
        /// <returns>Il tipo di una commessa/ordine in caso di successo altrimenti 0</returns>
        public static int SelectJobItemType(string jobName, string itemLabel)
        {
            // Only the MySQL-style schema (version flag 1) has the item-structure table. Every
            // other version returns 0 without querying.
            switch (_sqlVersion)
            {
                case 1:
                    try
                    {
                        using (
                            var sqlCmd =
                                CreateCommand(
                                    "SELECT TipoStruttura FROM StatoCommesse AS SC INNER JOIN stato_commesse_strutture AS SCS ON SC.PkId = SCS.stato_commesse_id WHERE SC.NomeCommOrdine = ? AND SCS.label = ?", jobName, itemLabel))
                        {
                            // A missing row converts to 0, which matches the documented failure
                            // value.
                            return Convert.ToInt32(sqlCmd.ExecuteScalar());
                        }
                    }
                    catch (Exception ex)
                    {
                        var newEx = new Exception("SelectJobItemType - " + ex.Message);
                        throw newEx;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Lists the distinct order names of jobs flagged as orders (Ordine other than 0), in the
        /// order the database returns them. Empty and null names are skipped.
        /// </summary>
        public static string[] SelectJobInOrder()
        {
            try
            {
                using (var sqlCmd = CreateCommand("SELECT NomeCommOrdine FROM StatoCommesse WHERE Ordine <> 0;"))
                using (var sqlReader = sqlCmd.ExecuteReader())
                    try
                    {
                        var jobs = new List<string>();
                        while (sqlReader.Read())
                        {
                            // Legge il nome della commessa
                            var jobName = sqlReader["NomeCommOrdine"] as string;
                            // Checking List.Contains is linear, so deduplication costs O(n²)
                            // across many jobs.
                            if (!String.IsNullOrEmpty(jobName) && !jobs.Contains(jobName))
                                jobs.Add(jobName);
                        }
                        return jobs.ToArray();
                    }
                    finally
                    {
                        sqlReader.Close();
                    }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectJobInOrder - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera la type di una serie di profili
        /// </summary>
        /// <param name="lstSeriesNames">Lista delle serii di profili i cui riferimenti alla tabella di associazione ai tipi di materiale devono essere ritornati</param>
        /// <returns>Dizionario di serie e riferimento alla tabella di associazione ai tipi di materiale in caso di successo altrimenti NULL</returns>
        public static Dictionary<string, int> SelectSerieMaterialType(ICollection<string> lstSeriesNames)
        {
            // One query per series name. Series with no row are left out, so the result can have
            // fewer keys than the input. It is never null despite the summary.
            try
            {
                var dicSerieMaterialTable = new Dictionary<string, int>();

                foreach (var item in lstSeriesNames)
                {
                    // The unbracketed underscore table name is used on both back ends here.
                    using (var sqlCmd = CreateCommand("SELECT SERIE,IDMATERIALE FROM  SERIE_PROFILI WHERE SERIE= ?", item))
                    using (var sqlReader = sqlCmd.ExecuteReader())
                        if (sqlReader.HasRows)
                        {
                            // Only the first row is used. IDMATERIALE is read by position, so the
                            // selected column order must stay SERIE, IDMATERIALE.
                            sqlReader.Read();
                            var materialTable = 0;
                            // A null or non-numeric value leaves 0.
                            int.TryParse(sqlReader[1].ToString(), out materialTable);
                            // A series name repeated in the input throws an ArgumentException on
                            // the second Add, which aborts the whole call.
                            dicSerieMaterialTable.Add(item, materialTable);
                        }
                }

                return dicSerieMaterialTable;
            }
            catch (Exception ex)
            {
                var newEx = new Exception("SelectSerieMaterialType - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Recupera l'identificativo univoco di una commessa/ordine
        /// </summary>
        /// <param name="jobName">Nome della commessa/ordine</param>
        /// <returns>L'identificativo univoco in caso di successo altrimenti una stringa vuota</returns>
        public static string GetUniqueJobID(string jobName)
        {
            try
            {
                using (var sqlCmd = CreateCommand("SELECT IdUnivoco FROM StatoCommesse WHERE NomeCommOrdine = ?", jobName))
                {
                    var id = sqlCmd.ExecuteScalar();
                    return (id == null || id == DBNull.Value ? String.Empty : id.ToString());
                }
            }
            catch (Exception ex)
            {
                var newEx = new Exception("GetUniqueJobID - " + ex.Message);
                throw newEx;
            }
        }

        /// <summary>
        /// Runs query on the open connection, or, when none is open (the item classes call outside
        /// any open/close pair), on one opened for this call only; errors come back as "name - ...".
        /// </summary>
        private static T OnConnection<T>(string name, Func<T> query)
        {
            bool own = _connection == null;
            if (own) OpenConnection();
            try
            {
                return query();
            }
            catch (Exception ex)
            {
                var newEx = new Exception(name + " - " + ex.Message);
                throw newEx;
            }
            finally
            {
                if (own) CloseConnection();
            }
        }

        /// <summary>
        /// Recupera il riferimento al tipo di materiale di tutte le serie di profili
        /// </summary>
        /// <returns>Dizionario di serie e riferimento alla tabella di associazione ai tipi di materiale</returns>
        public static Dictionary<string, string> SelectAllSeriesDescriptionMaterial()
        {
            return OnConnection("SelectAllSeriesDescriptionMaterial", () =>
            {
                var series = new Dictionary<string, string>();
                using (var sqlCmd = CreateCommand("SELECT SERIE,IDMATERIALE FROM SERIE_PROFILI"))
                using (var sqlReader = sqlCmd.ExecuteReader())
                    while (sqlReader.Read())
                    {
                        var serie = sqlReader[0] as string;
                        if (!String.IsNullOrEmpty(serie) && !series.ContainsKey(serie))
                            series.Add(serie, sqlReader[1].ToString());
                    }
                return series;
            });
        }

        /// <summary>
        /// Recupera la serie profili di un elemento di una commessa/ordine
        /// </summary>
        /// <param name="jobName">Nome della commessa/ordine</param>
        /// <param name="itemLabel">Codice dell'elemento</param>
        /// <returns>La serie dell'elemento in caso di successo altrimenti una stringa vuota</returns>
        public static string SelectJobItemSerie(string jobName, string itemLabel)
        {
            return OnConnection("SelectJobItemSerie", () =>
            {
                using (var sqlCmd = CreateCommand("SELECT SerieProfili FROM VociCommessa WHERE Nome = ? AND Label = ?", jobName, itemLabel))
                {
                    var serie = sqlCmd.ExecuteScalar() as string;
                    return (serie == null ? String.Empty : serie);
                }
            });
        }

        /// <summary>
        /// Recupera le serie profili degli elementi di una commessa/ordine
        /// </summary>
        /// <param name="jobName">Nome della commessa/ordine</param>
        /// <returns>Le serie distinte, vuote escluse</returns>
        public static List<string> SelectJobSerie(string jobName)
        {
            return OnConnection("SelectJobSerie", () =>
            {
                var series = new List<string>();
                using (var sqlCmd = CreateCommand("SELECT DISTINCT SerieProfili FROM VociCommessa WHERE Nome = ?", jobName))
                using (var sqlReader = sqlCmd.ExecuteReader())
                    while (sqlReader.Read())
                    {
                        var serie = sqlReader[0] as string;
                        if (!String.IsNullOrEmpty(serie))
                            series.Add(serie);
                    }
                return series;
            });
        }
    }
}
