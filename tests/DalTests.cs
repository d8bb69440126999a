/*
 * Checks the design-database access layer against a shared MariaDB database. Each test writes its
 * INI files in a temp folder that becomes the current directory and registers the data providers
 * from the test config. It then initialises QueryHandler, inserts its own rows through Sql, and
 * reads them back through QueryHandler, the offer and order classes, and FPProDBReader. Rows are
 * kept apart by a random job name per instance, and tests that must own a whole table delete it
 * first. One test builds the job-data SQLite database through DLKDataTests.Sql and reads quality
 * checks from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using MySqlConnector;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The design program's database in MySQL mode on the MariaDB that
    /// DorraLor.FpPro.Dal_m/sql/start-mariadb.sh serves on 127.0.0.1:3306 (database fppro, user fpp).
    /// Each test writes FP_PRO.INI, FPPDBCONN.INI and FPDB.INI in a temp folder it works in, fills
    /// its own rows (job names made unique per test) and reads them back through Dal_m / FPProDBReader.
    /// </summary>
    public class DalTests : IDisposable
    {
        /// <summary>
        /// The same server and credentials as FPPDBCONN.INI, used through MySqlConnector for direct
        /// inserts and counts.
        /// </summary>
        private const string Db = "Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;";
        /// <summary>
        /// Climbs four folders from the test assembly to the access layer's sql folder. The
        /// trailing slash is there because callers append file names, as in SqlPath + "JOBCS.XML".
        /// </summary>
        private static readonly string SqlPath = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(DalTests).Assembly.Location), "../../../../DorraLor.FpPro.Dal_m/sql")) + "/";
        private readonly string _dir;
        private readonly string _oldDir;
        /// <summary>
        /// "J" plus 10 hex digits, new for every instance; it is used as job name, series name,
        /// folder and code prefix so that rows from different tests and runs do not collide.
        /// </summary>
        private readonly string _job = "J" + Guid.NewGuid().ToString("N").Substring(0, 10);

        public DalTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "dal" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            // SQL_PATH tells QueryHandler where its XML query files are; the [MYSQL] section gives
            // server, port, database and user.
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"),
                "[SYSTEM]\nCONN_STR_FP_PRO=1\nSQL_PATH=" + SqlPath + "\nSTART_PATH=" + _dir + "\nJOB_PATH=" + _dir +
                "\nTMP_PATH=" + _dir + "/tmp\nLOG_PATH=" + _dir + "/log\n" +
                "[MYSQL]\nDB_SERVER_NAME=127.0.0.1\nDB_PORT=3306\nDB_NAME=fppro\nDB_USER=fpp\nDB_PASSWORD=fpp\n");
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"),
                "[FPPROMYSQL]\nCONNECTION_STRING=Driver={MariaDB Unicode};" + Db + "\n");
            // INDICAZIONE_VALUTA=YES is what the offer test sees as printValuta being true.
            File.WriteAllText(Path.Combine(_dir, "FPDB.INI"), "[ESTIMATE]\nPRINT_ORDER=0\n[GENERAL]\nINDICAZIONE_VALUTA=YES\n");
            // A tab-separated message file with one entry, written in the working folder.
            File.WriteAllText(Path.Combine(_dir, "fp_pro.msg"), "ID_CODICE\tCodice\n");
            _oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _dir;
            // The providers have to be in the factory table before InitQueryHandler looks up its
            // provider, or it throws.
            RegisterProviders(true);
            // FPPDbConnIni and FPProIni read the files written above, which works only because the
            // current directory was switched first.
            Assert.True(QueryHandler.InitQueryHandler(FPPDbConnIni.FPProMySql.ConnectionString, FPProIni.System.MdbPath,
                FPProIni.System.DbType, FPProIni.System.SQLPath));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
        }

        // The xunit runner runs here without app domains, so the runner's own config is the one in
        // force: the DbProviderFactories entries of the tests' App.config are added to the provider
        // table as the config would add them (or removed, to see the code without the connector).
        internal static void RegisterProviders(bool add)
        {
            // Called first so the static provider table has been built before its private field is
            // read by reflection.
            DbProviderFactories.GetFactoryClasses();
            var table = (DataTable)typeof(DbProviderFactories).GetField("_providerTable",
                BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The test assembly's own .config file holds the DbProviderFactories entries.
            var config = XDocument.Load(typeof(DalTests).Assembly.Location + ".config");
            foreach (XElement e in config.Descendants("DbProviderFactories").Elements("add"))
            {
                // Any row with the same invariant name is removed first, so repeated calls never
                // add a duplicate. With add false the entries are only removed.
                DataRow row = table.Rows.Find((string)e.Attribute("invariant"));
                if (row != null) table.Rows.Remove(row);
                if (add)
                    table.Rows.Add((string)e.Attribute("name"), (string)e.Attribute("description"),
                        (string)e.Attribute("invariant"), (string)e.Attribute("type"));
            }
        }

        // Inserts one row with @p0, @p1 ... bound to the values; returns the new auto-increment key.
        internal static int Sql(string sql, params object[] values)
        {
            // Each call opens its own connection, so inserts are committed and visible to
            // QueryHandler's separate connection.
            using (var cn = new MySqlConnection(Db))
            {
                cn.Open();
                var cmd = new MySqlCommand(sql, cn);
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
                // LastInsertedId is the auto-increment key made by this command, cast to int; the
                // callers pass it on as a foreign key.
                return (int)cmd.LastInsertedId;
            }
        }

        private int NewJob(int orderFlags = 0)
        {
            // orderFlags fills the Ordine column; callers pass 1 when they attach a
            // CommesseInOrdine row to the job.
            return Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine, Descrizione, Utente, Ordine, AnnoArchiviazione) " +
                "VALUES (@p0, @p0, 'Finestre lato nord', 'mario', @p1, 2023)", _job, orderFlags);
        }

        [Fact]
        public void JobHeaderCustomerSiteAndDeliveryDate()
        {
            int cli = Sql("INSERT INTO Clienti (RagSoc, Codice, Citta, Riferimento) VALUES ('Rossi Srl', 'C01', 'Torino', 'Sig. Bianchi')");
            int site = Sql("INSERT INTO Fp_codtabindirizzi (RagSoc, Citta, ZonaClima) VALUES ('Cantiere Nord', 'Milano', 'E')");
            int sc = NewJob(1);
            // One order row links the job to the customer and site inserted above and carries the
            // delivery date.
            Sql("INSERT INTO CommesseInOrdine (IDStatoCommesse, IDCliente, IDCantiere, DataConsegna) VALUES (@p0, @p1, @p2, @p3)",
                sc, cli, site, new DateTime(2024, 5, 17));

            Assert.Equal(2023, QueryHandler.GetJobYear(_job));
            Assert.Equal(2023, QueryHandler.GetJobState(_job));
            Assert.Equal("mario", QueryHandler.GetJobUser(_job));
            Assert.Equal("mario", GruppiStampa.GetJobUser(_job));
            Assert.Equal("Finestre lato nord", QueryHandler.GetJobDescr(_job));
            Assert.Equal(new DateTime(2024, 5, 17), QueryHandler.GetJobDeliveryDate(_job));
            // The same delivery date is returned as text in day/month/year order.
            Assert.Equal("17/05/2024", QueryHandler.GetJobDataConsegna(_job));
            CommessaCustomerSite cs = QueryHandler.GetJobInfoCustomerSite(_job);
            Assert.Equal("C01", cs.Codice);
            Assert.Equal("Rossi Srl", cs.RagioneSociale);
            Assert.Equal("Cantiere Nord", cs.RagioneSocialeCantiere);
            Assert.Equal("Milano", cs.CittaCantiere);
            Assert.Equal("Sig. Bianchi", cs.RiferimentoCliente);

            // An order date in 1899 counts as unset: the estimate's delivery date is taken instead.
            Sql("UPDATE CommesseInOrdine SET DataConsegna = '1899-12-30' WHERE IDStatoCommesse = @p0", sc);
            // An estimate row gives the fallback date once the order date counts as unset.
            Sql("INSERT INTO CommesseInPreventivo (IDStatoCommesse, DataConsegna) VALUES (@p0, '2024-09-02')", sc);
            Assert.Equal(new DateTime(2024, 9, 2), QueryHandler.GetJobDeliveryDate(_job));
        }

        [Fact]
        public void MissingJobAndUnknownQuery()
        {
            // For a job that has no rows, the getters return defaults instead of throwing: 0, an
            // empty string, DateTime.MinValue and an empty string.
            Assert.Equal(0, QueryHandler.GetJobYear(_job));
            Assert.Equal("", QueryHandler.GetJobUser(_job));
            Assert.Equal(DateTime.MinValue, QueryHandler.GetJobDeliveryDate(_job));
            Assert.Equal("", QueryHandler.GetJobDataConsegna(_job));
            // An offer built for a missing job has no items and no estimate configuration.
            var offer = new DBOffertaCliente(_job, 1);
            Assert.Empty(offer.InfoVociCommessa);
            Assert.Null(offer.configPrev);

            // An unknown query name in an existing XML file throws a plain Exception whose message
            // starts with the method name.
            Exception e = Assert.Throws<Exception>(() => QueryHandler.GetSQLFromXml(SqlPath + "JOBCS.XML", "GET_JOB_NOTHING"));
            Assert.StartsWith("GetSQLFromXml - ", e.Message);

            // With the providers removed, InitQueryHandler fails on the provider name. The finally
            // block registers them again so later tests in the same process still work.
            RegisterProviders(false);
            try
            {
                e = Assert.Throws<Exception>(() => QueryHandler.InitQueryHandler("", "", 1, SqlPath));
                Assert.Equal("ProviderName - " + DorraLor.Core.Exceptions.ErrorStrings.ErrorMySQLConnector, e.Message);
            }
            finally { RegisterProviders(true); }
        }

        [Fact]
        public void FirmInfoAndGlassContacts()
        {
            // The table is emptied so GetFirmInfo reads this single row.
            Sql("DELETE FROM FirmInfo");
            Sql("INSERT INTO FirmInfo (RagSoc, Citta, PartIva) VALUES ('Serramenti Srl', 'Bra', '0123')");
            FirmInfoObj firm = QueryHandler.GetFirmInfo();
            Assert.Equal("Serramenti Srl", firm.RagioneSociale);
            Assert.Equal("Bra", firm.Citta);
            Assert.Equal("0123", firm.PartIva);

            // A random contact type keeps these rows apart from other runs, since GetContactGPAll
            // and DelContactGPForType work per type.
            int type = new Random().Next(1000, 100000);
            // An insert reports one row written.
            Assert.Equal(1, QueryHandler.InsContactGP(new QueryHandler.ContattiGP { SerieProf = _job, SpessoreVetro = 24, Dx = 1.5, Dy = 2, TipoContatto = type }));
            QueryHandler.InsContactGP(new QueryHandler.ContattiGP { SerieProf = "A" + _job, SpessoreVetro = 28, Dx = 3, Dy = 4, TipoContatto = type });
            // An update that matches on series and thickness reports 1; the new values of 7 and 8
            // are read back below.
            Assert.Equal(1, QueryHandler.UpdContactGP(new QueryHandler.ContattiGP { SerieProf = _job, SpessoreVetro = 24, Dx = 7, Dy = 8, TipoContatto = type }));
            // No row for that thickness: the update reports -1 and the caller inserts instead.
            Assert.Equal(-1, QueryHandler.UpdContactGP(new QueryHandler.ContattiGP { SerieProf = _job, SpessoreVetro = 30, Dx = 7, Dy = 8, TipoContatto = type }));
            QueryHandler.ContattiGP c = QueryHandler.GetContactGP(_job, type);
            Assert.Equal(new[] { 24d, 7, 8 }, new[] { c.SpessoreVetro, c.Dx, c.Dy });
            // Rows come back in ascending series order here: "A..." sorts before the "J..." job
            // name.
            Assert.Equal(new[] { "A" + _job, _job }, QueryHandler.GetContactGPAll(type).Select(x => x.SerieProf));
            // Deleting by type removes both rows. A later get returns an object with an empty
            // series, not null.
            Assert.Equal(2, QueryHandler.DelContactGPForType(type));
            Assert.Equal(string.Empty, QueryHandler.GetContactGP(_job, type).SerieProf);
        }

        [Fact]
        public void ProfileDescriptionStockCodeAndComponents()
        {
            string serie = _job;
            // One series with two profiles, where P1 is a compound of P2 and has TuttiComponenti
            // set, one treatment, and two stock rows for P1: one with no treatment and one with
            // that treatment inside and out.
            int ser = Sql("INSERT INTO Serie_Profili (Serie) VALUES (@p0)", serie);
            int p1 = Sql("INSERT INTO Profili (SerieId, Codice, Descr, TuttiComponenti) VALUES (@p0, 'P1', 'Telaio', 1)", ser);
            int p2 = Sql("INSERT INTO Profili (SerieId, Codice, Descr) VALUES (@p0, 'P2', 'Anta')", ser);
            Sql("INSERT INTO ProfiliComponenti (ProfCompostoId, ProfComponenteId) VALUES (@p0, @p1)", p1, p2);
            int ral = Sql("INSERT INTO TrattamentiSuperficiali (Codice, Descr) VALUES (@p0, 'Bianco')", serie + "W");
            Sql("INSERT INTO MagazzinoProfili (ProfiloId, LungBarra, CodiceMag) VALUES (@p0, 6500, 'MAG-P1')", p1);
            Sql("INSERT INTO MagazzinoProfili (ProfiloId, LungBarra, TseId, TsiId, CodiceMag) VALUES (@p0, 6500, @p1, @p1, 'MAG-P1-W')", p1, ral);

            Assert.Equal("Telaio", QueryHandler.GetProfileDescr(serie, "P1"));
            Assert.Equal("", QueryHandler.GetProfileDescr(serie, "P9"));
            // Empty treatment codes match the plain stock row; giving the treatment code for both
            // sides matches the other row.
            Assert.Equal("MAG-P1", QueryHandler.GetStockCodeProf(serie, "P1", "", "", "", "", 6500));
            Assert.Equal("MAG-P1-W", QueryHandler.GetStockCodeProf(serie, "P1", serie + "W", serie + "W", "", "", 6500));
            Assert.Equal(1, QueryHandler.GetAllComponentsFlag(serie, "P1"));

            // P2 is P1's only component and is typed as a profile.
            Componenti c = Assert.Single(QueryHandler.FindComponents(serie, "P1"));
            Assert.Equal("P2", c.profCode);
            Assert.Equal(DalSerieType.FPPDAL_PROFILE, c.profType);
            // A compound whose components are all cut skips them; a profile with none is a fake compound.
            QueryHandler.CheckComponents(serie, "P1");
            QueryHandler.CheckComponents(serie, "P2");
            // Both static lists on Composti hold keys in "series|code" form.
            Assert.Contains(serie + "|P2", Composti.listJumpCompound);
            Assert.Contains(serie + "|P2", Composti.listFakeCompound);
        }

        [Fact]
        public void PrintClassesReadAndUpdate()
        {
            // The table is cleared so only these two classes are listed, in the order they were
            // inserted.
            Sql("DELETE FROM GruppiStampa");
            Sql("INSERT INTO GruppiStampa (Nome, Count, GuidCode, IsPrintable) VALUES ('Telai', 3, 'g1', 1), ('Vetri', 2, 'g2', 0)");

            List<DorraLor.FpPro.Dal_m.BL.GruppiStampaInfo> classes = QueryHandler.GetAllPrintableClass();
            Assert.Equal(new[] { "Telai", "Vetri" }, classes.Select(x => x.ClassName));
            Assert.Equal(3, classes[0].Count);
            Assert.True(classes[0].IsPrintable);
            Assert.False(classes[1].IsPrintable);

            classes[0].IsPrintable = false;
            classes[1].IsPrintable = true;
            // The flags are flipped and written back, then read fresh from the database.
            QueryHandler.UpdateClasses(classes);
            Assert.Equal(new[] { false, true }, QueryHandler.GetAllPrintableClass().Select(x => x.IsPrintable));
        }

        [Fact]
        public void CustomerOfferItemsTotalsCurrencyAndPicture()
        {
            // The table is cleared and a single base currency is added, so valutaBase is this row.
            Sql("DELETE FROM Valute");
            Sql("INSERT INTO Valute (descr, valuta, simbolo, cifredec, euro2val, isvalbase) VALUES ('Euro', 1, 'E', 2, 1, 1)");
            NewJob();
            int cfg = Sql("INSERT INTO ConfigPrev (nome, spesegen) VALUES ('Base', 10)");
            int com = Sql("INSERT INTO Commesse (nome, idversionecommessa) VALUES (@p0, 1)", _job);
            Sql("INSERT INTO TestataCommessa (nomecommessa, idversionecommessa, nomeversione, datadicalcolo, datavalidita) " +
                "VALUES (@p0, 1, 'V1', '2024-01-10', '2024-02-10')", _job);
            // Every item row uses area 2000000, commissions 50 and profit 150; the industrial cost
            // comes from @p5.
            const string voce = "INSERT INTO VociCommessa (nome, idversionecommessa, idconfigprev, voce, label, itemdescription, " +
                "area, CostoIndustriale, importoprovvigioni, ImportoUtile) VALUES (@p0, 1, @p1, @p2, @p3, @p4, 2000000, @p5, 50, 150)";
            // Item 0 is the job summary. It is left out of InfoVociCommessa, which lists items 1
            // and 2 in item order even though item 2 was inserted first.
            Sql(voce, _job, cfg, 0, "", "Riepilogo", 0);
            Sql(voce, _job, cfg, 2, "B", "[800x900] Porta", 0);
            Sql(voce, _job, cfg, 1, "A", "[1200x1400] Finestra", 1000);
            // Labour of item 1: 10 + 20/h x 1.5 h, and 5/m2 x 2 m2 x 2 structures.
            Sql("INSERT INTO SpeseLavorazione (nomecommessa, idversionecommessa, voce, numerostrutture, descrspesa, prezzo, tempo, prezzoh, isaddestimate) " +
                "VALUES (@p0, 1, 1, 1, 'Taglio', 10, 1.5, 20, 1), (@p0, 1, 1, 2, 'Posa', 0, 0, 0, 1)", _job);
            // The per-m2 price is set on the Posa row after the insert.
            Sql("UPDATE SpeseLavorazione SET prezzomq = 5 WHERE nomecommessa = @p0 AND descrspesa = 'Posa'", _job);
            // Labour of the job itself (item 0): 7.
            Sql("INSERT INTO SpeseLavorazione (nomecommessa, idversionecommessa, voce, numerostrutture, descrspesa, prezzo, isaddestimate) " +
                "VALUES (@p0, 1, 0, 1, 'Trasporto', 7, 1)", _job);
            // Sundry costs of item 1: 10% of (1000 + 50 + 150) into the total, a fixed 15 outside it.
            Sql("INSERT INTO SpeseVarie (nomecommessa, idversionecommessa, voce, descrspesa, percvoce, isaddtot) VALUES (@p0, 1, 1, 'Trasporto', 0.1, 1)", _job);
            Sql("INSERT INTO SpeseVarie (nomecommessa, idversionecommessa, voce, descrspesa, prezzofisso, isaddtot) VALUES (@p0, 1, 1, 'Bolli', 15, 0)", _job);
            Sql("INSERT INTO CommesseElementiScorporati (commessaid, tipo, descr) VALUES (@p0, 3, 'Maniglie')", com);
            string picture;
            // A 2 x 3 bitmap is stored as Base64 in the job record file under _dir/_job, where
            // GetBitmap decodes it back to that size.
            using (var bmp = new Bitmap(2, 3))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                picture = Convert.ToBase64String(ms.ToArray());
            }
            Directory.CreateDirectory(Path.Combine(_dir, _job));
            new XDocument(new XElement("FP_JOBRECORD", new XElement("picture", picture)))
                .Save(Path.Combine(_dir, _job, _job + "_jobrecord_01.XML"));

            var offer = new DBOffertaCliente(_job, 1);

            Assert.Equal("V1", offer.testataCommessa.nomeversione);
            Assert.Equal(_job, offer.statoCommessa.nomecommessa);
            Assert.Equal("Euro", offer.valutaBase.descr);
            Assert.True(offer.printValuta);
            Assert.Equal("Base", offer.configPrev.nome);
            Assert.Equal("Maniglie", Assert.Single(offer.Accessori).descr);
            Assert.Empty(offer.Vetri);
            Assert.Equal(new[] { 1, 2 }, offer.InfoVociCommessa.Select(x => x.voce));
            VociCommessa item = offer.InfoVociCommessa[0];
            // The bracketed dimensions are cut from the description, leaving the leading space.
            Assert.Equal(" Finestra", item.itemDescriptionNoDim);
            // 10 + 20 x 1.5 = 40 for Taglio, plus 5 x 2 x 2 = 20 for Posa, gives 60.
            Assert.Equal(60m, item.SpeseLavorazioneVoceTotal);
            // 0.1 x (1000 + 50 + 150) = 120 counts toward the total; the fixed 15 is kept apart.
            Assert.Equal(120m, item.SpeseVarieVoceTotalIncluse);
            Assert.Equal(15m, item.SpeseVarieVoceTotalEscluse);
            Assert.Equal(7m, offer.SpeseLavorazioneCommessaOnly);
            // The job's own 7 plus item 1's 60 gives 67.
            Assert.Equal(67m, offer.SpeseLavorazioneCommessaVociTotal);
            using (Image image = item.GetBitmap(offer.FullTempPathBitmap, false))
                Assert.Equal(new Size(2, 3), image.Size);
        }

        [Fact]
        public void OfferIntroAndClosingTexts()
        {
            // A random text type keeps these texts apart from other runs' rows.
            int tipo = new Random().Next(1000, 30000);
            Assert.True(QueryHandler.InsertIntroConcl("Cortese", "Gentile cliente", true, false, true, tipo));
            IntroConcl std = QueryHandler.getIntroSTD(tipo);
            Assert.Equal("Gentile cliente", std.testo);
            // The text is replaced and the default flag cleared, so no default is left for this
            // type.
            Assert.True(QueryHandler.UpdateIntroConclTestoIsDefaultById("Spettabile ditta", false, std.pkidIntroConcl));
            Assert.Equal(-1, QueryHandler.getIntroSTD(tipo).pkidIntroConcl);   // no default text left
            Assert.Equal("Spettabile ditta", Assert.Single(QueryHandler.getIntroduzioni(tipo)).testo);
            Assert.Empty(QueryHandler.getConclusioni(tipo));

            int sc = NewJob(1);
            Sql("INSERT INTO CommesseInOrdine (IDStatoCommesse) VALUES (@p0)", sc);
            // The intro is linked to the job's order row, found by job name.
            Assert.True(QueryHandler.UpdateIntroOfferta(std.pkidIntroConcl, QueryHandler.GetIdCommessaInOrdineByNomeCommessa(_job)));
            Assert.Equal("Spettabile ditta", QueryHandler.getIntroFromNomeCommessaOrdine(_job).testo);

            // Version 2 of the job gets a closing text, looked up again by name and version.
            Sql("INSERT INTO Commesse (nome, idversionecommessa) VALUES (@p0, 2)", _job);
            int com = QueryHandler.GetIdCommesseByNomeCommesseIdVersione(_job, 2);
            Assert.True(QueryHandler.UpdateConclPreventivoByIdCommesse("Distinti saluti", com));
            Assert.Equal("Distinti saluti", QueryHandler.getConclFromCommesse(_job, 2));
        }

        [Fact]
        public void SupplierOrdersDetailsAndDiscounts()
        {
            int sc = NewJob();
            int forn = Sql("INSERT INTO Fornitori (nome, citta) VALUES ('Vetreria Sud', 'Bari')");
            int idordine = new Random().Next(100000, 2000000000);
            Sql("INSERT INTO OrdiniFornitore (idordine, IdCommessa, fornitoreid, costo, sconto, descr) VALUES (@p0, @p1, @p2, 1000, 0.1, 'Ordine vetri')",
                idordine, sc, forn);
            const string det = "INSERT INTO DettaglioOrdini (idordine, tipo, codice, qtaordinata, costo, sconto1, sconto2) VALUES (@p0, @p1, @p2, 4, 100, @p3, @p4)";
            Sql(det, idordine, (int)DataBaseEnum.TipoElementoOrd.KIT_ACC_PZ, "M1", 10, 5);
            Sql(det, idordine, (int)DataBaseEnum.TipoElementoOrd.KIT_ACC_PZ, "M2", 0, 0);
            // The detail rows cover two piece fittings, one with both discounts and one with none,
            // and one profile with only the second discount.
            Sql(det, idordine, (int)DataBaseEnum.TipoElementoOrd.KIT_PROF, "P1", 0, 20);

            var byJob = new DBOrdineFornitore((int)DBOrdineFornitore.OrdFornType.Commessa, _job, null);
            Ordine ordine = Assert.Single(byJob.ListaOrdini);
            Assert.Equal(_job, ordine.nomeCommessa);
            // The order total of 1000 less 10% gives 900.
            Assert.Equal(900m, ordine.totaleOrdineScontato);
            Assert.Equal(new[] { "M1", "M2" }, ordine.ListaDettaglioAccessoriPezzo.Select(x => x.codice));
            // The discounts apply one after the other: 100 x 0.9 = 90, then 90 x 0.95 = 85.5; the
            // text shows both as "10 + 5".
            Assert.Equal(85.5m, ordine.ListaDettaglioAccessoriPezzo[0].costoScontato);
            Assert.Equal("10 + 5", ordine.ListaDettaglioAccessoriPezzo[0].scontoDettaglioString);
            Assert.Equal(100m, ordine.ListaDettaglioAccessoriPezzo[1].costoScontato);
            // A zero first discount is left out of the text, leaving "20".
            Assert.Equal("20", Assert.Single(ordine.ListaDettaglioProfili).scontoDettaglioString);
            Assert.Empty(ordine.ListaDettaglioVetri);
            Assert.Equal("Vetreria Sud", QueryHandler.getFornitoreById(ordine.fornitoreid).nome);

            // Of the three ids asked for, only the one that exists yields an order.
            var byId = new DBOrdineFornitore((int)DBOrdineFornitore.OrdFornType.ListaOrdini, "", new List<int> { idordine, -1, idordine + 1 });
            Assert.Equal(idordine, Assert.Single(byId.ListaOrdini).idordine);
            // All orders, with no job open.
            Assert.Contains(new DBOrdineFornitore((int)DBOrdineFornitore.OrdFornType.All, null, null).ListaOrdini, x => x.idordine == idordine);
        }

        [Fact]
        public void CeCertificateTestsAndDopNumbers()
        {
            string cert = "CE" + _job;
            int sc = NewJob();
            // The structure row names the certificate and lab that the CertificatiCe row is keyed
            // by.
            Sql("INSERT INTO Stato_Commesse_Strutture (stato_commesse_id, label, NumCertificato, Laboratorio) VALUES (@p0, 'A1', @p1, 'LAB')", sc, cert);
            Sql("INSERT INTO CertificatiCe (NumCertificato, Laboratorio, TipoApertura, DescrUso, AoC1) VALUES (@p0, 'LAB', 'Anta', 'Finestra', '3')", cert);
            Sql("INSERT INTO ProvaItt (IdDescr, Codice) VALUES ('Trasmittanza', @p0)", "UW" + _job);
            // The structure id is found from job name and label and then keys the test values.
            string id = QueryHandler.GetIdStruct(_job, "A1");
            // A structure's test value names its test by the test's code.
            Sql("INSERT INTO Stato_Commesse_Strutture_ValCe (StatoCommesseStrutture, IdProvaItt, Valore, VieneDaCe) VALUES (@p0, @p1, '1.3', 1)", id, "UW" + _job);

            GetJobCeObj jobCe = Assert.Single(QueryHandler.GetJobCe(id));
            Assert.Equal(cert, jobCe.NumCertificato);
            Assert.Equal("Anta", QueryHandler.GetCertifValueCe(cert).TipoApertura);
            TestsInfoObj test = Assert.Single(QueryHandler.GetTestsInfo(id));
            Assert.Equal("Trasmittanza", test.IdDescr);
            Assert.Equal("UW" + _job, test.IdProvaItt);
            Assert.Equal("1.3", test.Valore);
            Assert.Equal(1, test.VieneDaCe);
            Assert.Equal("3", Assert.Single(QueryHandler.GetCertifCeDataPerfAtt(id)).AOC1);
            Assert.Equal("", Assert.Single(QueryHandler.GetJobCe("0")).NumCertificato);   // no row: one empty entry
            Sql("INSERT INTO NormeMarcaturaCe (ModelloDichiarazione, Aoc, Norma) VALUES ('DoP-F', '3', @p0)", cert);
            Assert.Equal("DoP-F", QueryHandler.GetNormeMarcaturaCeObj(cert, "3").ModelloDichiarazione);

            // The DoP number is the year's counter (five digits) plus today's date; the counter moves on.
            string year = DateTime.Now.ToString("yyyy"), today = DateTime.Now.ToString("yyyy-MM-dd");
            // This year's counter row is removed so numbering starts again at 1.
            Sql("DELETE FROM DopCe WHERE Anno = @p0", year);
            Assert.Equal("00001-CPR-" + today, QueryHandler.GetAndUpdateJobNameDOP(_job));
            // A second call for the same job gives back its existing number and does not take a
            // new one.
            Assert.Equal("00001-CPR-" + today, QueryHandler.GetAndUpdateJobNameDOP(_job));
            Sql("INSERT INTO StatoCommesse (NomeCommessa) VALUES (@p0)", _job + "b");
            // A new job takes 00002, and the stored counter then stands at 00003, the next number
            // to hand out.
            Assert.Equal("00002-CPR-" + today, QueryHandler.GetAndUpdateJobNameDOP(_job + "b"));
            Assert.Equal("00003", QueryHandler.GetDopCe(year).ProgressivoCertPrest);
        }

        [Fact]
        public void StructureLibraryFileAndFolders()
        {
            // A relative path with backslashes: the job folder, a Porte subfolder and the file.
            string file = "\\" + _job + "\\Porte\\Porta1.str";
            Assert.Equal(1, QueryHandler.dalInsStrNames(file, "Porta", "Porta a battente", "F1"));
            string name, descr, flow = "";
            Assert.True(QueryHandler.dalGetStrName(file, out name, out descr));
            Assert.Equal("Porta", name);
            Assert.Equal("Porta a battente", descr);
            QueryHandler.dalGetStrFlussoProduttivo(file, ref flow);
            Assert.Equal("F1", flow);
            // The flag is false for .str files and true for .blk files in these tests.
            Assert.True(QueryHandler.dalUpdStrBlkUsesNumber(file, false, 7));
            Assert.Equal(7, QueryHandler.dalGetStrBlkUsesNumber(file, false));

            // Deleting the last file of a folder deletes the folders left empty.
            Assert.Equal(1, QueryHandler.dalDelStrNames(file));
            Assert.False(QueryHandler.dalGetStrName(file, out name, out descr));
            // A direct count shows that no folder row containing the job name is left in StrPath.
            using (var cn = new MySqlConnection(Db))
            {
                cn.Open();
                var cmd = new MySqlCommand("SELECT COUNT(*) FROM StrPath WHERE NomeFileDir LIKE @p0", cn);
                cmd.Parameters.AddWithValue("@p0", "%" + _job + "%");
                Assert.Equal(0L, cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void StructureFileWithApostropheSavedFoundAndDeleted()
        {
            // Names, description and flow all contain apostrophes, which have to survive the save,
            // the lookup and the delete.
            string file = "\\" + _job + "\\Porte\\Porta d'ingresso.str", name, descr, flow = "";
            Assert.Equal(1, QueryHandler.dalInsStrNames(file, "Porta d'ingresso", "Porta dell'atrio", "F1"));
            // Saving it again updates the same row.
            Assert.Equal(1, QueryHandler.dalInsStrNames(file, "Porta d'ingresso", "Porta dell'atrio", "F'2"));
            Assert.True(QueryHandler.dalGetStrName(file, out name, out descr));
            Assert.Equal("Porta d'ingresso", name);
            Assert.Equal("Porta dell'atrio", descr);
            QueryHandler.dalGetStrFlussoProduttivo(file, ref flow);
            Assert.Equal("F'2", flow);
            Assert.Equal(1, QueryHandler.dalDelStrNames(file));
            // Once the row is deleted, the key lookup returns 0.
            Assert.Equal(0, QueryHandler.dalGetStrPkId(file));
        }

        [Fact]
        public void BlockRenamedToApostropheNameFoundAndDeleted()
        {
            string old = "\\" + _job + "\\Maniglie\\Leva.blk", renamed = "\\" + _job + "\\Maniglie\\Leva d'angolo.blk", name, descr;
            long tipo, prm;
            int doorWin, ante;
            Assert.Equal(1, QueryHandler.dalInsBlkNames(old, "Leva", 1, 0, 2, 1, "Leva"));
            // The rename moves the row to the new path with the new name and description, so it is
            // found under the renamed path.
            Assert.Equal(1, QueryHandler.dalUpdBlkNames(old, renamed, "Leva d'angolo", 1, 0, 2, 1, "Leva dell'anta"));
            Assert.True(QueryHandler.dalGetBlkName(renamed, out name, out tipo, out doorWin, out prm, out ante, out descr));
            Assert.Equal("Leva d'angolo", name);
            Assert.Equal("Leva dell'anta", descr);
            Assert.Equal(1, QueryHandler.dalDelBlkNames(renamed));
            // A block first saved under such a name is found and deleted the same way.
            Assert.Equal(1, QueryHandler.dalInsBlkNames(renamed, "Leva d'angolo", 1, 0, 2, 1, ""));
            Assert.True(QueryHandler.dalGetBlkPkId(renamed) > 0);
            Assert.Equal(1, QueryHandler.dalDelBlkNames(renamed));
        }

        [Fact]
        public void ApostropheFileUsesNumberAndFavorite()
        {
            string str = "\\" + _job + "\\Porte\\Porta d'ingresso.str", blk = "\\" + _job + "\\Maniglie\\Leva d'angolo.blk";
            QueryHandler.dalInsStrNames(str, "Porta", "", "");
            QueryHandler.dalInsBlkNames(blk, "Leva", 1, 0, 2, 1, "");
            Assert.True(QueryHandler.dalUpdStrBlkUsesNumber(str, false, 7));
            Assert.True(QueryHandler.dalUpdStrBlkUsesNumber(blk, true, 3));
            Assert.Equal(7, QueryHandler.dalGetStrBlkUsesNumber(str, false));
            Assert.Equal(3, QueryHandler.dalGetStrBlkUsesNumber(blk, true));
            Assert.True(QueryHandler.dalUpdFavoriteStrBlk(str, false, 1));
            Assert.True(QueryHandler.dalUpdFavoriteStrBlk(blk, true, 1));
            // The favourite flag is read back by file name for both kinds, with _dir passed as the
            // base folder.
            Assert.Equal(1, QueryHandler.dalGetStrBlkFavoriteFromFilename(str, _dir, false, false));
            Assert.Equal(1, QueryHandler.dalGetStrBlkFavoriteFromFilename(blk, _dir, true, false));
        }

        [Fact]
        public void ApostropheFolderFoundAsRoot()
        {
            // A top-level folder whose name contains an apostrophe is still recognised as a root
            // for both kinds.
            string folder = _job + "'s";
            QueryHandler.dalInsStrNames(folder + "\\Porta.str", "Porta", "", "");
            QueryHandler.dalInsBlkNames(folder + "\\Leva.blk", "Leva", 1, 0, 2, 1, "");
            Assert.True(QueryHandler.dalGetStrRootLK(folder + "\\Porta.str"));
            Assert.True(QueryHandler.dalGetBlkRootLK(folder + "\\Leva.blk"));
        }

        [Fact]
        public void DlkitPhasesChecksAndNonConformities()
        {
            // The DLKit database (DLKIT.INI [MSADBDATAMANAGER]) through the OleDb stand-in: one SQLite file.
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"), "[MSADBDATAMANAGER]\nCONNECTION=Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=[PATH]/[MDB];Jet OLEDB:Database Password=[PASSWORD]\nPATH=" + _dir + "\nMDB=DLKIT.MDB\nPASSWORD=\n");
            // The schema and the rows go into DLKIT.MDB in the test folder in one script, with the
            // job name bound as @p0.
            DLKDataTests.Sql(_dir, DLKDataTests.Schema +
                "INSERT INTO COMMESSE (Codice, Nome, Descrizione, Cliente) VALUES ('C7', @p0, 'Serramenti', 'Rossi');" +
                "INSERT INTO STRUTTURE (Codice, Commessa, Etichetta) VALUES ('C7.1', 'C7', 'A1');" +
                "INSERT INTO CONTROLLIQUALITA (Commessa, Controllo, Nome, Descrizione, DescrizioneFase, Campionamento, FrequenzaCampionamento, PosizioneFase, PosizioneInFase) " +
                "VALUES ('C7', 2, 'Squadra', 'Diagonali', 'Assemblaggio', 'Ogni pezzo', 1, 2, 1), ('C7', 1, 'Taglio', 'Lunghezze', 'Taglio', 'A campione', 0.1, 1, 1);" +
                "INSERT INTO CONTROLLIQUALITAMAPPATI VALUES ('C7', 2, 'C7.1', 'C7.1');" +
                "INSERT INTO NONCONFORMITA VALUES (5, 'Fuori squadra', 'Diagonali diverse');" +
                "INSERT INTO CONTROLLOHANONCONFORMITA VALUES (2, 5);", _job);

            // The job is found by name, and its code C7 keys the checks.
            CommessaFasi job = QueryHandler.GetCommessaFasi(_job);
            Assert.Equal("C7", job.IdCommessa);
            Assert.Equal("Rossi", job.Cliente);
            List<FasiControlliCommessa> checks = QueryHandler.GetFasiControlliCommessa(job.IdCommessa);
            // Checks are ordered by phase position, so Taglio at position 1 comes before Squadra
            // at 2, although they were inserted the other way round.
            Assert.Equal(new[] { "Taglio", "Squadra" }, checks.Select(x => x.Nome));
            Assert.Equal(0.1, checks[0].FrequenzaCampionamento);
            Assert.Empty(checks[0].NonConformita);        // no non-conformity: no "none" choice either
            // The linked non-conformity comes first, followed by the extra "00OK00" entry.
            Assert.Equal(new[] { "Fuori squadra", "00OK00" }, checks[1].NonConformita.Select(x => x.Nome));
            // Only check 2 is mapped to the structure, which gives its label A1.
            FasiControlliStruttura item = Assert.Single(QueryHandler.GetFasiControlliStruttura(job.IdCommessa));
            Assert.Equal("A1", item.Etichetta);
            Assert.Equal(2, item.Controllo);
        }

        [Fact]
        public void DesignDatabaseReaderOverOdbc()
        {
            string serie = _job;
            // The series is given material 4, which both material lookups return, one as a number
            // and one as text.
            int ser = Sql("INSERT INTO Serie_Profili (Serie, IDMATERIALE) VALUES (@p0, 4)", serie);
            Sql("INSERT INTO Profili (SerieId, Codice, Descr, Separa) VALUES (@p0, 'P1', 'Telaio', 1)", ser);
            int sv = Sql("INSERT INTO Serie_Vetri (Serie) VALUES (@p0)", serie);
            Sql("INSERT INTO Vetri (SerieId, Codice, Descr) VALUES (@p0, 'V4', 'Vetrocamera 4-16-4')", sv);
            int brand = Sql("INSERT INTO Marca_Accessori (Marca) VALUES (@p0)", serie);
            int sa = Sql("INSERT INTO Serie_Accessori (MarcaID, Serie) VALUES (@p0, @p1)", brand, serie);
            Sql("INSERT INTO Accessori (SerieID, Codice, Descr) VALUES (@p0, 'F1', 'Maniglia')", sa);
            int cli = Sql("INSERT INTO Clienti (RagSoc) VALUES ('Verdi Spa')");
            int site = Sql("INSERT INTO Fp_codtabindirizzi (RagSoc) VALUES ('Cantiere Est')");
            int sc = Sql("INSERT INTO StatoCommesse (NomeCommessa, NomeCommOrdine, Ordine, IDCliente, IDCantiere, IdUnivoco) " +
                "VALUES (@p0, @p0, 1, @p1, @p2, 'U-77')", _job, cli, site);
            Sql("INSERT INTO CommesseInOrdine (IDStatoCommesse, DataOrdine) VALUES (@p0, '2024-03-04')", sc);
            Sql("INSERT INTO VociCommessa (nome, voce, label, serieprofili) VALUES (@p0, 1, 'A', @p1), (@p0, 2, 'B', @p1)", _job, serie);

            // The reader works over one static connection that must be opened first; the finally
            // block closes it even when an assert fails.
            FPProDBReader.OpenConnection();
            try
            {
                Assert.Equal("Telaio", FPProDBReader.SelectJobProfileDescription(serie, "P1"));
                Assert.True(FPProDBReader.SelectIsJobProfileSplitted(serie, "P1"));
                Assert.Equal("Vetrocamera 4-16-4", FPProDBReader.SelectJobItemGlassDescription(serie, "V4"));
                Assert.Equal("Maniglia", FPProDBReader.SelectJobFittingDescription(serie, serie, "F1"));
                Assert.Equal("", FPProDBReader.SelectJobFittingDescription(serie, serie, "F9"));
                // Customer and site names are joined with a slash.
                Assert.Equal("Verdi Spa/Cantiere Est", FPProDBReader.SelectJobCustomer(_job));
                DateTime ordered;
                Assert.True(FPProDBReader.SelectJobOrderDate(_job, out ordered));
                Assert.Equal(new DateTime(2024, 3, 4), ordered);
                Assert.Contains(_job, FPProDBReader.SelectJobInOrder());
                Assert.Equal(4, FPProDBReader.SelectSerieMaterialType(new[] { serie, "none" + serie })[serie]);
                Assert.Equal("4", FPProDBReader.SelectAllSeriesDescriptionMaterial()[serie]);
                Assert.Equal("U-77", FPProDBReader.GetUniqueJobID(_job));
                // Item B's series is the one stored on its VociCommessa row; SelectJobSerie
                // returns that series once, although both items use it.
                Assert.Equal(serie, FPProDBReader.SelectJobItemSerie(_job, "B"));
                Assert.Equal(new[] { serie }, FPProDBReader.SelectJobSerie(_job));
            }
            finally { FPProDBReader.CloseConnection(); }
        }
    }
}
