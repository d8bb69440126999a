/*
 * Reads and writes the binary .LST job list. Each item is a fixed-layout record, followed by its
 * numeric values and then its applied machinings. LoadFile turns these into FPProItemData entries
 * in LSTADataList, and SaveFile writes them back in the same order. GetFileVersion picks the
 * layout from the first 17 bytes: version 1 is LST_RECORD_OLD records with no header, and any
 * other version is LST_RECORD records after a 17-byte header kept in _fileVersion. While loading,
 * panels and glass get their sizes from SetMeasure, and profiles get theirs from a fixed index or
 * SetMeasureLSA, depending on the reader type passed to the constructor. SaveFile writes to the
 * temporary name and swaps it over the existing file, and both methods log exceptions instead of
 * throwing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DorraLor.Core.FPPro;
using FppLogManager;

namespace FppFileManager
{
    /// <summary>
    /// LST FILE RECORD (.LST)
    /// </summary>
    public class FppFileLSTA : FppFileObject
    {
        /// <summary>
        /// Length in bytes of the header at the start of versioned files. GetFileVersion reads this
        /// many bytes, LoadFile skips them once before the first LST_RECORD, and SaveFile writes
        /// _fileVersion in their place.
        /// </summary>
        private const int FILE_VERSION_LEN = 17;// dimensione campo che contiene la versione del file .LST (DLLVersion) - FileDataAndTime = FILE_VERSION_LEN -DLLVersion
        /// <summary>
        /// Marker searched for in the decoded header; when it is absent the file is treated as
        /// version 1, with LST_RECORD_OLD records starting at byte 0.
        /// </summary>
        private const string FILE_VERSION_TEXT = "FILE_VERSION"; //testo per riconoscere versione LST stringa 8 char == "FILE_VERSION"

        /// <summary>
        /// ElementType codes compared against every record. Items matching 8500 or 8510 get their
        /// own reader type and take their sizes from SetMeasure instead of from a single length
        /// value.
        /// </summary>
        private const int CM_PANNELLO = 8500;
        private const int CM_VETRO = 8510;
        private const int CM_OVALINA_DOGA = 8300;
        private const int CM_OVALINA_DOGA_TERMINALE = 8310;

        /// <summary>
        /// Position in Values read as the profile length for READER_FP3 items. Values is padded to
        /// 50 entries, so this index exists even when the file stores fewer values; the padding
        /// zero then gives a length of 0.
        /// </summary>
        private const int INDEX_VALUES_LENGTH = 12;
        /// <summary>
        /// Position in Values used by SetMeasureLSA as the length of READER_FP3_ARC items;
        /// positions 5 and 6 there give height and width.
        /// </summary>
        private const int INDEX_VALUES_LENGTH_ARC = 4;



        //lista match ID - CODICE con LST
        public List<FPProItemData> LSTADataList { get; set; }
        /// <summary>
        /// Distinct ItemNumber values met by LoadFile, in first-seen order: several records with
        /// the same item number add it once. SaveFile does not read this list.
        /// </summary>
        public List<Int32> ComputedItemsList { get; set; }


        /// <summary>
        /// Set by the caller. It decides isarc (0 for READER_FP3, 1 for READER_FP3_ARC), how a
        /// profile's length is derived, and the readerType given to items that are neither panel
        /// nor glass.
        /// </summary>
        private FPReaderType _readerType = FPReaderType.READER_FP3;

        /// <summary>
        /// Raw header text decoded by the last GetFileVersion call. SaveFile writes it back
        /// unchanged as the header of versioned files, which works because SaveFile calls
        /// GetFileVersion before writing.
        /// </summary>
        private string _fileVersion = string.Empty;

        //constructor
        public FppFileLSTA(FPReaderType readType)
        {
            // Both lists start empty. LoadFile appends to them without clearing, so loading twice
            // on one instance adds each record again.
            _readerType = readType;
            ComputedItemsList = new List<int>();
            LSTADataList = new List<FPProItemData>();
        }

        /// <summary>
        /// Check LST File Version
        /// determina in i dati nel FILE .LST dalla posizione 0 per la lettura della versione
        /// </summary>
        /// <param name="extFile">appendice del nome file da leggere .LST o .sL</param>
        /// <returns>versione del file che identifica la tipologia di contenuti</returns>
        private int GetFileVersion(string extFile)
        {                   
            // Default result: a missing file, a header without the marker, or any failure while
            // reading or parsing all end in version 1, because the assignment below never
            // completes in those cases.
            int _fileVers = 1;

            if (!File.Exists(FileName))
            {
                return _fileVers;
            }

            try
            {
                // The stream is opened only to read the header and is closed right after the read,
                // before any parsing, so LoadFile and SaveFile open the file again on their own.
                FileStream _fs = new FileStream(FileName, FileMode.Open);
                // ReadBytes returns fewer than 17 bytes for a shorter file and an empty array for
                // an empty one. The shorter text then either lacks the marker or fails in
                // Substring below, and both cases give version 1.
                byte[] versionBytes = new BinaryReader(_fs).ReadBytes(FILE_VERSION_LEN);
                // Decoded with Encoding.Default and stored in the field even when no marker is
                // found, so SaveFile always has some header text to write.
                _fileVersion = System.Text.Encoding.Default.GetString(versionBytes, 0, versionBytes.Length);

                _fs.Close();

                if (_fileVersion.Contains(FILE_VERSION_TEXT))
                {
                    // Contains accepts the marker anywhere in the 17 bytes, but the digits always
                    // come from positions 13 to 16. For example, a header whose last four
                    // characters are "0003" yields 3. Non-numeric characters make Convert throw,
                    // and the catch leaves the result at 1.
                    _fileVers = Convert.ToInt32(_fileVersion.Substring(13,4));                    
                }
                else
                {
                    _fileVers = 1;                    
                }               
            }
            catch (Exception ex)
            {
                // Only logged; the caller still receives 1 and carries on with the old layout.
                LogManager.WriteLogException("GetFileVersion EXCEPTION - " + ex.Message);
            }
            return _fileVers;
        }//get file version

        /// <summary>
        /// LOAD FILE .LST (loop over the data in file)
        /// </summary>
        public override void LoadFile()
        {
            // When the file is missing nothing is loaded, nothing is logged, and the lists keep
            // whatever they held.
            if (!File.Exists(FileName))
            {
                return;
            }
            try
            {
                // The version is read once and fixes the record layout for the whole file; the
                // branch below tests it again on every pass, but it never changes.
                int fileVers = GetFileVersion(_readerType.ToString());

                // The file is reopened from byte 0, so a versioned file's header has to be skipped
                // again below.
                FileStream _fs = new FileStream(FileName, FileMode.Open);

                // Scratch variables shared by every read in the loop below.
                int size = 0;
                byte[] recordBytes = new byte[size];
                BinaryReader lst = new BinaryReader(_fs);
                GCHandle handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);

                // Stays true until the header of a versioned file has been skipped, so the skip
                // happens exactly once, before the first record.
                bool readText = true;

                
                // Each pass reads one item: the fixed record, then ValuesNumber value entries,
                // then AppliedMachinings machining entries, in that order. Only these counts tell
                // where the next record starts, so a wrong count shifts every later read. The loop
                // leaves when a record read returns no bytes at the end of the file, or when an
                // exception jumps to the catch.
                while (true)
                {
                    // Version 1: LST_RECORD_OLD records start at byte 0, with no header.
                    if (fileVers == 1)
                    {
                        LogManager.WriteLogDebug("LoadFile - Init LST RECORD OLD");

                        LST_RECORD_OLD rec;
                        FPProItemData itemData = new FPProItemData();


                        // The record size comes from the marshalled struct layout, so the struct
                        // has to match the on-disk record byte for byte.
                        size = Marshal.SizeOf(typeof(LST_RECORD_OLD));
                        recordBytes = lst.ReadBytes(size);

                        //CHECK if there is data to process
                        if (recordBytes.Length == 0)
                        {
                            break;
                        }

                        // The bytes are pinned so the marshaller can copy them into the struct
                        // from a fixed address; the handle is released right after the copy.
                        handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                        rec = (LST_RECORD_OLD)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(LST_RECORD_OLD));
                        handle.Free();

                        // Keeps ComputedItemsList free of duplicates. List.Contains scans the
                        // whole list, so each record costs one pass over it.
                        if (!ComputedItemsList.Contains(rec.ItemNumber))
                        {
                            ComputedItemsList.Add(rec.ItemNumber);
                        }

                        //caricamento ItemData da LST RECORD
                        itemData.jobName = rec.JobName;
                        // This layout fills fewer item fields than the newer one: AddCheckSum,
                        // MachineName, Q3D_uniqueID, SingleCorrections, TreatmentCode,
                        // ExcludeFromDriverExport and PieceID are not set here. Class feeds both
                        // classe and classType, and ElementType feeds both ElementType and usage.
                        itemData.ExJobName = rec.ExJobName;
                        itemData.ExJobItem = rec.ExJobItem;
                        itemData.JobDescription = rec.JobDescription;
                        itemData.ExJobDescription = rec.ExJobDescription;
                        itemData.classe = rec.Class;
                        itemData.classType = rec.Class;
                        itemData.item = rec.ItemNumber;
                        itemData.ItemDescription = rec.ItemDescription;
                        itemData.Description = rec.ElementTypeDescription;
                        itemData.ItemLabel = rec.ItemLabel;
                        itemData.multiply = rec.Multiply;
                        itemData.externalTreatment = rec.ExternalColor;
                        itemData.internalTreatment = rec.InternalColor;
                        itemData.series = rec.Serie;
                        itemData.code = rec.Code;
                        itemData.AppliedMachinings = rec.AppliedMachinings;
                        itemData.Direction = rec.Direction;
                        itemData.dxfFile = rec.DXFFile;
                        itemData.ElementType = rec.ElementType;
                        itemData.ElementTypeDescription = rec.ElementTypeDescription;
                        itemData.id = rec.ID;
                        itemData.ProfileMirroring = rec.ProfileMirroring;
                        itemData.ThicknessDx = rec.ThicknessDX;
                        itemData.ThicknessSX = rec.ThicknessSX;
                        itemData.ValuesNumber = rec.ValuesNumber;
                        itemData.usage = rec.ElementType;

                        //check per Item PANNELLO o VETRO
                        //Item Pannello
                        if (rec.ElementType == CM_PANNELLO)
                        {
                            // Panels in this layout use the old ID as bar code, Multiply as
                            // quantity and the external colour as treatment. Other items get
                            // neither quantity, treatment nor bar code here.
                            itemData.readerType = FPReaderType.READER_FP3_PANNELLO;
                            itemData.barCode = itemData.id;

                            itemData.quantity = itemData.multiply;
                            itemData.treatment = itemData.externalTreatment;
                        }
                        //item vetro
                        else if (rec.ElementType == CM_VETRO)
                        {
                            // Glass is handled like a panel, only with its own reader type.
                            itemData.readerType = FPReaderType.READER_FP3_VETRO;
                            itemData.barCode = itemData.id;
                            itemData.quantity = itemData.multiply;
                            itemData.treatment = itemData.externalTreatment;
                        }
                        else
                        {
                            //other items
                            itemData.readerType = _readerType;
                        }


                        //values list
                        itemData.Values = new List<double>();
                        // Values and Machinings are always new lists, even when the counts are
                        // zero, so later steps can index and enumerate them.
                        itemData.Machinings = new List<App_Mac_Record>();

                        // isarc follows the instance's reader type, not the record; for any other
                        // reader type it is not set.
                        if (_readerType == FPReaderType.READER_FP3)
                        {
                            itemData.isarc = 0;
                        }
                        else if (_readerType == FPReaderType.READER_FP3_ARC)
                        {
                            itemData.isarc = 1;
                        }


                        //PREALLOCAZIONE LISTA
                        itemData.Values.Capacity = 50;
                        // Values are read in file order. Each entry has the marshalled size of
                        // long_double, and BitConverter turns the first 8 bytes of its array into
                        // a double in machine byte order.
                        for (int i = 0; i < rec.ValuesNumber; i++)
                        {
                            LogManager.WriteLogDebug("LoadFile - Init VALUES");

                            size = Marshal.SizeOf(typeof(long_double));
                            recordBytes = lst.ReadBytes(size);
                            handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                            long_double value = (long_double)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(long_double));
                            handle.Free();
                            itemData.Values.Add(System.BitConverter.ToDouble(value.value, 0));

                            LogManager.WriteLogDebug("LoadFile - End VALUES");
                        }

                        // Pads Values to 50 entries with zeros so fixed indexes such as 12 exist
                        // even for short records. For example, ValuesNumber 10 gives entries 0 to
                        // 9 from the file plus 40 zeros; with 50 or more values nothing is added.
                        for (int i = rec.ValuesNumber; i < 50; i++)
                        {
                            itemData.Values.Add(0);
                        }


                        //lunghezza profilo saldatura
                        if ((rec.ElementType != CM_PANNELLO) && (rec.ElementType != CM_VETRO))
                        {
                            // For profiles (neither panel nor glass), READER_FP3 takes the length
                            // straight from Values[12] without rounding. READER_FP3_ARC derives
                            // length, height and width in SetMeasureLSA, and any other reader type
                            // leaves length unset.
                            if (_readerType == FPReaderType.READER_FP3)
                            {
                                itemData.length = itemData.Values[INDEX_VALUES_LENGTH];
                            }
                            else if (_readerType == FPReaderType.READER_FP3_ARC)
                            {
                                SetMeasureLSA(itemData);
                            }
                        }
                        else
                        {
                            // Panels and glass get vertex count, ous, area, perimeter, height and
                            // length from SetMeasure, which relies on the padding above.
                            SetMeasure(itemData);
                        }//lunghezza





                        //lavorazioni - crea new temporary record lista
                        for (int i = 0; i < rec.AppliedMachinings; i++)
                        {
                            // One machining entry is read per AppliedMachinings, right after the
                            // values, and copied field by field into a new App_Mac_Record.
                            LogManager.WriteLogDebug("LoadFile - Init MACHININGS");

                            size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));
                            recordBytes = lst.ReadBytes(size);
                            handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                            APP_MAC_RECORD_LD objApp = (APP_MAC_RECORD_LD)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(APP_MAC_RECORD_LD));
                            handle.Free();

                            App_Mac_Record itemMachining = new App_Mac_Record();

                            itemMachining.Description = objApp.Description;
                            itemMachining.LinkedRecords = objApp.LinkedRecords;
                            itemMachining.MachineName = objApp.MachineName;
                            itemMachining.MachiningType = objApp.MachiningType;
                            itemMachining.Name = objApp.Name;
                            itemMachining.NeedQuote = objApp.NeedQuote;
                            itemMachining.ProfileMirroring = objApp.ProfileMirroring;
                            // Quotes are stored like values, as long_double entries whose first 8
                            // bytes form the double.
                            itemMachining.Quote1 = System.BitConverter.ToDouble(objApp.Quote1.value, 0);
                            itemMachining.Quote2 = System.BitConverter.ToDouble(objApp.Quote2.value, 0);
                            itemMachining.ReverseMachining = objApp.ReverseMachining;
                            // The stored sub-element code and series are not kept: a non-empty one
                            // is replaced by the item's own Code and Serie, and an empty one stays
                            // empty.
                            itemMachining.SubElementCode = (objApp.SubElementCode.Length > 0) ? rec.Code : "";
                            itemMachining.SubElementSerie = (objApp.SubElementSerie.Length > 0) ? rec.Serie : "";
                            itemMachining.VarName = objApp.VarName;

                            itemData.Machinings.Add(itemMachining);

                            LogManager.WriteLogDebug("LoadFile - End MACHININGS");
                        }//lavorazioni

                        // The item is added only after all its values and machinings have been
                        // read, so a failure in the middle leaves it out while earlier items stay
                        // in the list.
                        LSTADataList.Add(itemData);

                        LogManager.WriteLogDebug("LoadFile - End LST RECORD OLD");
                    }
                    else
                    {
                        //check file version for read.end of file - solo una volta
                        if (readText)
                        {
                            // Versioned files begin with the 17-byte header already parsed by
                            // GetFileVersion. It is read here only to move past it, and the bytes
                            // are discarded.
                            recordBytes = lst.ReadBytes(FILE_VERSION_LEN);

                            readText = false;
                        }

                        LogManager.WriteLogDebug("LoadFile - Init LST RECORD");

                        LST_RECORD rec;
                        FPProItemData itemData = new FPProItemData();


                        size = Marshal.SizeOf(typeof(LST_RECORD));
                        // Same end-of-file rule as the old layout: an empty read ends the loop.
                        recordBytes = lst.ReadBytes(size);

                        //CHECK if there is data to process
                        if (recordBytes.Length == 0)
                        {
                            break;
                        }

                        handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                        rec = (LST_RECORD)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(LST_RECORD));
                        handle.Free();

                        if (!ComputedItemsList.Contains(rec.ItemNumber))
                        {
                            ComputedItemsList.Add(rec.ItemNumber);
                        }

                        //caricamento ItemData da LST RECORD
                        itemData.jobName = rec.JobName;
                        // On top of the old layout's fields, this layout carries AddChecksum,
                        // ExcludeFromDriverExport, ID_NEW, MachineName, Q3D_uniqueID,
                        // SingleCorrections and TreatmentCode. The bar code here always comes from
                        // ID_NEW, for panels and glass too.
                        itemData.ExJobName = rec.ExJobName;
                        itemData.ExJobItem = rec.ExJobItem;
                        itemData.AddCheckSum = rec.AddChecksum;
                        itemData.JobDescription = rec.JobDescription;
                        itemData.ExJobDescription = rec.ExJobDescription;
                        itemData.Description = rec.ElementTypeDescription;
                        itemData.classe = rec.Class;
                        itemData.classType = rec.Class;
                        itemData.item = rec.ItemNumber;
                        itemData.ItemDescription = rec.ItemDescription;
                        itemData.ItemLabel = rec.ItemLabel;
                        itemData.multiply = rec.Multiply;
                        itemData.externalTreatment = rec.ExternalColor;
                        itemData.internalTreatment = rec.InternalColor;
                        itemData.series = rec.Serie;
                        itemData.code = rec.Code;
                        itemData.AppliedMachinings = rec.AppliedMachinings;
                        itemData.Direction = rec.Direction;
                        itemData.dxfFile = rec.DXFFile;
                        itemData.ElementType = rec.ElementType;
                        itemData.ElementTypeDescription = rec.ElementTypeDescription;
                        itemData.ExcludeFromDriverExport = rec.ExcludeFromDriverExport;
                        itemData.id = rec.ID;
                        itemData.barCode = rec.ID_NEW;
                        itemData.MachineName = rec.MachineName;
                        itemData.ProfileMirroring = rec.ProfileMirroring;
                        itemData.Q3D_uniqueID = rec.Q3D_uniqueID;
                        itemData.SingleCorrections = rec.SingleCorrections;
                        itemData.ThicknessDx = rec.ThicknessDX;
                        itemData.ThicknessSX = rec.ThicknessSX;
                        itemData.TreatmentCode = rec.TreatmentCode;
                        itemData.ValuesNumber = rec.ValuesNumber;
                        itemData.usage = rec.ElementType;
                        // Quantity is Multiply for every item in this layout, not only for panels
                        // and glass.
                        itemData.quantity = rec.Multiply;

                        if(_readerType == FPReaderType.READER_FP3)
                        {
                            itemData.isarc = 0;
                        }
                        else if(_readerType == FPReaderType.READER_FP3_ARC)
                        {
                            itemData.isarc = 1;
                        }

                        // PieceID prefers ID_NEW and falls back to ID when ID_NEW is the empty
                        // string.
                        if (rec.ID_NEW != string.Empty)
                        {
                            itemData.PieceID = rec.ID_NEW;
                        }
                        else
                        {
                            itemData.PieceID = rec.ID;
                        }


                        //values list
                        itemData.Values = new List<double>();
                        //PREALLOCAZIONE LISTA
                        itemData.Values.Capacity = 50;
                        // Same value reading and 50-entry padding as in the old layout. The
                        // padding must happen before the length step below, which indexes
                        // Values[12].
                        for (int i = 0; i < rec.ValuesNumber; i++)
                        {
                            LogManager.WriteLogDebug("LoadFile - Init VALUES");

                            size = Marshal.SizeOf(typeof(long_double));
                            recordBytes = lst.ReadBytes(size);
                            handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                            long_double value = (long_double)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(long_double));
                            handle.Free();
                            itemData.Values.Add(System.BitConverter.ToDouble(value.value, 0));

                            LogManager.WriteLogDebug("LoadFile - End VALUES");
                        }

                        //completamento lista valori a 50 val
                        for (int i = rec.ValuesNumber; i < 50; i++)
                        {
                            itemData.Values.Add(0);
                        }

                        itemData.quantity = rec.Multiply;

                        //lunghezza profilo saldatura
                        if ((rec.ElementType != CM_PANNELLO) && (rec.ElementType != CM_VETRO))
                        {
                            // Unlike the old layout, the length step runs before the panel and
                            // glass check. The outcome is the same, because panels and glass are
                            // excluded here and measured by SetMeasure below.
                            if (_readerType == FPReaderType.READER_FP3)
                            {
                                itemData.length = itemData.Values[INDEX_VALUES_LENGTH];
                            }
                            else if (_readerType == FPReaderType.READER_FP3_ARC)
                            {
                                SetMeasureLSA(itemData);
                            }
                        }//lunghezza

                        //check per Item PANNELLO o VETRO
                        //Item Pannello
                        if (rec.ElementType == CM_PANNELLO)
                        {
                            // Panel: sets reader type, quantity and external colour as treatment,
                            // then calls SetMeasure for area, perimeter and sizes; the bar code
                            // stays ID_NEW.
                            itemData.readerType = FPReaderType.READER_FP3_PANNELLO;
                            itemData.quantity = itemData.multiply;
                            itemData.treatment = itemData.externalTreatment;
                            SetMeasure(itemData);
                        }
                        //item vetro
                        else if (rec.ElementType == CM_VETRO)
                        {
                            // Glass gets the same treatment as a panel, with its own reader type.
                            itemData.readerType = FPReaderType.READER_FP3_VETRO;
                            itemData.quantity = itemData.multiply;
                            itemData.treatment = itemData.externalTreatment;
                            SetMeasure(itemData);
                        }
                        else
                        {
                            //other items
                            itemData.readerType = _readerType;
                        }


                        //lavorazioni - crea new temporary record lista
                        itemData.Machinings = new List<App_Mac_Record>();
                        // Machinings are read exactly as in the old layout, including replacing a
                        // non-empty sub-element code and series with the item's Code and Serie.
                        for (int i = 0; i < rec.AppliedMachinings; i++)
                        {
                            LogManager.WriteLogDebug("LoadFile - Init MACHININGS");

                            size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));
                            recordBytes = lst.ReadBytes(size);
                            handle = GCHandle.Alloc(recordBytes, GCHandleType.Pinned);
                            APP_MAC_RECORD_LD objApp = (APP_MAC_RECORD_LD)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(APP_MAC_RECORD_LD));
                            handle.Free();

                            App_Mac_Record itemMachining = new App_Mac_Record();

                            itemMachining.Description = objApp.Description;
                            itemMachining.LinkedRecords = objApp.LinkedRecords;
                            itemMachining.MachineName = objApp.MachineName;
                            itemMachining.MachiningType = objApp.MachiningType;
                            itemMachining.Name = objApp.Name;
                            itemMachining.NeedQuote = objApp.NeedQuote;
                            itemMachining.ProfileMirroring = objApp.ProfileMirroring;
                            itemMachining.Quote1 = System.BitConverter.ToDouble(objApp.Quote1.value, 0);
                            itemMachining.Quote2 = System.BitConverter.ToDouble(objApp.Quote2.value, 0);
                            itemMachining.ReverseMachining = objApp.ReverseMachining;
                            itemMachining.SubElementCode = (objApp.SubElementCode.Length > 0) ? rec.Code : "";
                            itemMachining.SubElementSerie = (objApp.SubElementSerie.Length > 0) ? rec.Serie : "";
                            itemMachining.VarName = objApp.VarName;

                            itemData.Machinings.Add(itemMachining);

                            LogManager.WriteLogDebug("LoadFile - End MACHININGS");
                        }//lavorazioni

                        // Added only once the whole item, values and machinings included, has been
                        // read.
                        LSTADataList.Add(itemData);

                        LogManager.WriteLogDebug("LoadFile - End LST RECORD");
                    }
                }//while

                // Reached only after the end-of-file break; an exception skips it and goes
                // straight to the log.
                _fs.Close();

            }
            catch (Exception ex)
            {
                // Any read or marshalling failure stops loading at that point. Items added before
                // it stay in LSTADataList, and no exception reaches the caller.
                LogManager.WriteLogException("LoadFile EXCEPTION LSTA - " + ex.Message);
            }
        }//load file

        /// <summary>
        /// Sets length, height and width of arc items from positions 4, 5 and 6 of Values, each
        /// rounded to a whole number. A position is used only when it is below ValuesNumber, so an
        /// item with 5 values gets a length but keeps its previous height and width.
        /// </summary>
        private void SetMeasureLSA(FPProItemData itemdata)
        {
            int number = itemdata.ValuesNumber;
            if (number > 0)
            {
                // The loop only picks out indexes 4, 5 and 6; for example, ValuesNumber 7 with
                // Values[4] = 1250.4 gives length 1250. Math.Round without a mode rounds halves to
                // even, so 1250.5 gives 1250 and 1251.5 gives 1252.
                for (int num = 0; num < number; num++)
                {
                    if (num == INDEX_VALUES_LENGTH_ARC)
                    {
                        itemdata.length = Math.Round(itemdata.Values.ElementAt(num), 0);
                    }
                    else if (num == 5)
                    {
                        //DIMA va bene cosi se conteggio gia fatto e arriva a 3 decimali
                        itemdata.height = Math.Round(itemdata.Values.ElementAt(num), 0);
                    }
                    else if (num == 6)
                    {
                        //DIMA va bene cosi se conteggio gia fatto e arriva a 3 decimali
                        itemdata.width = Math.Round(itemdata.Values.ElementAt(num), 0);
                    }
                }
            }
            else
            {
                // With no values the length is forced to 0. With 1 to 4 values, length, height and
                // width are all left as they were.
                itemdata.length = 0;
            }
        }

        /// <summary>
        /// Derives vertix, ous, area, perimeter, height and length for panels and glass from
        /// Values. How the values are read depends on whether Direction is T7 and on ValuesNumber.
        /// Errors are logged, not thrown.
        /// </summary>
        private void SetMeasure(FPProItemData itemdata)
        {
            try
            {
                // T7 items: vertix is (ValuesNumber - 4) / 3 with integer division, so 13 values
                // give 3 and 14 values also give 3.
                if (itemdata.Direction == (int)DirectionTypes.T7)
                {
                    itemdata.vertix = (itemdata.ValuesNumber - 4) / 3;
                    itemdata.ous = 2;
                }
                else if (itemdata.ValuesNumber > 4)
                {
                    // Other items with more than 4 values: vertix is (ValuesNumber - 2) / 2, so 10
                    // values give 4 and 11 values also give 4.
                    itemdata.vertix = (itemdata.ValuesNumber - 2) / 2;
                    itemdata.ous = 1;
                }
                else
                {
                    // Four values or fewer: a fixed vertix of 4 with ous 0.
                    itemdata.vertix = 4;
                    itemdata.ous = 0;
                }

                int number;
                // T7: the first four values, where present, are area, perimeter, height and
                // length, all rounded to whole numbers; later values are ignored here.
                if (itemdata.Direction == (int)DirectionTypes.T7)
                {
                    number = itemdata.ValuesNumber;

                    for (int num = 0; num < number; num++)
                    {
                        if (num == 0)
                        {
                            itemdata.area = Math.Round(itemdata.Values.ElementAt(num), 0);
                        }
                        else if (num == 1)
                        {
                            itemdata.perimeter = Math.Round(itemdata.Values.ElementAt(num), 0);
                        }
                        else if (num == 2)
                        {
                            itemdata.height = Math.Round(itemdata.Values.ElementAt(num), 0);
                        }
                        else if (num == 3)
                        {
                            itemdata.length = Math.Round(itemdata.Values.ElementAt(num), 0);
                        }
                    }

                }
                else
                {
                    short range = itemdata.ValuesNumber;
                    number = range;

                    // Exactly 4 values: same order as T7, but height and length keep 3 decimals,
                    // so 812.34567 becomes 812.346.
                    if (range == 4)
                    {
                        for (int num = 0; num < number; num++)
                        {
                            if (num == 0)
                            {
                                itemdata.area = Math.Round(itemdata.Values.ElementAt(num), 0);
                            }
                            else if (num == 1)
                            {
                                itemdata.perimeter = Math.Round(itemdata.Values.ElementAt(num), 0);
                            }
                            else if (num == 2)
                            {
                                itemdata.height = Math.Round(itemdata.Values.ElementAt(num), 3);
                            }
                            else if (num == 3)
                            {
                                itemdata.length = Math.Round(itemdata.Values.ElementAt(num), 3);
                            }
                        }
                    }
                    else
                    {
                        // Any other count, using 1-based positions: positions 1 and 2 are area and
                        // perimeter. Odd positions 3, 5, 7 and so on compete for LargMax, which
                        // becomes length, and even positions 4, 6, 8 and so on compete for
                        // AlteMax, which becomes height.
                        double LargMax = 0, AlteMax = 0, LargVal, AlteVal;

                        // Example: 8 values [a, p, 600, 400, 700, 350, 500, 900] give LargMax =
                        // max(600, 700, 500) = 700 and AlteMax = max(400, 350, 900) = 900. With 2
                        // values or fewer both stay 0, and with none area and perimeter are not
                        // touched either.
                        for (int num = 1; num <= number; num++)
                        {
                            if (num == 1)
                            {
                                itemdata.area = Math.Round(itemdata.Values.ElementAt(num - 1), 0);
                            }
                            else if (num == 2)
                            {
                                itemdata.perimeter = Math.Round(itemdata.Values.ElementAt(num - 1), 0);
                            }
                            else if (num == 3)
                            {
                                // Position 3 seeds LargMax, so it wins whenever all later odd
                                // positions are smaller.
                                LargMax = itemdata.Values.ElementAt(num - 1);
                            }
                            else if (num == 4)
                            {
                                AlteMax = itemdata.Values.ElementAt(num - 1);

                            }
                            else if ((num & 1) == 1 && num > 4)
                            {
                                // Odd positions from 5 on replace LargMax only when strictly
                                // larger, so equal values change nothing.
                                LargVal = itemdata.Values.ElementAt(num - 1);

                                if (LargVal > LargMax)
                                {
                                    LargMax = LargVal;
                                }
                            }
                            else if ((num & 1) == 0 && num > 4)
                            {
                                AlteVal = itemdata.Values.ElementAt(num - 1);

                                if (AlteVal > AlteMax)
                                {
                                    AlteMax = AlteVal;
                                }
                            }
                        }

                        // Unlike the T7 and 4-value cases, these two results are not rounded.
                        itemdata.height = AlteMax;
                        itemdata.length = LargMax;
                    }
                }
            }//try
            catch (Exception ex)
            {
                // Logged only; fields set before the failure keep their new values.
                LogManager.WriteLogException("SetMeasure EXCEPTION - " + ex.Message);
            }
        }//set measure

        /// <summary>
        /// Writes LSTADataList back in the layout of the file currently on disk: first to the
        /// temporary name, then swapped over the original. When the original file is missing,
        /// nothing is written.
        /// </summary>
        public override void SaveFile()
        {
            //controllo file esistente
            if (!File.Exists(FileName))
            {
                return;
            }


            //scrittura su file temp
            try
            {
                // The version is re-read from the existing file, which also refreshes
                // _fileVersion. Items are therefore saved in the layout the file has now, whatever
                // layout they were loaded from.
                int fileVers = GetFileVersion(_readerType.ToString());

                // FileMode.Create truncates any leftover temporary file from an earlier run.
                FileStream _fs = new FileStream(FileName_tmp, FileMode.Create);

                // Stays true until the header has been written. The header goes out just before
                // the first record, so an empty LSTADataList gives a file with no header, which
                // GetFileVersion then reads as version 1.
                bool writeText = true;

                foreach (FPProItemData data in LSTADataList)
                {
                    
                    // fileVers is the same for every item, so all records in the output share one
                    // layout.
                    switch(fileVers)
                    {
                        case 1:
                            {

                                LogManager.WriteLogDebug("SaveFile - Init LST RECORD OLD");

                                // Only the fields that LoadFile reads in the old layout are
                                // written; fields that exist only in the newer layout are dropped.
                                LST_RECORD_OLD rec = new LST_RECORD_OLD();

                                rec.JobName = data.jobName;
                                rec.ExJobName = data.ExJobName;
                                rec.ExJobItem = data.ExJobItem;
                                rec.JobDescription = data.JobDescription;
                                rec.ExJobDescription = data.ExJobDescription;
                                rec.Class = data.classe;
                                rec.ItemNumber = data.item;
                                rec.ItemDescription = data.ItemDescription;
                                rec.ItemLabel = data.ItemLabel;
                                rec.Multiply = data.multiply;
                                rec.ExternalColor = data.externalTreatment;
                                rec.InternalColor = data.internalTreatment;
                                rec.Serie = data.series;
                                rec.Code = data.code;
                                rec.AppliedMachinings = data.AppliedMachinings;
                                rec.Direction = data.Direction;
                                rec.DXFFile = data.dxfFile;
                                rec.ElementType = data.ElementType;
                                rec.ElementTypeDescription = data.ElementTypeDescription;
                                rec.ID = data.id;
                                rec.ProfileMirroring = data.ProfileMirroring;
                                rec.ThicknessDX = data.ThicknessDx;
                                rec.ThicknessSX = data.ThicknessSX;
                                rec.ValuesNumber = data.ValuesNumber;


                                // Each item gets a writer over the same stream, so records are
                                // appended at the stream's current position in list order.
                                BinaryWriter objWriter = new BinaryWriter(_fs);

                                // The struct is marshalled into unmanaged memory, copied to a byte
                                // array of the struct's size, and then written, giving the same
                                // byte layout that LoadFile reads back.
                                int size = Marshal.SizeOf(typeof(LST_RECORD_OLD));
                                IntPtr objBuffer = Marshal.AllocHGlobal(size);
                                Marshal.StructureToPtr(rec, objBuffer, true);
                                byte[] recordBytes = new byte[size];
                                Marshal.Copy(objBuffer, recordBytes, 0, size);
                                Marshal.FreeHGlobal(objBuffer);
                                objWriter.Write(recordBytes);

                                // Exactly ValuesNumber values are written, not the 50-entry padded
                                // list, so the count in the record still matches the entries that
                                // follow. Values must hold at least ValuesNumber entries.
                                for (int i = 0; i < data.ValuesNumber; i++)
                                {
                                    LogManager.WriteLogDebug("SaveFile - Init VALUES");

                                    double value = data.Values[i];
                                    long_double valueRecord = new long_double();
                                    valueRecord.value = System.BitConverter.GetBytes(value);
                                    size = Marshal.SizeOf(typeof(long_double));
                                    objBuffer = Marshal.AllocHGlobal(size);
                                    Marshal.StructureToPtr(valueRecord, objBuffer, true);
                                    recordBytes = new byte[size];
                                    Marshal.Copy(objBuffer, recordBytes, 0, size);
                                    Marshal.FreeHGlobal(objBuffer);
                                    objWriter.Write(recordBytes);

                                    LogManager.WriteLogDebug("SaveFile - End VALUES");
                                }

                                // Every machining in the list is written, while the record's count
                                // comes from AppliedMachinings. The two must agree, or the next
                                // load will misplace every later record.
                                foreach (var it in data.Machinings)
                                {
                                    LogManager.WriteLogDebug("SaveFile - Init MACHININGS");

                                    APP_MAC_RECORD_LD macRec = new APP_MAC_RECORD_LD();

                                    macRec.Description = it.Description;
                                    macRec.LinkedRecords = it.LinkedRecords;
                                    macRec.MachineName = it.MachineName;
                                    macRec.MachiningType = it.MachiningType;
                                    macRec.Name = it.Name;
                                    macRec.NeedQuote = it.NeedQuote;
                                    macRec.ProfileMirroring = it.ProfileMirroring;

                                    macRec.Quote1.value = System.BitConverter.GetBytes(it.Quote1);
                                    macRec.Quote2.value = System.BitConverter.GetBytes(it.Quote2);

                                    macRec.ReverseMachining = it.ReverseMachining;

                                    // Sub-element code and series longer than 9 characters are cut
                                    // to their first 9: a 12-character code keeps 9, while a
                                    // 9-character code is written whole.
                                    if (it.SubElementCode.Length > 8)
                                    {
                                        macRec.SubElementCode = it.SubElementCode.Substring(0, 9);
                                    }
                                    else
                                    {
                                        macRec.SubElementCode = it.SubElementCode;
                                    }
                                    //prima di scrivere modifica la lunghezza della stringa
                                    if (it.SubElementSerie.Length > 8)
                                    {
                                        macRec.SubElementSerie = it.SubElementSerie.Substring(0, 9);
                                    }
                                    else
                                    {
                                        macRec.SubElementSerie = it.SubElementSerie;
                                    }

                                    macRec.VarName = it.VarName;

                                    size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));
                                    objBuffer = Marshal.AllocHGlobal(size);
                                    Marshal.StructureToPtr(macRec, objBuffer, true);
                                    recordBytes = new byte[size];
                                    Marshal.Copy(objBuffer, recordBytes, 0, size);
                                    Marshal.FreeHGlobal(objBuffer);
                                    objWriter.Write(recordBytes);

                                    LogManager.WriteLogDebug("SaveFile - End MACHININGS");
                                }//lavorazioni

                                LogManager.WriteLogDebug("SaveFile - End LST RECORD OLD");
                            }
                            break;
                        // Any version other than 1 uses LST_RECORD and writes the header first.
                        default:
                            {

                                LogManager.WriteLogDebug("SaveFile - Init LST RECORD");

                                LST_RECORD rec = new LST_RECORD();

                                rec.JobName = data.jobName;
                                rec.ExJobName = data.ExJobName;
                                rec.ExJobItem = data.ExJobItem;
                                rec.AddChecksum = data.AddCheckSum;
                                rec.JobDescription = data.JobDescription;
                                rec.ExJobDescription = data.ExJobDescription;
                                rec.Class = data.classe;
                                rec.ItemNumber = data.item;
                                rec.ItemDescription = data.ItemDescription;
                                rec.ItemLabel = data.ItemLabel;
                                rec.Multiply = data.multiply;
                                rec.ExternalColor = data.externalTreatment;
                                rec.InternalColor = data.internalTreatment;
                                rec.Serie = data.series;
                                rec.Code = data.code;
                                rec.AppliedMachinings = data.AppliedMachinings;
                                rec.Direction = data.Direction;
                                rec.DXFFile = data.dxfFile;
                                rec.ElementType = data.ElementType;
                                rec.ElementTypeDescription = data.ElementTypeDescription;
                                rec.ExcludeFromDriverExport = data.ExcludeFromDriverExport;
                                rec.ID = data.id;
                                // The bar code is written as ID_NEW. PieceID is not written; the
                                // next load rebuilds it from ID_NEW or ID.
                                rec.ID_NEW = data.barCode;
                                rec.MachineName = data.MachineName;
                                rec.ProfileMirroring = data.ProfileMirroring;
                                rec.Q3D_uniqueID = data.Q3D_uniqueID;
                                rec.SingleCorrections = data.SingleCorrections;
                                rec.ThicknessDX = data.ThicknessDx;
                                rec.ThicknessSX = data.ThicknessSX;
                                rec.TreatmentCode = data.TreatmentCode;
                                rec.ValuesNumber = data.ValuesNumber;


                                BinaryWriter objWriter = new BinaryWriter(_fs);


                                // The header text captured by GetFileVersion is written once,
                                // ahead of the first record, so it precedes the records where
                                // LoadFile skips it.
                                if (writeText)
                                {
                                    objWriter.Write(_fileVersion.ToArray());

                                    writeText = false;
                                }

                                int size = Marshal.SizeOf(typeof(LST_RECORD));
                                IntPtr objBuffer = Marshal.AllocHGlobal(size);
                                Marshal.StructureToPtr(rec, objBuffer, true);
                                byte[] recordBytes = new byte[size];
                                Marshal.Copy(objBuffer, recordBytes, 0, size);
                                Marshal.FreeHGlobal(objBuffer);
                                objWriter.Write(recordBytes);

                                // As in the old layout, only ValuesNumber values follow the
                                // record.
                                for (int i = 0; i < data.ValuesNumber; i++)
                                {
                                    LogManager.WriteLogDebug("SaveFile - Init VALUES");

                                    double value = data.Values[i];
                                    long_double valueRecord = new long_double();
                                    valueRecord.value = System.BitConverter.GetBytes(value);
                                    size = Marshal.SizeOf(typeof(long_double));
                                    objBuffer = Marshal.AllocHGlobal(size);
                                    Marshal.StructureToPtr(valueRecord, objBuffer, true);
                                    recordBytes = new byte[size];
                                    Marshal.Copy(objBuffer, recordBytes, 0, size);
                                    Marshal.FreeHGlobal(objBuffer);
                                    objWriter.Write(recordBytes);

                                    LogManager.WriteLogDebug("SaveFile - End VALUES");
                                }

                                // Machinings are written exactly as in the old layout, including
                                // the 9-character cut of sub-element code and series.
                                foreach (var it in data.Machinings)
                                {
                                    LogManager.WriteLogDebug("SaveFile - Init MACHININGS");

                                    APP_MAC_RECORD_LD macRec = new APP_MAC_RECORD_LD();

                                    macRec.Description = it.Description;
                                    macRec.LinkedRecords = it.LinkedRecords;
                                    macRec.MachineName = it.MachineName;
                                    macRec.MachiningType = it.MachiningType;
                                    macRec.Name = it.Name;
                                    macRec.NeedQuote = it.NeedQuote;
                                    macRec.ProfileMirroring = it.ProfileMirroring;

                                    macRec.Quote1.value = System.BitConverter.GetBytes(it.Quote1);
                                    macRec.Quote2.value = System.BitConverter.GetBytes(it.Quote2);

                                    macRec.ReverseMachining = it.ReverseMachining;

                                    if (it.SubElementCode.Length > 8)
                                    {
                                        macRec.SubElementCode = it.SubElementCode.Substring(0, 9);
                                    }
                                    else
                                    {
                                        macRec.SubElementCode = it.SubElementCode;
                                    }
                                    //prima di scrivere modifica la lunghezza della stringa
                                    if (it.SubElementSerie.Length > 8)
                                    {
                                        macRec.SubElementSerie = it.SubElementSerie.Substring(0, 9);
                                    }
                                    else
                                    {
                                        macRec.SubElementSerie = it.SubElementSerie;
                                    }

                                    macRec.VarName = it.VarName;

                                    size = Marshal.SizeOf(typeof(APP_MAC_RECORD_LD));
                                    objBuffer = Marshal.AllocHGlobal(size);
                                    Marshal.StructureToPtr(macRec, objBuffer, true);
                                    recordBytes = new byte[size];
                                    Marshal.Copy(objBuffer, recordBytes, 0, size);
                                    Marshal.FreeHGlobal(objBuffer);
                                    objWriter.Write(recordBytes);

                                    LogManager.WriteLogDebug("SaveFile - End MACHININGS");
                                }//lavorazioni

                                LogManager.WriteLogDebug("SaveFile - End LST RECORD");
                            }
                            break;
                    }
                }//for lista data

                // The stream is closed before File.Replace, which moves the temporary file over
                // FileName and keeps the previous content as FileName_bck. If the writing above
                // throws, FileName itself is left as it was.
                _fs.Close();

                //swap file
                File.Replace(FileName_tmp, FileName, FileName_bck);
            }//try
            catch (Exception ex)
            {
                // Logged only; the caller gets no sign that the save failed.
                LogManager.WriteLogException("SaveFile EXCEPTION LSTA - " + ex.Message);
            }
        }
    }//LST
}//namespace
