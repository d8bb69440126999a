/*
 * Keeps a database file that is opened through OleDb and reached by the connection string the
 * configuration supplies, and brings its schema up to date. The constructor checks the
 * configuration and that the file exists, and every later step works on the file named by the
 * connection string's DataSource. Helper methods copy the file to a backup stamped with the time
 * and delete the oldest backups beyond a limit. Another helper compacts the file into a temporary
 * copy through the JRO JetEngine COM object, then swaps that copy in. A version check maps the
 * stored version to flags, and each upgrade method runs a fixed batch of SQL on a session,
 * reporting progress inside the slice of the bar it is given.
 */
namespace DorraLor.DLKData {
  using System;
  using System.Collections.Generic;
  using System.Data.OleDb;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Reflection;
  using System.Runtime.InteropServices;

  internal partial class MSADBDataManager : DLKitDataSource {
    /// <summary>
    /// The current schema version and the case label CheckVersion treats as fully compatible. It is
    /// compared against Version.ToString(4), so it must keep four dot-separated parts. It must stay
    /// a const to be usable as a case label.
    /// </summary>
    private const string _dataSourceVersionString = "2.7.6.0";
    /// <summary>
    /// Version of the assembly that contains this class, read once in the constructor.
    /// </summary>
    private readonly Version _dataManagerVersion;
    /// <summary>
    /// Parsed once from the configured connection string. Its DataSource is the database file path
    /// that the backup, compaction and ToString code all work from.
    /// </summary>
    private readonly OleDbConnectionStringBuilder _connectionString;
    /// <summary>
    /// The configuration cast to the MSADB-specific interface; it is non-null once the constructor
    /// returns. Its Path, Backup and Restore members control where backups and temporary files go,
    /// how many backups are kept and whether compaction runs.
    /// </summary>
    private readonly IMSADBDataManagerConfiguration _configuration;

    /// <summary>
    /// Fails fast with JobError.BadConfiguration in two cases: the configuration is not the MSADB
    /// kind, since the `as` cast then yields null, or the database file named in the connection
    /// string does not exist. In the second case the missing path goes with the exception.
    /// </summary>
    public MSADBDataManager(IDLKitDataManagerConfiguration configuration) : base() {
      this._configuration = configuration as IMSADBDataManagerConfiguration;
      if (this._configuration == null) {
        throw new JobException(JobError.BadConfiguration);
      }
      // The connection string must be parsed before the file check, because the checked path comes
      // from its DataSource key.
      this._connectionString = new OleDbConnectionStringBuilder(this._configuration.GetConnectionString());
      if (!File.Exists(this._connectionString.DataSource)) {
        throw new JobException(JobError.BadConfiguration, this._connectionString.DataSource);
      }
      // GetExecutingAssembly returns the assembly holding this code, so this is the data layer's
      // own version, not the host application's.
      this._dataManagerVersion = Assembly.GetExecutingAssembly().GetName().Version;
    }

    /// <summary>
    /// For example, a data source of C:\data\jobs.mdb gives "MSADBDataSource (C:\data\jobs.mdb)".
    /// </summary>
    public override string ToString() {
      return string.Format("{0} ({1})", "MSADBDataSource", this._connectionString.DataSource);
    }

    #region Metodi di servizio
    /// <summary>
    /// Comparison used to sort backups from oldest to newest by creation time. A file that no
    /// longer exists is given DateTime.MinValue, so it sorts first and is among the first picked
    /// for deletion. The result follows DateTime.Compare: negative, zero or positive.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private int CompareFileCreation(string x, string y) {
      DateTime xTime = DateTime.MinValue;
      DateTime yTime = DateTime.MinValue;
      if (File.Exists(x)) {
        xTime = File.GetCreationTime(x);
      }
      if (File.Exists(y)) {
        yTime = File.GetCreationTime(y);
      }
      return DateTime.Compare(xTime, yTime);
    }

