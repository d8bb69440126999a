/*
 * Reads and writes a binary optimisation file made of one global header followed by repeating
 * profile blocks, each holding bar headers, each bar holding piece records, and each piece
 * followed by its numeric values and applied machinings. LoadFile walks that nesting by
 * marshalling fixed-size structs from byte buffers, builds a tree of Profile_Header, Bar_Header
 * and FPProItemData objects, and flattens the pieces into OPTADataList while counting cycle cuts.
 * While loading, each piece is enriched through QueryHandler database lookups and checked against
 * the shared Composti lists to count replaced compound components. SaveFile serialises the tree
 * back in the same order to a temporary file and swaps it in, and ReloadItems rebuilds the flat
 * list after the tree has been edited. QueryHandler is initialised by the constructor before any
 * load.
 */
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using FppLogManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace FppFileManager
{
    /// <summary>
    /// Holds two views of one loaded file: the ProfHeaders tree that SaveFile writes and the flat
    /// OPTADataList of pieces, which ReloadItems rebuilds from the tree.
    /// </summary>
    public class FppFileOPTA : FppFileObject
    {
        /// <summary>
        /// Decides the isarc flag given to each loaded piece; the constructor replaces this default
        /// with its argument.
        /// </summary>
        private FPReaderType _readerType = FPReaderType.READ_OPTA;//defecte

        /// <summary>
        /// Flat list of pieces in file order, profile by profile and bar by bar; the same pieces
        /// are also stored under the bar headers, and ReloadItems rebuilds this list from there.
        /// </summary>
        public List<FPProItemData>  OPTADataList { get; set; }
        /// <summary>
        /// Global header, created fresh by LoadFile; SaveFile reads its values, so a load has to
        /// come before a save.
        /// </summary>
        public OPT_Header OptHeader { get; set; }
        /// <summary>
        /// Total cuts counted by LoadFile: for each piece, piece multiply times bar Multiply, less
        /// the freeSpace credited for replaced components; reset to zero at the start of each load.
        /// </summary>
        public long OptCycleCut;
        /// <summary>
        /// Created empty on first read, so callers can add to it without a null check; if the
        /// setter stores null, the next get replaces it with a new list.
        /// </summary>
        public List<Profile_Header> ProfHeaders
        {
            get
            {
                if (_profHeaders == null)
                {
                    _profHeaders = new List<Profile_Header>();
                }
                return _profHeaders;
            }
            set { _profHeaders = value; }
        }
        List<Profile_Header> _profHeaders;

        #region INIT CLASS
        /// <summary>
        /// Uses the MySQL connection string when the configured DbType is MYSQL and the default one
        /// otherwise, then initialises QueryHandler with it so the lookups made during LoadFile
        /// have a database.
        /// </summary>
        public FppFileOPTA(FPReaderType readType)
        {
            string connDB;
            connDB = DorraLor.Core.FPPro.FPPDbConnIni.FPPro.ConnectionString;
            if (DorraLor.Core.FPPro.FPProIni.System.DbType == (int)EnumDbType.MYSQL)
                connDB = DorraLor.Core.FPPro.FPPDbConnIni.FPProMySql.ConnectionString;
            QueryHandler.InitQueryHandler(connDB, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

            _readerType = readType;
            // Only OPTADataList is created here; ProfHeaders is created lazily and OptHeader by
            // LoadFile.
            OPTADataList = new List<FPProItemData>();
        }
        #endregion

        /// <summary>
        /// FUNZIONE CHE CARICA UN FILE OPT
        /// Riempe ProfHeaders e OPTADataList con i dati del file opt. 
        /// </summary>
        public override void LoadFile(ref int barID)
        {
            // A missing file leaves every list and header as it was and raises nothing.
            if (!File.Exists(FileName))
                return;

            try
            {
                // Opened read-only with FileShare.Read, so other readers may open the file at the
                // same time.
                FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                // The compound lists are shared through Composti and are cleared before reading,
                // so entries left by an earlier load do not affect this load's replacement counts.
                Composti.listJumpCompound.Clear();
                Composti.listFakeCompound.Clear();
                Composti.listCompound.Clear();

                // OptCycleCut and freeSpace accumulate over the whole file; freeSpace is
                // subtracted only after the last profile is read.
                OptCycleCut = 0;
                int freeSpace = 0;

                LogManager.WriteLogDebug("LoadFile - Init OPT HEADER");
                OPT_HEADER_LD optHdrLd;
                // Each block is read as exactly Marshal.SizeOf bytes of its struct, so the file
                // layout must match these structs' marshalled sizes, in the same order SaveFile
                // writes them.
                int size = Marshal.SizeOf(typeof(OPT_HEADER_LD));
                byte[] bytes;

                BinaryReader br = new BinaryReader(fs);
                bytes = br.ReadBytes(size);

                // Pinning keeps the byte array fixed in memory while PtrToStructure copies it into
                // the struct; the handle is freed right after so the buffer is not left pinned.
                GCHandle gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                optHdrLd = (OPT_HEADER_LD)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject()
                                                                        , typeof(OPT_HEADER_LD));
                gcHandle.Free();

                // OptHeader is replaced by a new object on each load.
                OptHeader = new OPT_Header();
                OptHeader.FrontWaste = BitConverter.ToDouble(optHdrLd.FrontWaste.value, 0);
                OptHeader.EndWaste = BitConverter.ToDouble(optHdrLd.EndWaste.value, 0);
                OptHeader.PositioningWaste = BitConverter.ToDouble(optHdrLd.PositioningWaste.value, 0);
                OptHeader.BladeWaste = BitConverter.ToDouble(optHdrLd.BladeWaste.value, 0);
                OptHeader.PercUsed = BitConverter.ToDouble(optHdrLd.PercUsed.value, 0);
                OptHeader.PercReusable = BitConverter.ToDouble(optHdrLd.PercReusable.value, 0);
                OptHeader.PercScrap = BitConverter.ToDouble(optHdrLd.PercScrap.value, 0);

                // QueryHandler is initialised again, with the same choice of connection as the
                // constructor, before any lookups for the pieces.
                string connDB;
                connDB = DorraLor.Core.FPPro.FPPDbConnIni.FPPro.ConnectionString;
                if (DorraLor.Core.FPPro.FPProIni.System.DbType == (int)EnumDbType.MYSQL)
                    connDB = DorraLor.Core.FPPro.FPPDbConnIni.FPProMySql.ConnectionString;
                QueryHandler.InitQueryHandler(connDB, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);

                // The global header holds no profile count, so profile blocks are read until end
                // of file; the loop stops only when a profile header read returns no bytes at all.
                while (true)
                {

                    LogManager.WriteLogDebug("LoadFile - Init PROFILE HEADER");
                    size = Marshal.SizeOf(typeof(PROFILE_HEADER_LD));

                    bytes = br.ReadBytes(size);
                    if (bytes.Length == 0) { break; }

                    gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    PROFILE_HEADER_LD profLdHdr = (PROFILE_HEADER_LD)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(PROFILE_HEADER_LD));
                    gcHandle.Free();

                    // Copies the marshalled header into the managed Profile_Header; Serie and Code
                    // may later be overwritten by the first piece of each bar.
                    Profile_Header prfHeader = new Profile_Header();
                    prfHeader.BarLength = BitConverter.ToDouble(profLdHdr.BarLength.value, 0);
                    prfHeader.BarsNumber = profLdHdr.BarsNumber;
                    prfHeader.Code = profLdHdr.Code;
                    prfHeader.ExternalColor = profLdHdr.ExternalColor;
                    prfHeader.InternalColor = profLdHdr.InternalColor;
                    prfHeader.MBType = profLdHdr.MBType;
                    prfHeader.MultiBar = profLdHdr.MultiBar;
                    prfHeader.PercReusable = BitConverter.ToDouble(profLdHdr.PercReusable.value, 0);
                    prfHeader.PercScrap = BitConverter.ToDouble(profLdHdr.PercScrap.value, 0);
                    prfHeader.PercUsed = BitConverter.ToDouble(profLdHdr.PercUsed.value, 0);
                    prfHeader.RecordsNumber = profLdHdr.RecordsNumber;
                    prfHeader.ReusableScrap = BitConverter.ToDouble(profLdHdr.ReusableScrap.value, 0);
                    prfHeader.Serie = profLdHdr.Serie;

                    // RecordsNumber here counts the bar headers of this profile, so it must equal
                    // the number of bars that follow, or every later block is read at the wrong
                    // offset.
                    for (int i = 0; i < prfHeader.RecordsNumber; ++i)
                    {
                        LogManager.WriteLogDebug("LoadFile - Init BAR HEADER");
                        size = Marshal.SizeOf(typeof(BAR_HEADER_LD));

                        bytes = br.ReadBytes(size);

                        gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                        BAR_HEADER_LD barLdHdr = (BAR_HEADER_LD)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(BAR_HEADER_LD));
                        gcHandle.Free();

                        Bar_Header barHdr = new Bar_Header();
                        barHdr.BarLength = BitConverter.ToDouble(barLdHdr.BarLength.value, 0);
                        barHdr.MultiBar = barLdHdr.MultiBar;
                        barHdr.Multiply = barLdHdr.Multiply;
                        barHdr.RecordsNumber = barLdHdr.RecordsNumber;
                        barHdr.Residue = BitConverter.ToDouble(barLdHdr.Residue.value, 0);
                        barHdr.ShortBarFlag = barLdHdr.ShortBarFlag;
                        barHdr.Thickness = BitConverter.ToDouble(barLdHdr.Thickness.value, 0);
                        // barID is shared across all profiles and passed by reference, so it
                        // continues from the caller's value; starting at 0 with two profiles of 3
                        // and 2 bars gives ids 1 to 5, and the caller sees 5 afterwards.
                        barID++;
                        // The bar's RecordsNumber counts the piece records that follow its header.
                        for (int j = 0; j < barHdr.RecordsNumber; ++j)
                        {
                            LogManager.WriteLogDebug("LoadFile - Init LST RECORD");
                            size = Marshal.SizeOf(typeof(LST_RECORD));

                            bytes = br.ReadBytes(size);
                            gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                            LST_RECORD lstRecordLd = (LST_RECORD)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject()
                                                                        , typeof(LST_RECORD));
                            gcHandle.Free();

                            FPProItemData itemdata = new FPProItemData();
                            itemdata.jobName = lstRecordLd.JobName;
                            itemdata.ExJobName = lstRecordLd.ExJobName;
                            itemdata.ExJobItem = lstRecordLd.ExJobItem;
                            itemdata.AddCheckSum = lstRecordLd.AddChecksum;
                            itemdata.JobDescription = lstRecordLd.JobDescription;
                            itemdata.ExJobDescription = lstRecordLd.ExJobDescription;
                            itemdata.Description = lstRecordLd.ElementTypeDescription;
                            // The record's Class fills both classe and classType.
                            itemdata.classe = lstRecordLd.Class;
                            itemdata.classType = lstRecordLd.Class;
                            itemdata.item = lstRecordLd.ItemNumber;
                            itemdata.ItemDescription = lstRecordLd.ItemDescription;
                            itemdata.ItemLabel = lstRecordLd.ItemLabel;
                            itemdata.multiply = lstRecordLd.Multiply;
                            itemdata.externalTreatment = lstRecordLd.ExternalColor;
                            itemdata.internalTreatment = lstRecordLd.InternalColor;
                            itemdata.series = lstRecordLd.Serie;
                            itemdata.code = lstRecordLd.Code;
                            // The first piece of each bar sets the profile's Serie and Code, so
                            // the profile header ends with the values of the first piece of its
                            // last bar that has records; these values drive the fake and compound
                            // lookups below, CheckComponents and the header SaveFile writes.
                            if (j == 0)
                            {
                                prfHeader.Serie = lstRecordLd.Serie;
                                prfHeader.Code = lstRecordLd.Code;
                            }
                            itemdata.AppliedMachinings = lstRecordLd.AppliedMachinings;
                            itemdata.Direction = lstRecordLd.Direction;
                            itemdata.dxfFile = lstRecordLd.DXFFile;
                            itemdata.ElementType = lstRecordLd.ElementType;
                            itemdata.ElementTypeDescription = lstRecordLd.ElementTypeDescription;
                            itemdata.ExcludeFromDriverExport = lstRecordLd.ExcludeFromDriverExport;
                            itemdata.id = lstRecordLd.ID;
                            itemdata.barCode = lstRecordLd.ID_NEW;
                            itemdata.MachineName = lstRecordLd.MachineName;
                            itemdata.ProfileMirroring = lstRecordLd.ProfileMirroring;
                            itemdata.Q3D_uniqueID = lstRecordLd.Q3D_uniqueID;
                            itemdata.SingleCorrections = lstRecordLd.SingleCorrections;
                            itemdata.ThicknessDx = lstRecordLd.ThicknessDX;
                            itemdata.ThicknessSX = lstRecordLd.ThicknessSX;
                            itemdata.TreatmentCode = lstRecordLd.TreatmentCode;
                            itemdata.ValuesNumber = lstRecordLd.ValuesNumber;
                            itemdata.readerType = _readerType;
                            itemdata.usage = lstRecordLd.ElementType;
                            itemdata.SemiFinished = 0;
                            // BarLengthHeader comes from this bar's header, while the stock code
                            // lookup below passes the profile header's BarLength.
                            itemdata.BarLengthHeader = BitConverter.ToDouble(barLdHdr.BarLength.value, 0);
                            // The stock code is looked up per piece from the piece's serie and
                            // code, the names and colours of both treatments, and the profile's
                            // bar length.
                            itemdata.stock_code = QueryHandler.GetStockCodeProf(lstRecordLd.Serie, lstRecordLd.Code,
                                                        lstRecordLd.ExternalColor.name, lstRecordLd.InternalColor.name,
                                                        lstRecordLd.ExternalColor.color, lstRecordLd.InternalColor.color,
                                                        prfHeader.BarLength);
                            itemdata.BarsNumber = profLdHdr.BarsNumber;

                            // nSep stays -1 unless the database flag is read; -1 skips the
                            // component replacement block and is stored as Separa.
                            int nReplace = 0; //Profili sostituiti
                            int nSep = -1;
                            int index = -1;

                            // A match in listJumpCompound on "serie|code" removes that entry, so
                            // each entry skips component handling for one piece only; one entry
                            // for A|B skips the first A|B piece, and a second A|B piece is
                            // processed normally.
                            index = Composti.listJumpCompound.FindIndex(x => x == itemdata.series + "|" + itemdata.code);
                            if (index >= 0)
                            {
                                nSep = -1;
                                Composti.listJumpCompound.RemoveAt(index);
                            }
                            else
                            {
                                // When not jumped, the profile's serie|code is looked up in
                                // listFakeCompound; the components flag is read from the database
                                // only when it is absent, otherwise nSep stays -1.
                                index = Composti.listFakeCompound.FindIndex(x => x == prfHeader.Serie + "|" + prfHeader.Code);
                                if (index < 0)
                                    nSep = QueryHandler.GetAllComponentsFlag(itemdata.series, itemdata.code);
                            }
                            //semilavorati torrette
                            if (itemdata.ExcludeFromDriverExport == 1)
                            {
                                // An ExcludeFromDriverExport of 1 gives SemiFinished 0; every
                                // other value, including 0, gives 1.
                                itemdata.SemiFinished = 0;
                            }
                            else
                            {
                                itemdata.SemiFinished = 1;
                            }

                            itemdata.Separa = nSep;
                            if (nSep >= 0)
                            {

                                // listCompound entries match by substring, so any entry containing
                                // the profile's serie|code qualifies; each match is split on '|'
                                // and its first two parts name the profile passed to
                                // ReplaceProfile.
                                List<string> compounds = Composti.listCompound.Where(x => x.Contains(prfHeader.Serie + "|" + prfHeader.Code)).ToList();
                                //Ho già sentito il composto nella lista
                                if (compounds.Count > 0)
                                {
                                    foreach (string comp in compounds)
                                    {
                                        List<String> strings = new List<String>(comp.Split('|'));
                                        // A non-negative return from ReplaceProfile counts as one
                                        // replacement; negative returns are ignored.
                                        int newlen = QueryHandler.ReplaceProfile(strings[0], strings[1]);
                                        if (newlen >= 0)
                                        {
                                            nReplace++;
                                        }
                                    }
                                }
                                else
                                {
                                    // With no matching entry in listCompound, the components are
                                    // fetched from the database for the piece's own series and
                                    // code and each one is replaced in the same way.
                                    List<Componenti> components = QueryHandler.FindComponents(itemdata.series, itemdata.code);
                                    foreach (Componenti c in components)
                                    {
                                        int newlen = QueryHandler.ReplaceProfile(c.profSerie, c.profCode);
                                        if (newlen >= 0)
                                        {
                                            nReplace++;
                                        }
                                    }
                                }
                            }

                            // Each replaced component frees cuts in proportion to the bar and
                            // piece multipliers. For example, bar Multiply 2, piece multiply 3 and
                            // 2 replacements add 12 to freeSpace, while OptCycleCut gains 6 cuts.
                            freeSpace += barHdr.Multiply * itemdata.multiply * nReplace;
                            OptCycleCut += ((int)itemdata.multiply * barHdr.Multiply);

                            // valori
                            itemdata.Machinings = new List<App_Mac_Record>();
                            // Pre-sized for the fixed 50 value slots.
                            itemdata.Values = new List<Double>(50);
                            // Reads exactly ValuesNumber values, each as its own long_double block
                            // placed directly after the record.
                            for (int k = 0; k < lstRecordLd.ValuesNumber; ++k)
                            {
                                LogManager.WriteLogDebug("LoadFile - Init VALUES");
                                size = Marshal.SizeOf(typeof(long_double));

                                bytes = br.ReadBytes(size);

                                gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

                                long_double longDouble = (long_double)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject()
                                                                                , typeof(long_double));
                                gcHandle.Free();
                                itemdata.Values.Add(BitConverter.ToDouble(longDouble.value, 0));
                                
                                LogManager.WriteLogDebug("LoadFile - End VALUES");
                            }
                            // Pads with zeros up to 50 entries, so Values always has at least 50
                            // items; 14 values read gives 36 zeros appended, and a ValuesNumber
                            // above 50 adds nothing and leaves a longer list.
                            for (int k = lstRecordLd.ValuesNumber; k < 50; ++k)
                            {
                                itemdata.Values.Add(0);
                            }
                            itemdata.length = barHdr.BarLength;
                            // BarNum and quantity are both MultiBar times Multiply cast to short;
                            // MultiBar 2 and Multiply 3 give 6.
                            itemdata.BarNum = (short)(barHdr.MultiBar * barHdr.Multiply);
                            itemdata.quantity = (short)(barHdr.MultiBar * barHdr.Multiply);
                            itemdata.MultiBar = barHdr.MultiBar;
                            itemdata.Residue = barHdr.Residue;
                            itemdata.BarId = barID;
                            itemdata.PieceMolt = lstRecordLd.Multiply;
                            // Index 12 always exists because of the padding above; when 12 or
                            // fewer values were read, PieceLen is 0.
                            itemdata.PieceLen = itemdata.Values.ElementAt(12);
                            itemdata.PercReusable = prfHeader.PercReusable;
                            itemdata.PercScrap = prfHeader.PercScrap;
                            itemdata.PercUsed = prfHeader.PercUsed;
                            itemdata.ReusableScrap = prfHeader.ReusableScrap;
                            // A non-empty ID_NEW becomes PieceID; only the empty string falls back
                            // to ID.
                            if (lstRecordLd.ID_NEW != "")
                            {
                                itemdata.PieceID = lstRecordLd.ID_NEW;
                            }
                            else
                            {
                                itemdata.PieceID = lstRecordLd.ID;
                            }

                            // Only READ_OPTA and READ_LOP set isarc, to 0 and 1; any other reader
                            // type leaves it at its default.
                            if (_readerType == FPReaderType.READ_OPTA)
                            {
                                itemdata.isarc = 0;
                            }
                            else if (_readerType == FPReaderType.READ_LOP)
                            {
                                itemdata.isarc = 1;
                            }
                            // Machinings
                            for (int k = 0; k < lstRecordLd.AppliedMachinings; ++k)
                            {
                                LogManager.WriteLogDebug("LoadFile - Init MACHININGS");
                                // AppliedMachinings gives the number of APP_MAC_RECORD_LD blocks,
                                // which come after the values, so the record's two counts decide
                                // where the next record starts.
                                size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));

                                bytes = br.ReadBytes(size);


                                gcHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                                APP_MAC_RECORD_LD appMacLdRecord = (APP_MAC_RECORD_LD)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject()
                                                                        , typeof(APP_MAC_RECORD_LD));
                                gcHandle.Free();

                                App_Mac_Record app_mac_record = new App_Mac_Record();
                                app_mac_record.Description = appMacLdRecord.Description;
                                app_mac_record.LinkedRecords = appMacLdRecord.LinkedRecords;
                                app_mac_record.MachineName = appMacLdRecord.MachineName;
                                app_mac_record.MachiningType = appMacLdRecord.MachiningType;
                                app_mac_record.Name = appMacLdRecord.Name;
                                app_mac_record.NeedQuote = appMacLdRecord.NeedQuote;
                                app_mac_record.ProfileMirroring = appMacLdRecord.ProfileMirroring;
                                app_mac_record.Quote1 = BitConverter.ToDouble(appMacLdRecord.Quote1.value, 0);
                                app_mac_record.Quote2 = BitConverter.ToDouble(appMacLdRecord.Quote2.value, 0);
                                app_mac_record.ReverseMachining = appMacLdRecord.ReverseMachining;
                                // The file's SubElement text is only tested for being non-empty;
                                // when it is, the piece's own Code and Serie are stored in place
                                // of that text.
                                app_mac_record.SubElementCode = appMacLdRecord.SubElementCode.Length > 0 ? lstRecordLd.Code : "";
                                app_mac_record.SubElementSerie = appMacLdRecord.SubElementSerie.Length > 0 ? lstRecordLd.Serie : "";
                                app_mac_record.VarName = appMacLdRecord.VarName;
                                itemdata.Machinings.Add(app_mac_record);
                                LogManager.WriteLogDebug("LoadFile - End MACHININGS");
                            }

                            // The piece is stored both under its bar and in the flat list, in file
                            // order.
                            barHdr.Items.Add(itemdata);
                            OPTADataList.Add(itemdata);
                            
                            LogManager.WriteLogDebug("LoadFile - End LST RECORD");
                        }
                        // The bar is attached to its profile only after all its pieces are read.
                        prfHeader.BarHeaders.Add(barHdr);
                        
                        LogManager.WriteLogDebug("LoadFile - End BAR HEADER");
                    }

                    // CheckComponents runs once per profile, after all its bars, with the Serie
                    // and Code left by the first pieces.
                    QueryHandler.CheckComponents(prfHeader.Serie, prfHeader.Code);
                    // ProfHeaders and OPTADataList are not cleared by LoadFile, so loading twice
                    // on the same object appends the second file after the first.
                    ProfHeaders.Add(prfHeader);
                    
                    LogManager.WriteLogDebug("LoadFile - End PROFILE HEADER");
                }

                fs.Close();
                LogManager.WriteLogDebug("LoadFile - End OPT HEADER");
                // Freed cuts are subtracted once, after the whole file; 40 counted cuts and 12
                // freed give 28.
                OptCycleCut -= freeSpace;

            }
            catch (Exception ex)
            {
                // Any read or marshal failure is logged and swallowed; the headers and lists keep
                // what was added before it, and OptCycleCut is not reduced by freeSpace.
                LogManager.WriteLogException("LoadFile EXCEPTION OPTA - " + ex.Message);
            }

        }

        /// <summary>
        /// Funzione che salva un file OPT
        /// </summary>
        public override void SaveFile()
        {
            // Saving needs the original file to exist because it is replaced rather than created;
            // if it is absent nothing is written.
            if (!File.Exists(FileName))
                return;
            try
            {
                // Writes to FileName_tmp first, so the original stays intact until the whole tree
                // has been written.
                FileStream fs = new FileStream(FileName_tmp, FileMode.Create);

                LogManager.WriteLogDebug("SaveFile - Init OPT HEADER");

                // Each struct is filled field by field, marshalled into unmanaged memory, copied
                // back into a managed byte array and written, giving the same byte layout LoadFile
                // reads.
                int size = Marshal.SizeOf(typeof(OPT_HEADER_LD));
                byte[] bytes = new byte[size];

                BinaryWriter bw = new BinaryWriter(fs);

                OPT_HEADER_LD optHdrLd = new OPT_HEADER_LD();
                optHdrLd.BladeWaste.value = BitConverter.GetBytes(OptHeader.BladeWaste);
                optHdrLd.EndWaste.value = BitConverter.GetBytes(OptHeader.EndWaste);
                optHdrLd.FrontWaste.value = BitConverter.GetBytes(OptHeader.FrontWaste);
                optHdrLd.PercReusable.value = BitConverter.GetBytes(OptHeader.PercReusable);
                optHdrLd.PercScrap.value = BitConverter.GetBytes(OptHeader.PercScrap);
                optHdrLd.PercUsed.value = BitConverter.GetBytes(OptHeader.PercUsed);
                optHdrLd.PositioningWaste.value = BitConverter.GetBytes(OptHeader.PositioningWaste);

                IntPtr ptr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(optHdrLd, ptr, true);
                Marshal.Copy(ptr, bytes, 0, size);
                Marshal.FreeHGlobal(ptr);
                bw.Write(bytes);

                // Block order mirrors LoadFile: profile header, then its bars, then each bar's
                // pieces, then each piece's values and machinings.
                foreach (Profile_Header prf in ProfHeaders)
                {
                    LogManager.WriteLogDebug("SaveFile - Init PROFILE HEADER");

                    PROFILE_HEADER_LD profHdrLd = new PROFILE_HEADER_LD();

                    profHdrLd.BarLength.value = BitConverter.GetBytes(prf.BarLength);
                    profHdrLd.BarsNumber = prf.BarsNumber;
                    // Code and Serie longer than 8 characters are cut with Substring(0, 9); a
                    // 12-character code keeps its first 9, and values of 8 or fewer are written
                    // unchanged.
                    if (prf.Code.Length > 8)
                    {
                        profHdrLd.Code = prf.Code.Substring(0, 9);
                    }
                    else
                    {
                        profHdrLd.Code = prf.Code;
                    }
                    profHdrLd.ExternalColor = prf.ExternalColor;
                    profHdrLd.InternalColor = prf.InternalColor;
                    profHdrLd.MBType = prf.MBType;
                    profHdrLd.MultiBar = prf.MultiBar;
                    profHdrLd.PercReusable.value = BitConverter.GetBytes(prf.PercReusable);
                    profHdrLd.PercScrap.value = BitConverter.GetBytes(prf.PercScrap);
                    profHdrLd.PercUsed.value = BitConverter.GetBytes(prf.PercUsed);
                    // RecordsNumber is written from the stored field rather than BarHeaders.Count,
                    // so it must equal the number of bars written below for LoadFile to read the
                    // file back in step.
                    profHdrLd.RecordsNumber = prf.RecordsNumber;
                    profHdrLd.ReusableScrap.value = BitConverter.GetBytes(prf.ReusableScrap);
                    if (prf.Serie.Length > 8)
                    {
                        profHdrLd.Serie = prf.Serie.Substring(0, 9);
                    }
                    else
                    {
                        profHdrLd.Serie = prf.Serie;
                    }

                    size = Marshal.SizeOf(typeof(PROFILE_HEADER_LD));
                    ptr = Marshal.AllocHGlobal(size);
                    Marshal.StructureToPtr(profHdrLd, ptr, true);
                    bytes = new byte[size];
                    Marshal.Copy(ptr, bytes, 0, size);
                    Marshal.FreeHGlobal(ptr);
                    bw.Write(bytes);

                    foreach (Bar_Header barHdr in prf.BarHeaders)
                    {
                        LogManager.WriteLogDebug("SaveFile - Init BAR HEADER");

                        BAR_HEADER_LD barHdrLd = new BAR_HEADER_LD();

                        barHdrLd.BarLength.value = BitConverter.GetBytes(barHdr.BarLength);
                        barHdrLd.MultiBar = barHdr.MultiBar;
                        barHdrLd.Multiply = barHdr.Multiply;
                        // In the same way, this RecordsNumber must equal Items.Count for the bar.
                        barHdrLd.RecordsNumber = barHdr.RecordsNumber;
                        barHdrLd.Residue.value = BitConverter.GetBytes(barHdr.Residue);
                        barHdrLd.ShortBarFlag = barHdr.ShortBarFlag;
                        barHdrLd.Thickness.value = BitConverter.GetBytes(barHdr.Thickness);

                        size = Marshal.SizeOf(typeof(BAR_HEADER_LD));
                        ptr = Marshal.AllocHGlobal(size);
                        Marshal.StructureToPtr(barHdrLd, ptr, true);
                        bytes = new byte[size];
                        Marshal.Copy(ptr, bytes, 0, size);
                        Marshal.FreeHGlobal(ptr);
                        bw.Write(bytes);

                        foreach (FPProItemData item in barHdr.Items)
                        {
                            LogManager.WriteLogDebug("SaveFile - Init LST RECORD");

                            LST_RECORD lstRcrd = new LST_RECORD();
                            lstRcrd.JobName = item.jobName;
                            lstRcrd.ExJobName = item.ExJobName;
                            lstRcrd.ExJobItem = item.ExJobItem;
                            lstRcrd.AddChecksum = item.AddCheckSum;
                            lstRcrd.JobDescription = item.JobDescription;
                            lstRcrd.ExJobDescription = item.ExJobDescription;
                            lstRcrd.Class = item.classe;
                            lstRcrd.ItemNumber = item.item;
                            lstRcrd.ItemDescription = item.ItemDescription;
                            lstRcrd.ItemLabel = item.ItemLabel;
                            lstRcrd.Multiply = item.multiply;
                            lstRcrd.ExternalColor = item.externalTreatment;
                            lstRcrd.InternalColor = item.internalTreatment;
                            lstRcrd.Serie = item.series;
                            lstRcrd.Code = item.code;
                            lstRcrd.AppliedMachinings = item.AppliedMachinings;
                            lstRcrd.Direction = item.Direction;
                            lstRcrd.DXFFile = item.dxfFile;
                            lstRcrd.ElementType = item.ElementType;
                            lstRcrd.ElementTypeDescription = item.ElementTypeDescription;
                            lstRcrd.ExcludeFromDriverExport = item.ExcludeFromDriverExport;
                            lstRcrd.ID = item.id;
                            // barCode goes back into ID_NEW, the reverse of the mapping in
                            // LoadFile.
                            lstRcrd.ID_NEW = item.barCode;
                            lstRcrd.MachineName = item.MachineName;
                            lstRcrd.ProfileMirroring = item.ProfileMirroring;
                            lstRcrd.Q3D_uniqueID = item.Q3D_uniqueID;
                            lstRcrd.SingleCorrections = item.SingleCorrections;
                            lstRcrd.ThicknessDX = item.ThicknessDx;
                            lstRcrd.ThicknessSX = item.ThicknessSX;
                            lstRcrd.TreatmentCode = item.TreatmentCode;
                            // ValuesNumber decides how many values are written below; the zero
                            // padding LoadFile added beyond it is not saved.
                            lstRcrd.ValuesNumber = item.ValuesNumber;

                            size = Marshal.SizeOf(typeof(LST_RECORD));
                            ptr = Marshal.AllocHGlobal(size);
                            Marshal.StructureToPtr(lstRcrd, ptr, true);
                            byte[] bytes1 = new byte[size];
                            Marshal.Copy(ptr, bytes1, 0, size);
                            Marshal.FreeHGlobal(ptr);
                            bw.Write(bytes1);

                            // Values must hold at least ValuesNumber items; after a load it always
                            // does.
                            for (int i = 0; i < item.ValuesNumber; ++i)
                            {
                                double val = item.Values[i];

                                LogManager.WriteLogDebug("SaveFile - Init VALUES");

                                long_double longDouble = new long_double();
                                longDouble.value = BitConverter.GetBytes(val);

                                size = Marshal.SizeOf(typeof(long_double));
                                ptr = Marshal.AllocHGlobal(size);
                                Marshal.StructureToPtr(longDouble, ptr, true);
                                byte[] bytes2 = new byte[size];
                                Marshal.Copy(ptr, bytes2, 0, size);
                                Marshal.FreeHGlobal(ptr);
                                bw.Write(bytes2);
                                
                                LogManager.WriteLogDebug("SaveFile - End VALUES");
                            }

                            // Every entry in Machinings is written, while LoadFile reads as many
                            // as the AppliedMachinings field written above, so the two have to
                            // agree.
                            foreach (App_Mac_Record appMacRcrd in item.Machinings)
                            {
                            LogManager.WriteLogDebug("SaveFile - Init MACHININGS");

                            APP_MAC_RECORD_LD appMacRcrdLd = new APP_MAC_RECORD_LD();

                            appMacRcrdLd.Description = appMacRcrd.Description;
                            appMacRcrdLd.LinkedRecords = appMacRcrd.LinkedRecords;
                            appMacRcrdLd.MachineName = appMacRcrd.MachineName;
                            appMacRcrdLd.MachiningType = appMacRcrd.MachiningType;
                            appMacRcrdLd.Name = appMacRcrd.Name;
                            appMacRcrdLd.NeedQuote = appMacRcrd.NeedQuote;
                            appMacRcrdLd.ProfileMirroring = appMacRcrd.ProfileMirroring;
                            appMacRcrdLd.Quote1.value = BitConverter.GetBytes(appMacRcrd.Quote1);
                            appMacRcrdLd.Quote2.value = BitConverter.GetBytes(appMacRcrd.Quote2);
                            appMacRcrdLd.ReverseMachining = appMacRcrd.ReverseMachining;
                                // Sub-element code and serie get the same over-8 test and
                                // 9-character cut as the profile header.
                                if (appMacRcrd.SubElementCode.Length > 8)
                                {
                                    appMacRcrdLd.SubElementCode = appMacRcrd.SubElementCode.Substring(0, 9);
                                }
                                else
                                {
                                    appMacRcrdLd.SubElementCode = appMacRcrd.SubElementCode;
                                }
                                if (appMacRcrd.SubElementSerie.Length > 8)
                                {
                                    appMacRcrdLd.SubElementSerie = appMacRcrd.SubElementSerie.Substring(0, 9);
                                }
                                else
                                {
                                    appMacRcrdLd.SubElementSerie = appMacRcrd.SubElementSerie;
                                }
                                appMacRcrdLd.VarName = appMacRcrd.VarName;

                                size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));
                                ptr = Marshal.AllocHGlobal(size);
                                Marshal.StructureToPtr(appMacRcrdLd, ptr, true);
                                byte[] bytesApp = new byte[size];
                                Marshal.Copy(ptr, bytesApp, 0, size);
                                Marshal.FreeHGlobal(ptr);
                                bw.Write(bytesApp);
                                
                                LogManager.WriteLogDebug("SaveFile - End MACHININGS");
                            }
                            LogManager.WriteLogDebug("SaveFile - End LST RECORD");
                        }
                        LogManager.WriteLogDebug("SaveFile - End BAR HEADER");
                    }
                    LogManager.WriteLogDebug("SaveFile - End PROFILE HEADER");
                }

                // The stream is closed before File.Replace so the temporary file is not held open;
                // Replace moves it over FileName and keeps the previous file as FileName_bck.
                fs.Close();
                File.Replace(FileName_tmp, FileName, FileName_bck);
                LogManager.WriteLogDebug("SaveFile - End OPT HEADER");
            }
            catch (Exception ex)
            {
                // Failures are only logged; if writing stops before Replace, FileName keeps its
                // previous content.
                LogManager.WriteLogException("SaveFile EXCEPTION OPTA - " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds OPTADataList from the ProfHeaders tree in profile, bar, piece order, so pieces
        /// added to or removed from the tree show in the flat list.
        /// </summary>
        public override void ReloadItems()
        {

            try
            {
                // Clearing first keeps repeated calls from adding the same pieces twice.
                OPTADataList.Clear();
                foreach (Profile_Header prf in ProfHeaders)
                {
                    foreach (Bar_Header barHdr in prf.BarHeaders)
                    {
                        foreach (FPProItemData item in barHdr.Items)
                        {
                            OPTADataList.Add(item);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("ReloadItems EXCEPTION - " + ex.Message);
            }
        }
    }
}