    /// <summary>
    /// Keeps at most Backup backup files. It lists the matching files in the configured Path (top
    /// level only) and, when there are more than the limit, sorts them oldest first and deletes the
    /// surplus from the front. Example: Backup = 3 with 5 files present deletes the 2 oldest. With
    /// the limit or fewer files nothing is touched.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void ClearDataSourceBackup() {
      // The pattern is built from the database file name without its extension, so jobs.mdb
      // matches jobs.backup.* in the configured folder, which need not be the folder holding the
      // database.
      var fileList = new List<string>(Directory.GetFiles(this._configuration.Path, string.Format("{0}.backup.*", Path.GetFileNameWithoutExtension(this._connectionString.DataSource)), SearchOption.TopDirectoryOnly));
      if (fileList.Count > this._configuration.Backup) {
        fileList.Sort(new Comparison<string>(this.CompareFileCreation));
        for (var i = 0; i < fileList.Count - this._configuration.Backup; i++) {
          File.Delete(fileList[i]);
        }
      }
    }

    /// <summary>
    /// Does nothing when Backup is zero or negative. Otherwise it copies the database to a name
    /// stamped with the time and then trims old copies. Errors from the copy reach the caller.
    /// Errors from trimming are swallowed, so a backup that was made is not reported as a failure.
    /// </summary>
    private void SaveDataSourceBackup() {
      if (this._configuration.Backup > 0) {
        var now = DateTime.Now;
        // The stamp is four-digit year, then two digits each for month, day, hour, minute and
        // second, for example jobs.backup. followed by 14 digits. There is no extension, which is
        // what lets the pattern in ClearDataSourceBackup match it.
        var backupFileName = Path.Combine(this._configuration.Path, string.Format("{0}.backup.{1:D4}{2:D2}{3:D2}{4:D2}{5:D2}{6:D2}", Path.GetFileNameWithoutExtension(this._connectionString.DataSource), now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second));
        // Overwrite is true, so two backups taken in the same second leave only the later copy.
        File.Copy(this._connectionString.DataSource, backupFileName, true);
        try {
          this.ClearDataSourceBackup();
        }
        catch {
        }
      }
    }

    /// <summary>
    /// Runs only when the Restore setting is true. The database is compacted into
    /// "&lt;name&gt;.tmp" in the configured Path, the original is deleted, and the temporary file
    /// is renamed to the original path. If the compaction itself throws, the original file is left
    /// as it was.
    /// </summary>
    private void CompactDataSource() {
      if (this._configuration.Restore) {
        // A copy of the builder is made so that only the DataSource changes for the target, and
        // the shared _connectionString keeps pointing at the real database.
        var tempconnectionString = new OleDbConnectionStringBuilder(this._connectionString.ConnectionString);
        tempconnectionString.DataSource = Path.Combine(this._configuration.Path, string.Format("{0}.tmp", Path.GetFileNameWithoutExtension(this._connectionString.DataSource)));
        // Clears any temporary file left by an earlier run so the compaction writes to a fresh
        // target. File.Delete does not throw when the file is absent.
        File.Delete(tempconnectionString.DataSource);
        // Late-bound COM creation by ProgID. If the ProgID is not registered, GetTypeFromProgID
        // returns null and CreateInstance throws.
        var je = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
        try {
          // Calls CompactDatabase by reflection with the source and destination connection
          // strings, in that order.
          je.GetType().InvokeMember("CompactDatabase", BindingFlags.InvokeMethod, null, je, new object[] { this._connectionString.ConnectionString, tempconnectionString.ConnectionString });
          File.Delete(this._connectionString.DataSource);
          File.Move(tempconnectionString.DataSource, this._connectionString.DataSource);
        }
        finally {
          // Releases the COM object whether the compaction succeeded or failed.
          Marshal.ReleaseComObject(je);
        }
      }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private DataSourceVersionType CheckVersion(Version dataSourceVersion) {
      // ToString(4) throws ArgumentException when the Version has fewer than four components, so
      // the stored value must be a full four-part version.
      switch (dataSourceVersion.ToString(4)) {
        case "1.0.0.0":
          return DataSourceVersionType.DataSourceVersionToUpdate | DataSourceVersionType.DataSourceSchemaToUpdateFrom_001_000_000_000;
        case "2.0.0.5":
        case "2.0.1.5":
        case "2.0.2.5":
        case "2.0.3.5":
        case "2.0.4.5":
        case "2.0.5.5":
          return DataSourceVersionType.DataSourceVersionToUpdate | DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_000_000_005;
        case "2.5.0.0":
          return DataSourceVersionType.DataSourceVersionToUpdate | DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_005_000_000;
        case "2.5.0.2":
          return DataSourceVersionType.DataSourceVersionToUpdate | DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_005_000_002;
        case "2.6.1.0":
          return DataSourceVersionType.Compatible | DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_006_001_000;
        case _dataSourceVersionString:
          return DataSourceVersionType.Compatible;
        default:
          return DataSourceVersionType.Unknown;
      }
    }

    /// <summary>
    /// Tells whether a job with this name exists in production status. A null or empty name returns
    /// false without touching the database.
    /// </summary>
    private bool ExistsJobWithName(MSADBDataManagerSession session, string name) {
      if (!string.IsNullOrEmpty(name)) {
        using (var command = session.CreateCommand("SELECT COUNT(*) FROM COMMESSE WHERE Nome = @name AND Stato = @status;")) {
          // OleDb binds text-command parameters by position, so the order of these Add calls must
          // match the order of the placeholders in the SQL.
          command.Parameters.Add(new OleDbParameter("@name", name));
          command.Parameters.Add(new OleDbParameter("@status", JobStatus.Production));
          return (int)command.ExecuteScalar() > 0;
        }
      }
      return false;
    }
    #endregion

    #region Upgrade 1.0.0.0 -> 2.0.0.5
    private void UpgradeFrom001000000To002000005(MSADBDataManagerSession session, double baseProgress, double windowProgress) {
      // Order matters: Nota is added and filled from [Note] before [Note] is dropped, so the text
      // is carried over and not lost.
      var commands = new List<string>(new string[] {
        "CREATE TABLE INFO(Versione TEXT(50) NOT NULL CONSTRAINT pkINFO PRIMARY KEY);",
        "INSERT INTO INFO(Versione) VALUES('2.0.0.5');",
        "ALTER TABLE STRUTTURE ADD COLUMN Nota MEMO;",
        "UPDATE STRUTTURE SET Nota = [Note];",
        "ALTER TABLE STRUTTURE DROP COLUMN [Note];",
        "ALTER TABLE COMMESSE ADD COLUMN Magazzino INTEGER;",
        "ALTER TABLE COMMESSE ADD COLUMN MagazzinoParziale INTEGER;",
        "ALTER TABLE COMMESSE ADD COLUMN MagazzinoTotale INTEGER;",
        "ALTER TABLE COMMESSE ADD COLUMN DataInizioProduzione DATE;",
        "ALTER TABLE COMMESSE ADD COLUMN DataFineProduzione DATE;"
      });
      var max = 0D;
      var count = 0;
      double progress = 0;
      OleDbCommand command;

      // Aggiornamento importo progressbar
      progress = baseProgress;
      EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

      // Calcolo progress massimo
      using (command = session.CreateCommand("SELECT COUNT(*) FROM COMMESSE;")) {
        // One progress step for each DDL command, seven for each job (six counts and one update)
        // and two more (reading the codes and setting the dates). Example: 4 jobs gives 4*7 + 10 +
        // 2 = 40, so each step advances windowProgress/40. max is a double, so count++/max is real
        // division.
        max = ((int)command.ExecuteScalar() * 7) + commands.Count + 2;
      }

      // Esecuzione comandi
      foreach (string sql in commands) {
        using (command = session.CreateCommand(sql)) {
          // Aggiornamento importo progressbar
          progress = baseProgress + ((count++ / max) * windowProgress);
          // count++ uses its value before the increment, so the first step reports exactly
          // baseProgress and the last of 40 steps reports 39/40 of the window.
          EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

          // Esecuzione comandi
          command.ExecuteNonQuery();
        }
      }

      // Stock
      var codeList = new List<string>();
      // All job codes are read into a list and the reader is closed before any per-job command
      // runs, so no reader is open on the session while those commands execute.
      using (command = session.CreateCommand("SELECT Codice FROM COMMESSE;")) {
        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        using (var dt = command.ExecuteReader()) {
          while (dt.Read()) {
            codeList.Add(dt["Codice"] as string);
          }
          dt.Close();
        }
      }

      // For each job the counters are summed over profile and accessory rows with Quantita > 0.
      // Stock counts all of them, partial counts those with any quantity unloaded, and total
      // counts those fully unloaded. A fully unloaded row is also counted in partial. Example: 3
      // profile rows (2 partly unloaded, 1 of them fully) and 2 accessory rows (1 partly, none
      // fully) give stock 5, partial 3, total 1.
      foreach (string code in codeList) {
        var stock = 0;
        var partial = 0;
        var total = 0;

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        // Stock, first half: profile rows of this job with a positive quantity.
        using (command = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @code AND Quantita > 0;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          stock += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        // Partial, profile half: rows with some quantity already unloaded.
        using (command = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @code AND Quantita > 0 AND QuantitaScaricata > 0;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          partial += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        // Total, profile half: rows whose whole quantity has been unloaded.
        using (command = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @code AND Quantita > 0 AND Quantita = QuantitaScaricata;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          total += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        // The same three counts are repeated on accessory rows and added to the profile figures.
        using (command = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @code AND Quantita > 0;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          stock += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        using (command = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @code AND Quantita > 0 AND QuantitaScaricata > 0;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          partial += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        using (command = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @code AND Quantita > 0 AND Quantita = QuantitaScaricata;")) {
          command.Parameters.Add(new OleDbParameter("@code", code));
          total += (int)command.ExecuteScalar();
        }

        // Aggiornamento importo progressbar
        progress = baseProgress + ((count++ / max) * windowProgress);
        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

        // Parameters are added as stock, partial, total, code, matching the positional placeholder
        // order.
        using (command = session.CreateCommand("UPDATE COMMESSE SET Magazzino = @stock, MagazzinoParziale = @partial, MagazzinoTotale = @total WHERE Codice = @code;")) {
          command.Parameters.Add(new OleDbParameter("@stock", stock));
          command.Parameters.Add(new OleDbParameter("@partial", partial));
          command.Parameters.Add(new OleDbParameter("@total", total));
          command.Parameters.Add(new OleDbParameter("@code", code));
          command.ExecuteNonQuery();
        }
      }

      // Aggiornamento importo progressbar
      progress = baseProgress + ((count++ / max) * windowProgress);
      EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

      // DateTime.Today has no time part, so both columns get yesterday at midnight. The UPDATE has
      // no WHERE clause and applies to every job.
      var productionDate = DateTime.Today.AddDays(-1);
      using (command = session.CreateCommand("UPDATE COMMESSE SET DataInizioProduzione = @startProduction, DataFineProduzione = @endProduction;")) {
        command.Parameters.Add(new OleDbParameter("@startProduction", productionDate.Date));
        command.Parameters.Add(new OleDbParameter("@endProduction", productionDate.Date));
        command.ExecuteNonQuery();
      }
    }
    #endregion // Upgrade 1.0.0.0 -> 2.0.0.5

    #region Upgrade 2.0.0.5 -> 2.5.0.0
    private void UpgradeFrom002000005To002005000(MSADBDataManagerSession session, double baseProgress, double windowProgress) {
      // Order matters. ALLEGATI is filled before DOCUMENTI is dropped, and each table is created
      // after every table its foreign keys reference, for example CONTROLLI after FASI through
      // CAMPIONAMENTI, and PFCHACONTROLLI after PFC and CONTROLLI.
      var commands = new List<string>(new string[] {
        "CREATE TABLE ALLEGATI(Proprietario TEXT(50) WITH COMPRESSION NOT NULL, ID INTEGER NOT NULL, Documento MEMO WITH COMPRESSION, CONSTRAINT pkALLEGATI PRIMARY KEY(Proprietario, ID), CONSTRAINT fkALLEGATICODICI FOREIGN KEY(Proprietario) REFERENCES CODICI(Codice) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE INDEX idxPROPRIETARIOALLEGATI ON ALLEGATI(Proprietario);",
        "INSERT INTO ALLEGATI(Proprietario, ID, Documento) SELECT Proprietario, ID, Documento FROM DOCUMENTI;",
        "DROP TABLE DOCUMENTI;",
        "ALTER TABLE STRUTTURE ADD COLUMN Tipo INTEGER;",
        "UPDATE STRUTTURE SET Tipo = 0",
        "ALTER TABLE COMMESSE ADD COLUMN Stato INTEGER;",
        "UPDATE COMMESSE SET Stato = 1",
        "CREATE INDEX idxSTATOCOMMESSE ON COMMESSE(Stato);",
        "DROP INDEX Nome ON COMMESSE",
        "CREATE INDEX idxNOMECOMMESSE ON COMMESSE(Nome);",
        "CREATE TABLE UTENTI(PK IDENTITY NOT NULL CONSTRAINT pkUTENTI PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEUTENTI UNIQUE, Descrizione MEMO WITH COMPRESSION, ParolaChiave TEXT(50) WITH COMPRESSION);",
        "CREATE TABLE IBUTTON(PK IDENTITY NOT NULL CONSTRAINT pkIBUTTON PRIMARY KEY, Utente INTEGER NOT NULL DEFAULT 0, IButton TEXT(50) WITH COMPRESSION, CONSTRAINT fkIBUTTONUTENTI FOREIGN KEY(Utente) REFERENCES UTENTI(PK) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE INDEX idxIBUTTONIBUTTON ON IBUTTON(IButton)",
        "CREATE INDEX idxIBUTTONUTENTI ON IBUTTON(Utente)",
        "CREATE TABLE PFC(PK IDENTITY NOT NULL CONSTRAINT pkPFC PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEPFC UNIQUE, Descrizione MEMO WITH COMPRESSION, TipoStrutture INTEGER DEFAULT 0, Opzioni INTEGER DEFAULT 0);",
        "CREATE TABLE FASI(PK IDENTITY NOT NULL CONSTRAINT pkFASI PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEFASI UNIQUE, Descrizione MEMO WITH COMPRESSION, Tipo INTEGER DEFAULT 0, Posizione INTEGER DEFAULT 0);",
        "CREATE TABLE CARATTERISTICHE(PK IDENTITY NOT NULL CONSTRAINT pkCARATTERISTICHE PRIMARY KEY, Descrizione MEMO WITH COMPRESSION);",
        "CREATE TABLE ACCETTABILITA(PK IDENTITY NOT NULL CONSTRAINT pkACCETTABILITA PRIMARY KEY, Descrizione MEMO WITH COMPRESSION);",
        "CREATE TABLE DOCUMENTAZIONE(PK IDENTITY NOT NULL CONSTRAINT pkDOCUMENTAZIONE PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEDOCUMENTAZIONE UNIQUE, Descrizione MEMO WITH COMPRESSION, Documento MEMO WITH COMPRESSION);",
        "CREATE TABLE UTENSILI(PK IDENTITY NOT NULL CONSTRAINT pkUTENSILI PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEUTENSILI UNIQUE, Descrizione MEMO WITH COMPRESSION, ScadenzaValida YESNO DEFAULT 0, Scadenza DATE DEFAULT '01/01/2000');",
        "CREATE TABLE REVISIONIUTENSILI(PK IDENTITY NOT NULL CONSTRAINT pkREVISIONIUTENSILI PRIMARY KEY, Utensile INTEGER NOT NULL, Descrizione MEMO WITH COMPRESSION, Revisione DATE DEFAULT '01/01/2000', CONSTRAINT fkREVISIONIUTENSILIUTENSILI FOREIGN KEY(Utensile) REFERENCES UTENSILI(PK) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE TABLE CAMPIONAMENTI(PK IDENTITY NOT NULL CONSTRAINT pkCAMPIONAMENTI PRIMARY KEY, Descrizione MEMO WITH COMPRESSION, Frequenza DOUBLE DEFAULT 0);",
        "CREATE TABLE CONTROLLI(PK IDENTITY NOT NULL CONSTRAINT pkCONTROLLI PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMECONTROLLI UNIQUE, Descrizione MEMO WITH COMPRESSION, TipoStrutture INTEGER DEFAULT 0, PosizioneInFase INTEGER DEFAULT 0, Fase INTEGER NOT NULL DEFAULT 0, Caratteristica INTEGER NOT NULL DEFAULT 0, Accettabilita INTEGER NOT NULL DEFAULT 0, Documentazione INTEGER NOT NULL DEFAULT 0, Utensile INTEGER NOT NULL DEFAULT 0, Campionamento INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkCONTROLLIFASI FOREIGN KEY(Fase) REFERENCES FASI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLICARATTERISTICHE FOREIGN KEY(Caratteristica) REFERENCES CARATTERISTICHE(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLIACCETTABILITA FOREIGN KEY(Accettabilita) REFERENCES ACCETTABILITA(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLIDOCUMENTAZIONE FOREIGN KEY(Documentazione) REFERENCES DOCUMENTAZIONE(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLIUTENSILI FOREIGN KEY(Utensile) REFERENCES UTENSILI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLICAMPIONAMENTI FOREIGN KEY(Campionamento) REFERENCES CAMPIONAMENTI(PK) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE TABLE PFCHACONTROLLI(PFC INTEGER NOT NULL DEFAULT 0, Controllo INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkPFCHACONTROLLIPFC FOREIGN KEY(PFC) REFERENCES PFC(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkPFCHACONTROLLICONTROLLI FOREIGN KEY(Controllo) REFERENCES CONTROLLI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT pkPFCHACONTROLLI PRIMARY KEY(PFC, Controllo));",
        "CREATE TABLE NONCONFORMITA(PK IDENTITY NOT NULL CONSTRAINT pkNONCONFORMITA PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMENONCONFORMITA UNIQUE, Descrizione MEMO WITH COMPRESSION);",
        "CREATE TABLE AZIONICORRETTIVE(PK IDENTITY NOT NULL CONSTRAINT pkAZIONICORRETTIVE PRIMARY KEY, Nome TEXT(50) WITH COMPRESSION NOT NULL CONSTRAINT akNOMEAZIONICORRETTIVE UNIQUE, Descrizione MEMO WITH COMPRESSION);",
        "CREATE TABLE NONCONFORMITAHAAZIONECORRETTIVA(NonConformita INTEGER NOT NULL DEFAULT 0, AzioneCorrettiva INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkNONCONFORMITAHAAZIONECORRETTIVANONCONFORMITA FOREIGN KEY(NonConformita) REFERENCES NONCONFORMITA(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkNONCONFORMITAHAAZIONECORRETTIVAAZIONICORRETTIVE FOREIGN KEY(AzioneCorrettiva) REFERENCES AZIONICORRETTIVE(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT pkNONCONFORMITAHAAZIONECORRETTIVA PRIMARY KEY(NonConformita, AzioneCorrettiva));",
        "CREATE TABLE CONTROLLOHANONCONFORMITA(Controllo INTEGER NOT NULL DEFAULT 0, NonConformita INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkCONTROLLOHANONCONFORMITACONTROLLI FOREIGN KEY(Controllo) REFERENCES CONTROLLI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLOHANONCONFORMITANONCONFORMITA FOREIGN KEY(NonConformita) REFERENCES NONCONFORMITA(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT pkCONTROLLOHANONCONFORMITA PRIMARY KEY(Controllo, NonConformita));",
        "CREATE TABLE CONTATORICONTROLLI(Controllo INTEGER NOT NULL, Commessa TEXT(50) WITH COMPRESSION NOT NULL, Eseguiti INTEGER DEFAULT 0, Verificati INTEGER DEFAULT 0, Conformi INTEGER DEFAULT 0, CONSTRAINT fkCONTATORICONTROLLICONTROLLI FOREIGN KEY(Controllo) REFERENCES CONTROLLI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTATORICONTROLLICOMMESSE FOREIGN KEY(Commessa) REFERENCES COMMESSE(Codice) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE TABLE CONTROLLIINPRODUZIONE(PK IDENTITY NOT NULL CONSTRAINT pkCONTROLLIINPRODUZIONE PRIMARY KEY, PFC INTEGER NOT NULL DEFAULT 0, Controllo INTEGER NOT NULL DEFAULT 0, Codice VARCHAR(50) NOT NULL, Commessa VARCHAR(50) NOT NULL, DataInserimento DATE NOT NULL DEFAULT '01/01/2000', CONSTRAINT fkCONTROLLIINPRODUZIONECONTROLLI FOREIGN KEY(Controllo) REFERENCES CONTROLLI(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLIINPRODUZIONECODICI FOREIGN KEY(Codice) REFERENCES CODICI(Codice) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkCONTROLLIINPRODUZIONECOMMESSE FOREIGN KEY(Commessa) REFERENCES COMMESSE(Codice) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE TABLE SETCONTROLLI(PK IDENTITY NOT NULL CONSTRAINT pkSETCONTROLLI PRIMARY KEY, Commessa TEXT(50) WITH COMPRESSION NOT NULL, Utente INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkSETCONTROLLICOMMESSE FOREIGN KEY(Commessa) REFERENCES COMMESSE(Codice) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkSETCONTROLLIUTENTI FOREIGN KEY(Utente) REFERENCES UTENTI(PK) ON UPDATE CASCADE ON DELETE CASCADE);",
        "CREATE TABLE STORICOCONTROLLI(PK IDENTITY NOT NULL CONSTRAINT pkSTORICOCONTROLLI PRIMARY KEY, SetControlli INTEGER NOT NULL, Commessa TEXT(50) WITH COMPRESSION NOT NULL, Struttura TEXT(50) WITH COMPRESSION, Elemento TEXT(50) WITH COMPRESSION, TipoElemento INTEGER DEFAULT 0, NomePFC TEXT(50) WITH COMPRESSION, DescrizionePFC MEMO WITH COMPRESSION, TipoStrutturePFC INTEGER DEFAULT 0, OpzioniPFC INTEGER DEFAULT 0, NomeControllo TEXT(50) WITH COMPRESSION NOT NULL, DescrizioneControllo MEMO WITH COMPRESSION, TipoStruttureControllo INTEGER DEFAULT 0, PosizioneControlloInFase INTEGER DEFAULT 0, Caratteristica MEMO WITH COMPRESSION, Accettabilita MEMO WITH COMPRESSION, Documentazione TEXT(50) WITH COMPRESSION, DescrizioneDocumentazione MEMO WITH COMPRESSION, Documento MEMO WITH COMPRESSION, Campionamento MEMO WITH COMPRESSION, FrequenzaCampionamento DOUBLE DEFAULT 0, Utensile TEXT(50) WITH COMPRESSION, DescrizioneUtensile MEMO WITH COMPRESSION, ScadenzaUtensileValida BIT DEFAULT 0, ScadenzaUtensile DATE DEFAULT '01/01/2000', Fase TEXT(50) WITH COMPRESSION NOT NULL, DescrizioneFase MEMO WITH COMPRESSION, TipoFase INTEGER DEFAULT 0, PosizioneFase INTEGER DEFAULT 0, NonConformita TEXT(50) WITH COMPRESSION, DescrizioneNonConformita MEMO WITH COMPRESSION, AzioneCorrettiva TEXT(50) WITH COMPRESSION, DescrizioneAzioneCorrettiva MEMO WITH COMPRESSION, DataInserimento DATE DEFAULT '01/01/2000', Utente TEXT(50) WITH COMPRESSION NOT NULL, Nota MEMO WITH COMPRESSION, Stato INTEGER DEFAULT 0, CONSTRAINT fkSTORICOCONTROLLICOMMESSE FOREIGN KEY(Commessa) REFERENCES COMMESSE(Codice) ON UPDATE CASCADE ON DELETE CASCADE);"
      });
      // max is an int here, so the (double) cast on count in the progress line is what prevents
      // integer division. Without it, count/max would be 0 for every command, because count is
      // always below max.
      var max = commands.Count;
      var count = 0;
      double progress = 0;
      foreach (var sql in commands) {
        using (var command = session.CreateCommand(sql)) {
          // Aggiornamento importo progressbar
          progress = baseProgress + ((((double)count++) / max) * windowProgress);
          // Reported before each statement runs, so the value reflects the statements already
          // finished and never quite reaches the end of the window.
          EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, progress, JobEventType.Upgrade);

          // Esecuzione comandi
          command.ExecuteNonQuery();
        }
      }
    }
    #endregion // Upgrade 2.0.0.5 -> 2.5.0.0
  }
}
