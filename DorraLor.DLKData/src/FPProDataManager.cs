#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DorraLor.Core.FPPro;
using Device = DorraLor.Core.Device;

#endregion

namespace DorraLor.DLKData
{
    /// <summary>
    /// Contiene le informazioni dei datafiles di FPPro
    /// </summary>
    internal class FPProDataManager : DLKitDataSource
    {
        #region \ Private constants, variables and enums \

        /// <summary>
        /// Orientation kinds with Italian labels attached through MGDescription. The constructor
        /// passes one of them to ExtractOrientationIdentifier together with the matching line of
        /// FP_PRO.MSG. Arch has no such line and always takes its letter from Translator.
        /// </summary>
        private enum FPProJobOrientationType
        {
            [MGDescription("Non Identificata")]
            Unknown = 0,
            [MGDescription("Orizzontale")]
            Horizontal = 1,
            [MGDescription("Verticale")]
            Vertical = 2,
            [MGDescription("Obliqua")]
            Oblique = 3,
            [MGDescription("Arco")]
            Arch = 4
        }

        /// <summary>
        /// Profile model that also keeps the raw record id of an LST or LSA row and the number
        /// parsed from it. GetJobProductionItemProfile sets ExtendedCode, and
        /// GetJobProductionItemComponent compares ID with each JID piece id to attach this
        /// profile's code to the matching component.
        /// </summary>
        private class FPProJobProductionItemProfile : JobProductionItemProfile
        {
            #region \ Private constants, variables and enums \

            /// <summary>
            /// Raw id string, stored so that ID can be recomputed each time the string changes.
            /// </summary>
            private string _extendedCode = string.Empty;
            /// <summary>
            /// Stays 0 until ExtendedCode is first assigned; after that it holds the parsed number,
            /// or -1 when the code has the wrong shape.
            /// </summary>
            private int _id;

            #endregion

            #region \ Internal properties \

            /// <summary>
            /// Setting this property is the only way to change ID, so once the setter has run the
            /// two values always agree.
            /// </summary>
            internal string ExtendedCode
            {
                get { return _extendedCode; }
                set
                {
                    _extendedCode = value;
                    _id = ExtractJobItemElementID(_extendedCode);
                }
            }

            /// <summary>
            /// -1 means the dotted pattern was not found, and 0 means ExtendedCode was never
            /// assigned.
            /// </summary>
            internal int ID
            {
                get { return _id; }
            }

            #endregion

            #region \ Private methods \

            /// <summary>
            /// Reads the second dotted group of a code made of two digits, four digits and two
            /// digits, each followed by a dot, with anything after the last dot. For "12.0345.07.A"
            /// the id group is "0345" and the result is 345. "1.0345.07.A", or a code without the
            /// third dot, gives -1. A null code makes Regex.Match throw, and the catch turns that
            /// into -1 as well.
            /// </summary>
            private int ExtractJobItemElementID(string code)
            {
                int id = -1;
                try
                {
                    // The pattern is anchored at both ends, so a code with extra characters before
                    // the first group never matches. The captured group has exactly four digits,
                    // so int.Parse cannot overflow here.
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^\d{2}\.(?<id>\d{4})\.\d{2}\..*$");
                    System.Text.RegularExpressions.Match rm = r.Match(code);
                    if (rm.Success)
                        id = int.Parse(rm.Groups["id"].Value);
                }
                catch
                {
                    id = -1;
                }
                return id;
            }

            #endregion
        }

        /// <summary>
        /// Length of every full code used here. Job codes are six barcode characters plus "000000".
        /// Item codes are six characters, a two-digit item number and "0000". Element codes are
        /// barcodes cut to this length. GetJobProduction and the glass, panel and profile builders
        /// reject codes shorter than this.
        /// </summary>
        private const short MinCodeLen = 12;
        private const string JobItemImageExtension = ".bmp";
        /// <summary>
        /// Default orientation letters, used when FP_PRO.MSG is not read or has too few lines.
        /// </summary>
        private const char HorizontalOrientationIdentifier = 'L';
        private const char VerticalOrientationIdentifier = 'H';
        private const char ObliqueOrientationIdentifier = 'O';
        private const char ArchOrientationIdentifier = 'A';

        /// <summary>
        /// Fractions rather than percentages, because the constructor divides the FPProIni values
        /// by 100. Both stay 0 if the constructor throws before it assigns them, and then gasket
        /// and linear lengths get no correction.
        /// </summary>
        private readonly double _gasketCorrection;
        private readonly double _linearFittingsCorrection;

        private readonly object MsgTranslate;

        /// <summary>
        /// These start from the default letters. The constructor replaces them only when FP_PRO.MSG
        /// exists and has at least 908 lines. ExtractJobItemElementOrientation compares barcode
        /// characters with these fields, not with the constants.
        /// </summary>
        private readonly char _horizontalOrientationIdentifier = HorizontalOrientationIdentifier;
        private readonly char _verticalOrientationIdentifier = VerticalOrientationIdentifier;
        private readonly char _obliqueOrientationIdentifier = ObliqueOrientationIdentifier;
        private readonly char _archOrientationIdentifier = ArchOrientationIdentifier;

        #endregion

        #region \ Constructor & destructor \

        /// <summary>
        /// Reads the configuration once and swallows every exception. If the start path, FP_PRO.MSG
        /// or a Translator call fails, the fields keep whatever values were assigned up to that
        /// point and the rest keep their defaults.
        /// </summary>
        public FPProDataManager()
        {
            try
            {
                // Ottengo le informazioni di configurazione del DataFile di FPPRO
                DirectoryInfo directoryInfo = new DirectoryInfo(FPProIni.System.StartPath);

                // The double cast keeps the division fractional, so a setting of 5 gives 0.05.
                _gasketCorrection = (double)FPProIni.General.GasketsCorrection / 100;
                _linearFittingsCorrection = (double)FPProIni.General.LinearFittingsCorrection / 100;
                // Without the start directory the message file is not read, and all four letters
                // keep their defaults.
                if (directoryInfo.Exists)
                {
                    // FP_PRO.MSG is read line by line, and the lines at indexes 905, 906 and 907
                    // are taken as the horizontal, vertical and oblique labels.
                    string filePath = Path.Combine(directoryInfo.FullName, "FP_PRO.MSG");
                    string[] MsgArray = File.ReadAllLines(filePath);
                    // At least 908 lines are needed for index 907 to exist. A shorter file leaves
                    // all four letters at their defaults, the arch letter included.
                    if (MsgArray.Length >= 908)
                    {
                        // A non-blank label gives its first non-space character. A blank one falls
                        // back to the letter Translator returns for the default.
                        if (!ExtractOrientationIdentifier(FPProJobOrientationType.Horizontal, MsgArray[905], out _horizontalOrientationIdentifier))
                            _horizontalOrientationIdentifier = Translator.TranslateOrientationHorizontal(HorizontalOrientationIdentifier);

                        if (!ExtractOrientationIdentifier(FPProJobOrientationType.Vertical, MsgArray[906], out _verticalOrientationIdentifier))
                            _verticalOrientationIdentifier = Translator.TranslateOrientationVertical(VerticalOrientationIdentifier);

                        if (!ExtractOrientationIdentifier(FPProJobOrientationType.Oblique, MsgArray[907], out _obliqueOrientationIdentifier))
                            _obliqueOrientationIdentifier = Translator.TranslateOrientationOblique(ObliqueOrientationIdentifier);

                        // Arch has no message line, so when the file is long enough its letter
                        // always comes from Translator.
                        _archOrientationIdentifier = Translator.TranslateOrientationArch(ArchOrientationIdentifier);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the first character after trimming: "  Xyz" gives 'X' and true. Null, empty and
        /// all-whitespace labels return false with the out value set to '\0', which the constructor
        /// then replaces.
        /// </summary>
        private bool ExtractOrientationIdentifier(FPProJobOrientationType orientation, string orientationLabel, out char orientationIdentifier)
        {
            orientationIdentifier = '\0';
            if (!string.IsNullOrEmpty(orientationLabel))
            {
                orientationLabel = orientationLabel.Trim();
                if (!string.IsNullOrEmpty(orientationLabel))
                {
                    orientationIdentifier = orientationLabel[0];
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region \ Private methods \

        #region * Get Job(s) Code *

        /// <summary>
        /// Keeps the first six barcode characters and pads them with six zeros, so "123456789012"
        /// gives "123456000000". A null barcode, or one shorter than six characters, makes
        /// Substring throw, and the caller then gets an empty string.
        /// </summary>
        private string ExtractJobCode(string barCode)
        {
            try
            {
                return string.Format("{0}000000", barCode.Substring(0, 6));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a 12-character item code from the first six characters of the job code and the
        /// item number padded to two digits. Job "123456000000" with item 7 gives "123456070000".
        /// An item number of 100 or more gives three digits and a 13-character code. A job code
        /// shorter than six characters gives an empty string.
        /// </summary>
        private string ExtractJobItemCode(string jobCode, int idItem)
        {
            try
            {
                return string.Format("{0}{1:D2}0000", jobCode.Substring(0, 6), idItem);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Cuts a barcode to MinCodeLen characters. Null or empty input gives an empty string. A
        /// shorter barcode comes back unchanged, so callers that need a full code compare its
        /// length with MinCodeLen themselves.
        /// </summary>
        private string ExtractJobItemElementCode(string barCode)
        {
            try
            {
                if (string.IsNullOrEmpty(barCode)) return string.Empty;
                if (barCode.Length < MinCodeLen) return barCode;
                return barCode.Substring(0, MinCodeLen);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only a barcode of exactly 19 characters (MinCodeLen + 7) carries an orientation letter,
        /// at index 16 (MinCodeLen + 4); any other length gives Unknown. A letter that matches
        /// neither the horizontal nor the vertical identifier maps to Both, and that includes the
        /// oblique and arch letters. Every caller first gets a non-empty code from the same
        /// barcode, so barCode is not null here.
        /// </summary>
        private JobOrientationType ExtractJobItemElementOrientation(string barCode)
        {
            if (barCode.Length == MinCodeLen + 7)
            {
                char orientation = barCode[MinCodeLen + 4];
                if (orientation == _horizontalOrientationIdentifier) return JobOrientationType.Horizontal;
                if (orientation == _verticalOrientationIdentifier) return JobOrientationType.Vertical;
                return JobOrientationType.Both;
            }

            return JobOrientationType.Unknown;
        }

        /// <summary>
        /// Finds the job's code. For LiteNET_200 the code is the unique job id from the database
        /// followed by six zeros, and GetJobProduction accepts it only if that id has at least six
        /// characters. Otherwise the first LST, LSA, GLS and PAN records are tried in that order.
        /// The first record that belongs to this job and has a barcode of at least six characters
        /// supplies the code through ExtractJobCode. An empty result means no source matched.
        /// </summary>
        private string GetFPProJobCode(string jobName, Device.AladdinHardLock.FPProVersion fpProVersion)
        {
            if (fpProVersion == DorraLor.Core.Device.AladdinHardLock.FPProVersion.LiteNET_200)
            {
                //per versione DEMO
                return string.Format("{0}000000", Core.FPPro.FPProDBReader.GetUniqueJobID(jobName));
            }

            {
                FPProLstItemData writeTag = new FPProLstItemData();
                // Only the first record of each file type is read; if it does not qualify, the
                // next file type is tried. GetLstFirst gets 0 here and 1 in GetFPProLstItemData.
                FPProFileReader.GetLstFirst(jobName, ref writeTag, 0);
                if (writeTag.jobName.Length > 0 && writeTag.jobName == jobName && writeTag.barCode.Length >= 6)
                {
                    return ExtractJobCode(writeTag.barCode);
                }
            }

            {
                FPProLsaItemData writeTag = new FPProLsaItemData();
                FPProFileReader.GetLsaFirst(jobName, ref writeTag);
                if (writeTag.jobName.Length > 0 && writeTag.jobName == jobName && writeTag.barCode.Length >= 6)
                {
                    return ExtractJobCode(writeTag.barCode);
                }
            }

            {
                FPProGlsItemData writeTag = new FPProGlsItemData();
                FPProFileReader.GetGlsFirst(jobName, ref writeTag);
                if (writeTag.jobName.Length > 0 && writeTag.jobName == jobName && writeTag.barCode.Length >= 6)
                {
                    return ExtractJobCode(writeTag.barCode);
                }
            }

            {
                FPProPanItemData writeTag = new FPProPanItemData();
                FPProFileReader.GetPanFirst(jobName, ref writeTag);
                if (writeTag.jobName.Length > 0 && writeTag.jobName == jobName && writeTag.barCode.Length >= 6)
                {
                    return ExtractJobCode(writeTag.barCode);
                }
            }

            return string.Empty;
        }

        #endregion

        #region * Get Job(s) Info *

        /// <summary>
        /// Collects the job's structure records with the reader's cursor pattern. GetJobInfoFirst
        /// fills tag and returns a cursor value. Each GetJobInfoNext takes that value and returns
        /// the next one, and a value of 0 or less ends the loop. Only records whose jobName equals
        /// the requested name are kept. If the first record does not match, nothing more is read
        /// and the array is empty. The record filled by the call that ends the loop is still
        /// checked and may be added.
        /// </summary>
        public override FPProJobItemData[] GetFPProJobItemsData(string jobName)
        {
            List<FPProJobItemData> jobItems = new List<FPProJobItemData>();

            {
                FPProJobItemData tag = new FPProJobItemData();
                int count = FPProFileReader.GetJobInfoFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    jobItems.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetJobInfoNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            jobItems.Add(tag);
                        }
                    }
                }
            }

            return jobItems.ToArray();
        }

        /// <summary>
        /// Delegates to FPProDBReader without opening or closing the connection, unlike GetJobs and
        /// SaveJobWithName.
        /// </summary>
        public Dictionary<string, string> GetFPProSerie()
        {
            return Core.FPPro.FPProDBReader.SelectAllSeriesDescriptionMaterial();
        }

        /// <summary>
        /// Returns the series the database links to one structure label of the job.
        /// GetJobProductionItemInfo runs the same query for each structure's Serie.
        /// </summary>
        public string GetFPProSerieStruttura(string jobName, string label)
        {
            return Core.FPPro.FPProDBReader.SelectJobItemSerie(jobName, label);
        }

        /// <summary>
        /// Returns the series used across the whole job, again without managing the connection.
        /// </summary>
        public List<string> GetFPProSerieStruttureCommessa(string jobName)
        {
            return Core.FPPro.FPProDBReader.SelectJobSerie(jobName);
        }

        #endregion

        #region * Get Job(s) Piece(s) *

        /// <summary>
        /// Same cursor loop and job-name filter as GetFPProJobItemsData, applied to LST records,
        /// which GetJobProductionItemProfile turns into linear profiles.
        /// </summary>
        private FPProLstItemData[] GetFPProLstItemData(string jobName)
        {
            List<FPProLstItemData> components = new List<FPProLstItemData>();

            {
                FPProLstItemData tag = new FPProLstItemData();
                int count = FPProFileReader.GetLstFirst(jobName, ref tag, 1);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetLstNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        /// <summary>
        /// LSA records, which GetJobProductionItemProfile turns into non-linear profiles with a
        /// height and a width. They are gathered with the same first/next loop.
        /// </summary>
        private FPProLsaItemData[] GetFPProLsaItemData(string jobName)
        {
            List<FPProLsaItemData> components = new List<FPProLsaItemData>();

            {
                FPProLsaItemData tag = new FPProLsaItemData();
                int count = FPProFileReader.GetLsaFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetLsaNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        /// <summary>
        /// GLS records for GetJobProductionItemGlass. Only records whose jobName matches are
        /// returned.
        /// </summary>
        private FPProGlsItemData[] GetFPProGlsItemData(string jobName)
        {
            List<FPProGlsItemData> components = new List<FPProGlsItemData>();

            {
                FPProGlsItemData tag = new FPProGlsItemData();
                int count = FPProFileReader.GetGlsFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetGlsNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        /// <summary>
        /// PAN records for GetJobProductionItemPanel, gathered with the same loop.
        /// </summary>
        private FPProPanItemData[] GetFPProPanItemData(string jobName)
        {
            List<FPProPanItemData> components = new List<FPProPanItemData>();

            {
                FPProPanItemData tag = new FPProPanItemData();
                int count = FPProFileReader.GetPanFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetPanNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        #endregion

        #region * Get Job(s) Accessory(s) *

        /// <summary>
        /// FIT records. GetJobProductionItemFitting and GetJobStockProductionFitting both call
        /// this, so a full import reads the FIT data twice.
        /// </summary>
        private FPProFitItemData[] GetFPProFitItemData(string jobName)
        {
            List<FPProFitItemData> components = new List<FPProFitItemData>();

            {
                FPProFitItemData tag = new FPProFitItemData();
                int count = FPProFileReader.GetFitFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetFitNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        #endregion

        #region * Get Job(s) Stock Profile(s) *

        /// <summary>
        /// OPT records. They feed GetJobStockProductionProfile, which then drops short bars and
        /// split profiles.
        /// </summary>
        private FPProOptItemData[] GetFPProOptItemData(string jobName)
        {
            List<FPProOptItemData> components = new List<FPProOptItemData>();

            {
                FPProOptItemData tag = new FPProOptItemData();
                int count = FPProFileReader.GetOptFirst(jobName, ref tag);
                if (tag.jobName.Length > 0 && tag.jobName == jobName)
                {
                    components.Add(tag);
                    while (count > 0)
                    {
                        count = FPProFileReader.GetOptNext(count, ref tag);
                        if (tag.jobName.Length > 0 && tag.jobName == jobName)
                        {
                            components.Add(tag);
                        }
                    }
                }
            }

            return components.ToArray();
        }

        #endregion

        #region * Get Job(s) Attachment(s) *

        /// <summary>
        /// Lists only the files directly inside DocumentRoot\jobName; subfolders are not searched.
        /// The files come back as paths relative to DocumentRoot, such as "JOB1\drawing.pdf". Files
        /// with no extension, and files whose extension is exactly "._T_" in a case-sensitive
        /// comparison, are left out. A missing folder gives an empty array.
        /// </summary>
        private string[] GetFPProJobAttachment(string jobName)
        {
            List<string> files = new List<string>();

            string jobAttachmentPath = Path.Combine(this.DocumentRoot, jobName);
            if (Directory.Exists(jobAttachmentPath))
            {
                string[] attachments = Directory.GetFiles(jobAttachmentPath);
                foreach (string file in attachments)
                    if (Path.HasExtension(file) && Path.GetExtension(file) != "._T_")
                        files.Add(Path.Combine(jobName, Path.GetFileName(file)));
            }

            return files.ToArray();
        }

        #endregion

        #region * Get Job(s) Production Info *

        /// <summary>
        /// Builds the job header, or returns null in three cases: the name is empty, the
        /// description record is missing or belongs to another name, or no code of at least
        /// MinCodeLen characters is found. GetJobs and DeleteJobWithCode skip null results, and
        /// SaveJobWithName turns null into a JobNotFound exception. Code and FullCode get the same
        /// value.
        /// </summary>
        private IJobProduction GetJobProduction(string name, Device.AladdinHardLock.FPProVersion fpProVersion)
        {
            if (!string.IsNullOrEmpty(name))
            {
                FPProJobData jobData = new FPProJobData();
                // A return of zero from GetJobDescription counts as not found.
                if (FPProFileReader.GetJobDescription(name, ref jobData) != 0 && jobData.name == name)
                {
                    string code = GetFPProJobCode(jobData.name, fpProVersion);
                    if (!string.IsNullOrEmpty(code) && code.Length >= MinCodeLen)
                    {
                        JobProduction jobProduction = new JobProduction();

                        jobProduction.Code = code;
                        jobProduction.Name = name;
                        jobProduction.FullCode = code;

                        string description = jobData.description;
                        jobProduction.Description = description;

                        jobProduction.Customer = Core.FPPro.FPProDBReader.SelectJobCustomer(jobData.name);
                        jobProduction.Site = Core.FPPro.FPProDBReader.SelectJobSite(jobData.name);

                        DateTime jobDateTime;
                        // The order date, or today when the database has none.
                        if (!Core.FPPro.FPProDBReader.SelectJobOrderDate(jobData.name, out jobDateTime)) jobDateTime = DateTime.Today;
                        jobProduction.StartProductionDate = jobDateTime;

                        // The delivery date. When the database has none, the end date is set equal
                        // to the start date.
                        if (!Core.FPPro.FPProDBReader.SelectJobDeliveryDate(jobData.name, ref jobDateTime))
                            jobDateTime = jobProduction.StartProductionDate;
                        jobProduction.EndProductionDate = jobDateTime;

                        jobProduction.Status = JobStatus.Production;

                        return jobProduction;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Prepares the job's image folder, then reads its structures. ImageRoot\job.Name is
        /// deleted and recreated empty before it is passed to OpenMBM, so images from an earlier
        /// import do not remain. Any failure in that step is ignored and the structures are still
        /// read. More than 99 structures set overStrutture and return an empty collection;
        /// otherwise overStrutture is false and every structure record becomes an item.
        /// </summary>
        private JobProductionItemInfoCollection GetJobProductionItemInfo(IJobProduction job, out bool overStrutture)
        {
            #region * Ripulisco cartella IMG *

            try
            {
                string jobImgPath = Path.Combine(ImageRoot, job.Name);
                if (Directory.Exists(jobImgPath)) Directory.Delete(jobImgPath, true);
                Directory.CreateDirectory(jobImgPath);
                FPProFileReader.OpenMBM(job.Name, jobImgPath);
            }
            catch
            {
            }

            #endregion

            JobProductionItemInfoCollection collections = new JobProductionItemInfoCollection();

            #region * Elenco Strutture *

            FPProJobItemData[] CommessaItems = GetFPProJobItemsData(job.Name);
            // The limit counts structures; it does not look at the item numbers themselves.
            if (CommessaItems.Length > 99)
            {
                overStrutture = true;
                return collections;
            }

            foreach (FPProJobItemData itemData in CommessaItems)
            {
                // Item number 7 in job "123456000000" gives "123456070000", which is used as both
                // Code and FullCode.
                string itemCode = ExtractJobItemCode(job.Code, itemData.item);
                JobProductionItem jobProductionItem = new JobProductionItem();

                jobProductionItem.Parent = job;
                jobProductionItem.Code = itemCode;
                jobProductionItem.ID = itemData.item;

                jobProductionItem.Area = itemData.area;
                jobProductionItem.CuttingTime = itemData.cuttingTime;
                jobProductionItem.Description = itemData.description;
                jobProductionItem.FullCode = itemCode;
                jobProductionItem.ExternalTreatment = itemData.externalTreatment;
                jobProductionItem.FittingTreatment = itemData.fitTreatment;
                jobProductionItem.GlassTreatment = itemData.glassTreatment;
                jobProductionItem.Height = itemData.height;

                // Image is a path relative to ImageRoot: for a job named JOB, item 7 gives
                // "JOB\00000007.bmp". If Path.Combine throws, Image stays unset and the item is
                // still added.
                try
                {
                    jobProductionItem.Image = Path.Combine(job.Name,
                        string.Format("{0:D8}{1}", itemData.item, JobItemImageExtension));
                }
                catch
                {
                }

                jobProductionItem.InternalTreatment = itemData.internalTreatment;
                jobProductionItem.Label = itemData.label;
                jobProductionItem.Length = itemData.length;
                jobProductionItem.MachiningTime = itemData.machiningTime;
                jobProductionItem.MountingTime = itemData.mountingTime;
                jobProductionItem.Note = itemData.note;
                jobProductionItem.PanelTreatment = itemData.panelTreatment;
                jobProductionItem.PlacingTime = itemData.placingTime;
                jobProductionItem.Quantity = itemData.quantity;

                // The database returns a bit mask. Each of the seven JobItemType flags is tested
                // and copied separately, so one item can carry several types, and bits that match
                // none of them are dropped. A mask of 0 leaves None.
                jobProductionItem.Type = JobItemType.None;
                int itemTypeCode = Core.FPPro.FPProDBReader.SelectJobItemType(job.Name, jobProductionItem.Label);
                if ((itemTypeCode & (int)JobItemType.Facade) != 0)
                    jobProductionItem.Type |= JobItemType.Facade;
                if ((itemTypeCode & (int)JobItemType.CasementOpening) != 0)
                    jobProductionItem.Type |= JobItemType.CasementOpening;
                if ((itemTypeCode & (int)JobItemType.SlidingOpening) != 0)
                    jobProductionItem.Type |= JobItemType.SlidingOpening;
                if ((itemTypeCode & (int)JobItemType.Louvres) != 0)
                    jobProductionItem.Type |= JobItemType.Louvres;
                if ((itemTypeCode & (int)JobItemType.FoldingOpening) != 0)
                    jobProductionItem.Type |= JobItemType.FoldingOpening;
                if ((itemTypeCode & (int)JobItemType.Frame) != 0)
                    jobProductionItem.Type |= JobItemType.Frame;
                if ((itemTypeCode & (int)JobItemType.MullionAndRail) != 0)
                    jobProductionItem.Type |= JobItemType.MullionAndRail;

                // The series is looked up by structure label, so structures with equal labels get
                // the same series.
                jobProductionItem.Serie = Core.FPPro.FPProDBReader.SelectJobItemSerie(job.Name, jobProductionItem.Label);

                collections.Items.Add(jobProductionItem);
            }

            #endregion

            overStrutture = false;
            return collections;
        }

        /// <summary>
        /// Builds the components of one structure from its JID pieces. Piece types 0, 1, 2, 5 and 6
        /// map to Piece, Glass, Panel, FittingLine and FittingDash, and any other type is skipped.
        /// A component gets the piece's own code when that code is at least MinCodeLen long. It
        /// also gets the Code of every FPPro profile in jobItemProfiles whose parent structure has
        /// the same code and whose ID equals the piece id.
        /// </summary>
        private JobProductionItemComponentCollection GetJobProductionItemComponent(
            IJobProductionItemInfo jobItemInfo, JobProductionItemProfileCollection jobItemProfiles)
        {
            JobProductionItemComponentCollection collection = new JobProductionItemComponentCollection();

            FPProJidPieceData[] data = FPProJidReader.GetItemPieces(jobItemInfo.Parent.Name, jobItemInfo.ID);
            foreach (FPProJidPieceData itemData in data)
            {
                JobType itemType = JobType.Unknown;
                switch (itemData.type)
                {
                    case 0:
                        itemType = JobType.Piece;
                        break;
                    case 1:
                        itemType = JobType.Glass;
                        break;
                    case 2:
                        itemType = JobType.Panel;
                        break;
                    case 5:
                        itemType = JobType.FittingLine;
                        break;
                    case 6:
                        itemType = JobType.FittingDash;
                        break;
                }

                // Pieces of an unmapped type are never turned into components, so they are never
                // saved.
                if (itemType == JobType.Unknown) continue;

                {
                    JobProductionItemComponent jobProductionItemComponent = new JobProductionItemComponent();

                    jobProductionItemComponent.Type = itemType;

                    // Unlike the glass, panel and profile builders, a code shorter than MinCodeLen
                    // is not an error here; the component is simply saved without it.
                    string code = ExtractJobItemElementCode(itemData.code);
                    if (code.Length >= MinCodeLen) jobProductionItemComponent.AddCode(code);

                    // Comparing parent codes keeps profiles of other structures out, so the same
                    // piece id in two structures does not link them. Only
                    // FPProJobProductionItemProfile instances have an ID, so profiles of any other
                    // type are passed over.
                    foreach (IJobProductionItemProfile jobItemProfileInfo in jobItemProfiles)
                    {
                        FPProJobProductionItemProfile fpProProfile = jobItemProfileInfo as FPProJobProductionItemProfile;
                        if (fpProProfile != null && fpProProfile.Parent.Code == jobItemInfo.Code && fpProProfile.ID == itemData.id)
                            jobProductionItemComponent.AddCode(fpProProfile.Code);
                    }

                    // Point i gets the x and y of vertix[i] and the index i, so the points keep
                    // the piece's vertex order.
                    JobProductionItemComponentPoint[] points = new JobProductionItemComponentPoint[itemData.vertix.Length];
                    for (int i = 0; i < points.Length; i++)
                        points[i] = new JobProductionItemComponentPoint(i, itemData.vertix[i].x, itemData.vertix[i].y);

                    jobProductionItemComponent.SetPoints(points);

                    collection.Items.Add(jobProductionItemComponent);
                }
            }

            return collection;
        }

        /// <summary>
        /// Builds per-structure fittings. Each FIT record is paired with every item info of this
        /// job whose ID equals the record's item number. A gasket gets Length 0 and a quantity
        /// equal to its corrected length. A linear fitting gets a corrected Length and the record's
        /// multiplier as quantity. Any other fitting keeps its length and multiplier unchanged.
        /// </summary>
        private JobProductionItemFittingCollection GetJobProductionItemFitting(
            IJobProduction job, JobProductionItemInfoCollection jobItemsInfo)
        {
            JobProductionItemFittingCollection collection = new JobProductionItemFittingCollection();

            FPProFitItemData[] data = GetFPProFitItemData(job.Name);
            foreach (FPProFitItemData item in data)
            {
                FPProFitItemData itemData = item;

                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                {
                    // Parent is compared by reference, so only item infos built for this exact job
                    // object match.
                    if (jobItemInfo.Parent == job && itemData.item == jobItemInfo.ID)
                    {
                        JobProductionItemFitting jobProductionItemFitting = new JobProductionItemFitting();

                        jobProductionItemFitting.Parent = jobItemInfo;
                        jobProductionItemFitting.Brand = itemData.brand;
                        jobProductionItemFitting.Category = itemData.category;
                        // Any exception from the category lookup or its conversion leaves
                        // CategoryType as None, and the fitting then takes the plain-length branch
                        // below.
                        try
                        {
                            jobProductionItemFitting.CategoryType =
                                (JobFittingCategoryType)
                                (byte)FPProDBReader.SelectJobFittingCategoryType(jobProductionItemFitting.Category);
                        }
                        catch
                        {
                            jobProductionItemFitting.CategoryType = JobFittingCategoryType.None;
                        }
                        jobProductionItemFitting.Class = itemData.classType;
                        jobProductionItemFitting.Description = Core.FPPro.FPProDBReader.SelectJobFittingDescription(
                            itemData.brand, itemData.series, itemData.code);
                        jobProductionItemFitting.Height = itemData.height;
                        jobProductionItemFitting.IsOutOfSquare = (itemData.ous == 0 ? false : true);
                        jobProductionItemFitting.Line = Core.FPPro.FPProDBReader.SelectJobFittingLine(itemData.brand,
                            itemData.series, itemData.code);
                        if (jobProductionItemFitting.CategoryType == JobFittingCategoryType.Gasket)
                        {
                            jobProductionItemFitting.Length = 0;
                            // The correction is added after truncation: length 1010 with a 0.05
                            // gasket correction gives 1010 + (int)50.5 = 1060.
                            jobProductionItemFitting.Quantity = itemData.length +
                                                                (int)((double)itemData.length * _gasketCorrection);
                        }
                        else
                        {
                            // Linear example: length 2000 with a 0.02 correction gives 2000 + 40 =
                            // 2040, while the quantity stays the record's multiplier.
                            if (jobProductionItemFitting.CategoryType == JobFittingCategoryType.Linear)
                                jobProductionItemFitting.Length = itemData.length +
                                                                  (int)
                                                                      ((double)itemData.length *
                                                                       _linearFittingsCorrection);
                            else jobProductionItemFitting.Length = itemData.length;
                            jobProductionItemFitting.Quantity = itemData.multiply;
                        }
                        jobProductionItemFitting.Series = itemData.series;
                        jobProductionItemFitting.Treatment = new JobTreatment(itemData.treatment.name,
                            itemData.treatment.color, itemData.treatment.description);
                        jobProductionItemFitting.Type = itemData.code;

                        //se strutture uguali divido la quantità totale del profilo rilevata in GetJobStockProductionFitting.Items
                        //per gli accessori in strutture identiche
                        if (jobItemInfo.Quantity > 1)
                            jobProductionItemFitting.Quantity = jobProductionItemFitting.Quantity/jobItemInfo.Quantity;
                        // At this point the quantity has already been divided by the structure
                        // quantity, so 12 for a structure of quantity 3 is stored as 4.
                        collection.Items.Add(jobProductionItemFitting);
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Builds per-structure glasses from GLS records, pairing each with the item infos of this
        /// job by item number. If a barcode does not give a full MinCodeLen code, CodeNotValid is
        /// thrown and SaveJobWithName's handlers end the whole import. Code keeps the first
        /// MinCodeLen characters, FullCode keeps the whole barcode, and the DXF path is
        /// series\code.dxf.
        /// </summary>
        private JobProductionItemGlassCollection GetJobProductionItemGlass(
            IJobProduction job, JobProductionItemInfoCollection jobItemsInfo)
        {
            JobProductionItemGlassCollection collection = new JobProductionItemGlassCollection();

            FPProGlsItemData[] data = GetFPProGlsItemData(job.Name);
            foreach (FPProGlsItemData gls in data)
            {
                FPProGlsItemData glsData = gls;

                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                {
                    if (jobItemInfo.Parent == job && glsData.item == jobItemInfo.ID)
                    {
                        string code = ExtractJobItemElementCode(glsData.barCode);
                        if (string.IsNullOrEmpty(code) || code.Length < MinCodeLen)
                            throw new JobException(JobError.CodeNotValid, Translator.TranslateJobExceptionOnCodeNotValid(code));

                        JobProductionItemGlass jobProductionItemGlass = new JobProductionItemGlass();

                        jobProductionItemGlass.Parent = jobItemInfo;
                        jobProductionItemGlass.Code = code;
                        jobProductionItemGlass.FullCode = glsData.barCode;

                        jobProductionItemGlass.Area = glsData.area;
                        jobProductionItemGlass.Class = glsData.classType;
                        jobProductionItemGlass.Description = Core.FPPro.FPProDBReader.SelectJobItemGlassDescription(
                            glsData.series, glsData.code);
                        jobProductionItemGlass.DXF =
                            System.IO.Path.Combine(glsData.series, glsData.code + ".dxf");
                        jobProductionItemGlass.Height = glsData.height;
                        jobProductionItemGlass.IsOutOfSquare = (glsData.ous == 0 ? false : true);
                        jobProductionItemGlass.Orientation = ExtractJobItemElementOrientation(glsData.barCode);
                        jobProductionItemGlass.Perimeter = glsData.perimeter;
                        // The record quantity is divided by the structure quantity, and a
                        // structure quantity of 0 or less divides by 1. For example, 6 glasses for
                        // a structure of quantity 3 become 2.
                        jobProductionItemGlass.Quantity = glsData.quantity/
                                                          (jobItemInfo.Quantity > 0 ? jobItemInfo.Quantity : 1);
                        jobProductionItemGlass.Series = glsData.series;
                        jobProductionItemGlass.Treatment = new JobTreatment(glsData.treatment.name,
                            glsData.treatment.color, glsData.treatment.description);
                        jobProductionItemGlass.Type = glsData.code;
                        jobProductionItemGlass.Vertix = glsData.vertix;
                        // Width takes the record's length field, and Height takes its height
                        // field.
                        jobProductionItemGlass.Width = glsData.length;

                        collection.Items.Add(jobProductionItemGlass);
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Same pairing, code validation and quantity rule as GetJobProductionItemGlass, applied to
        /// PAN records and using the panel description lookup.
        /// </summary>
        private JobProductionItemPanelCollection GetJobProductionItemPanel(
            IJobProduction job, JobProductionItemInfoCollection jobItemsInfo)
        {
            JobProductionItemPanelCollection collection = new JobProductionItemPanelCollection();

            foreach (FPProPanItemData item in GetFPProPanItemData(job.Name))
            {
                FPProPanItemData itemData = item;

                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                {
                    if (jobItemInfo.Parent == job && itemData.item == jobItemInfo.ID)
                    {
                        string code = ExtractJobItemElementCode(itemData.barCode);
                        if (string.IsNullOrEmpty(code) || code.Length < MinCodeLen)
                            throw new JobException(JobError.CodeNotValid,
                                Translator.TranslateJobExceptionOnCodeNotValid(code));

                        JobProductionItemPanel jobProductionItemPanel = new JobProductionItemPanel();

                        jobProductionItemPanel.Parent = jobItemInfo;
                        jobProductionItemPanel.Code = code;
                        jobProductionItemPanel.FullCode = itemData.barCode;

                        jobProductionItemPanel.Area = itemData.area;
                        jobProductionItemPanel.Class = itemData.classType;
                        jobProductionItemPanel.Description = Core.FPPro.FPProDBReader.SelectJobItemPanelDescription(
                            itemData.series, itemData.code);
                        jobProductionItemPanel.DXF =
                            System.IO.Path.Combine(itemData.series, itemData.code + ".dxf");
                        jobProductionItemPanel.Height = itemData.height;
                        jobProductionItemPanel.IsOutOfSquare = (itemData.ous == 0 ? false : true);
                        jobProductionItemPanel.Orientation = ExtractJobItemElementOrientation(itemData.barCode);
                        jobProductionItemPanel.Perimeter = itemData.perimeter;
                        jobProductionItemPanel.Quantity = itemData.quantity/
                                                          (jobItemInfo.Quantity > 0 ? jobItemInfo.Quantity : 1);
                        jobProductionItemPanel.Series = itemData.series;
                        jobProductionItemPanel.Treatment = new JobTreatment(itemData.treatment.name,
                            itemData.treatment.color, itemData.treatment.description);
                        jobProductionItemPanel.Type = itemData.code;
                        jobProductionItemPanel.Vertix = itemData.vertix;
                        jobProductionItemPanel.Width = itemData.length;

                        collection.Items.Add(jobProductionItemPanel);
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Builds per-structure profiles from two sources in turn. LST rows become linear profiles
        /// with Height and Width 0, and LSA rows become non-linear profiles with the record's
        /// height and width. Both passes set ExtendedCode from the record id, check the barcode as
        /// the glass builder does, and divide the quantity by the structure quantity.
        /// SaveJobWithName calls this twice: once to save profiles and once to feed
        /// GetJobProductionItemComponent.
        /// </summary>
        private JobProductionItemProfileCollection GetJobProductionItemProfile(
            IJobProduction job, JobProductionItemInfoCollection jobItemsInfo)
        {
            JobProductionItemProfileCollection collection = new JobProductionItemProfileCollection();

            foreach (FPProLstItemData lst in GetFPProLstItemData(job.Name))
            {
                FPProLstItemData lstData = lst;

                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                {
                    if (jobItemInfo.Parent == job && lstData.item == jobItemInfo.ID)
                    {
                        string code = ExtractJobItemElementCode(lstData.barCode);
                        if (string.IsNullOrEmpty(code) || code.Length < MinCodeLen)
                            throw new JobException(JobError.CodeNotValid,
                                Translator.TranslateJobExceptionOnCodeNotValid(code));

                        FPProJobProductionItemProfile jobProductionItemProfile =
                            new FPProJobProductionItemProfile();

                        jobProductionItemProfile.Parent = jobItemInfo;
                        jobProductionItemProfile.Code = code;
                        // Assigning ExtendedCode also computes ID, which
                        // GetJobProductionItemComponent needs in order to match pieces to this
                        // profile.
                        jobProductionItemProfile.ExtendedCode = lstData.id;
                        jobProductionItemProfile.FullCode = lstData.barCode;

                        jobProductionItemProfile.Class = lstData.classType;
                        jobProductionItemProfile.Description = Core.FPPro.FPProDBReader.SelectJobProfileDescription(
                            lstData.series, lstData.code);
                        jobProductionItemProfile.DXF =
                            System.IO.Path.Combine(lstData.series, lstData.code + ".dxf");
                        jobProductionItemProfile.ExternalTreatment = new JobTreatment(lstData.externalTreatment.name,
                            lstData.externalTreatment.color, lstData.externalTreatment.description);
                        jobProductionItemProfile.Height = 0;
                        jobProductionItemProfile.IsLinear = true;
                        jobProductionItemProfile.InternalTreatment = new JobTreatment(lstData.internalTreatment.name,
                            lstData.internalTreatment.color, lstData.internalTreatment.description);
                        jobProductionItemProfile.Length = lstData.length;
                        jobProductionItemProfile.Orientation = ExtractJobItemElementOrientation(lstData.barCode);
                        jobProductionItemProfile.Quantity = lstData.quantity/
                                                            (jobItemInfo.Quantity > 0 ? jobItemInfo.Quantity : 1);
                        jobProductionItemProfile.Series = lstData.series;
                        jobProductionItemProfile.Shape = 0;
                        jobProductionItemProfile.Type = lstData.code;
                        jobProductionItemProfile.Usage = lstData.usage;
                        jobProductionItemProfile.Width = 0;

                        collection.Items.Add(jobProductionItemProfile);
                    }
                }
            }

            // LSA pass. Items from both passes go into one collection, LST items first and LSA
            // items after.
            foreach (FPProLsaItemData lsa in GetFPProLsaItemData(job.Name))
            {
                FPProLsaItemData lsaData = lsa;

                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                {
                    if (jobItemInfo.Parent == job && lsaData.item == jobItemInfo.ID)
                    {
                        string code = ExtractJobItemElementCode(lsaData.barCode);
                        if (string.IsNullOrEmpty(code) || code.Length < MinCodeLen)
                            throw new JobException(JobError.CodeNotValid,
                                Translator.TranslateJobExceptionOnCodeNotValid(code));

                        FPProJobProductionItemProfile jobProductionItemProfile =
                            new FPProJobProductionItemProfile();

                        jobProductionItemProfile.Parent = jobItemInfo;
                        jobProductionItemProfile.Code = code;
                        jobProductionItemProfile.ExtendedCode = lsaData.id;
                        jobProductionItemProfile.FullCode = lsaData.barCode;

                        jobProductionItemProfile.Class = lsaData.classType;
                        jobProductionItemProfile.Description = Core.FPPro.FPProDBReader.SelectJobProfileDescription(
                            lsaData.series, lsaData.code);
                        jobProductionItemProfile.DXF =
                            System.IO.Path.Combine(lsaData.series, lsaData.code + ".dxf");
                        jobProductionItemProfile.ExternalTreatment = new JobTreatment(lsaData.externalTreatment.name,
                            lsaData.externalTreatment.color, lsaData.externalTreatment.description);
                        // Unlike the LST pass, height and width come from the record.
                        jobProductionItemProfile.Height = lsaData.height;
                        jobProductionItemProfile.IsLinear = false;
                        jobProductionItemProfile.InternalTreatment = new JobTreatment(lsaData.internalTreatment.name,
                            lsaData.internalTreatment.color, lsaData.internalTreatment.description);
                        jobProductionItemProfile.Length = lsaData.length;
                        jobProductionItemProfile.Orientation = ExtractJobItemElementOrientation(lsaData.barCode);
                        jobProductionItemProfile.Quantity = lsaData.quantity/
                                                            (jobItemInfo.Quantity > 0 ? jobItemInfo.Quantity : 1);
                        jobProductionItemProfile.Series = lsaData.series;
                        jobProductionItemProfile.Shape = 0;
                        jobProductionItemProfile.Type = lsaData.code;
                        jobProductionItemProfile.Usage = lsaData.usage;
                        jobProductionItemProfile.Width = lsaData.width;

                        collection.Items.Add(jobProductionItemProfile);
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Looks for each structure's section drawings in the DXF file named after the job inside
        /// the job's folder under JobPath. A layer belongs to a structure when it starts with the
        /// job name, the structure ID as three digits and "_SECT_", and ends with "_H" or "_V". For
        /// job ABC and ID 7, the layer "ABC_007_SECT_1_H" gives a horizontal section whose DXF is
        /// "ABC\ABC_007_SECT_1_H.dxf". Layers with other endings are ignored, and without the file
        /// the collection is empty.
        /// </summary>
        private JobProductionItemSectionCollection GetJobItemsSections(IJobProduction job,
            JobProductionItemInfoCollection jobItemsInfo)
        {
            JobProductionItemSectionCollection collection = new JobProductionItemSectionCollection();

            // The path is built by plain concatenation, so JobPath needs to end with a separator.
            string jobFolderPath = FPProIni.System.JobPath + job.Name + "\\";
            if (jobFolderPath.Length > 0)
            {
                string localSectionsDXFFilename = string.Format("{0}{1}", job.Name, ".dxf");
                string localSectionfilePath = Path.Combine(jobFolderPath, localSectionsDXFFilename);
                // Target folder for the extracted layers. It is only touched when at least one
                // layer matched.
                string tempSectionPath = Path.Combine(SectionRoot, job.Name);
                if (File.Exists(localSectionfilePath))
                {
                    // The using block disposes the DXF file even if reading or saving throws.
                    using (FPProDXFFile file = FPProDXFFile.CreateFromFile(localSectionfilePath, null, false, true))
                    {
                        List<string> layerNames = new List<string>();
                        string[] layers = file.ReadLayers();
                        foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                        {
                            string sectionPrefix = string.Format("{0}_{1:D3}_SECT_", job.Name, jobItemInfo.ID);
                            foreach (string layer in layers)
                            {
                                if (layer.StartsWith(sectionPrefix))
                                {
                                    if (layer.EndsWith("_H"))
                                    {
                                        JobProductionItemSection section = new JobProductionItemSection();

                                        section.Parent = jobItemInfo;
                                        section.DXF = Path.Combine(job.Name, string.Format("{0}.dxf", layer));
                                        section.Orientation = JobOrientationType.Horizontal;

                                        collection.Items.Add(section);
                                        layerNames.Add(layer);
                                    }
                                    else if (layer.EndsWith("_V"))
                                    {
                                        JobProductionItemSection section = new JobProductionItemSection();

                                        section.Parent = jobItemInfo;
                                        section.DXF = Path.Combine(job.Name, string.Format("{0}.dxf", layer));
                                        section.Orientation = JobOrientationType.Vertical;

                                        collection.Items.Add(section);
                                        layerNames.Add(layer);
                                    }
                                }
                            }
                        }

                        // The section folder is cleared and recreated before saving, so layers
                        // from an earlier import are removed. Then only the matched layers are
                        // written there, which the DXF paths above refer to.
                        if (layerNames.Count > 0)
                        {
                            if (Directory.Exists(tempSectionPath)) Directory.Delete(tempSectionPath, true);
                            Directory.CreateDirectory(tempSectionPath);
                            file.SaveLayers(tempSectionPath, layerNames.ToArray(), false);
                        }
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Builds the job's stock fitting list from all FIT records. It uses the same category
        /// lookup and gasket and linear corrections as GetJobProductionItemFitting but does not
        /// divide by structure quantity. A record that JobFitting.Match finds equal to an entry
        /// already collected adds its quantity to that entry instead of making a new one. For
        /// example, matching gasket records of 1050 and 525 give one entry of 1575.
        /// </summary>
        private JobStockProductionFittingCollection GetJobStockProductionFitting(IJobProduction job)
        {
            JobStockProductionFittingCollection collection = new JobStockProductionFittingCollection();

            FPProFitItemData[] data = GetFPProFitItemData(job.Name);
            foreach (FPProFitItemData item in data)
            {
                FPProFitItemData itemData = item;

                JobStockProductionFitting jobStockProductionFitting = new JobStockProductionFitting();

                jobStockProductionFitting.Parent = job;
                jobStockProductionFitting.Brand = itemData.brand;
                jobStockProductionFitting.Category = itemData.category;
                try
                {
                    jobStockProductionFitting.CategoryType =
                        (JobFittingCategoryType)
                        (byte)FPProDBReader.SelectJobFittingCategoryType(itemData.category);
                }
                catch
                {
                    jobStockProductionFitting.CategoryType = JobFittingCategoryType.None;
                }
                jobStockProductionFitting.Class = itemData.classType;
                jobStockProductionFitting.Description = Core.FPPro.FPProDBReader.SelectJobFittingDescription(
                    itemData.brand, itemData.series, itemData.code);
                jobStockProductionFitting.Height = itemData.height;
                jobStockProductionFitting.IsOutOfSquare = (itemData.ous == 0 ? false : true);
                if (jobStockProductionFitting.CategoryType == JobFittingCategoryType.Gasket)
                {
                    jobStockProductionFitting.Length = 0;
                    jobStockProductionFitting.Quantity = itemData.length +
                                                         (int)((double)itemData.length * _gasketCorrection);
                }
                else
                {
                    if (jobStockProductionFitting.CategoryType == JobFittingCategoryType.Linear)
                        jobStockProductionFitting.Length = itemData.length +
                                                           (int)((double)itemData.length * _linearFittingsCorrection);
                    else jobStockProductionFitting.Length = itemData.length;
                    jobStockProductionFitting.Quantity = itemData.multiply;
                }
                jobStockProductionFitting.QuantityUnloaded = 0;
                jobStockProductionFitting.Series = itemData.series;
                jobStockProductionFitting.Treatment = new JobTreatment(itemData.treatment.name,
                    itemData.treatment.color, itemData.treatment.description);
                jobStockProductionFitting.Type = itemData.code;

                bool isNewItem = true;
                // Linear search through the entries collected so far; the first match wins.
                foreach (JobStockProductionFitting prodFitting in collection)
                {
                    if (JobFitting.Match(jobStockProductionFitting, prodFitting))
                    {
                        prodFitting.Quantity =
                            prodFitting.Quantity + jobStockProductionFitting.Quantity;
                        isNewItem = false;
                        break;
                    }
                }
                if (isNewItem)
                    collection.Items.Add(jobStockProductionFitting);
            }

            return collection;
        }

        /// <summary>
        /// Builds the job's stock bar list from OPT records. A record is kept only if isShortBar is
        /// 0 and the database does not report its profile as split. Profiles that JobProfile.Match
        /// finds equal are merged by adding quantities, so matching records of 4 and 6 bars become
        /// one entry of 10.
        /// </summary>
        private JobStockProductionProfileCollection GetJobStockProductionProfile(IJobProduction job)
        {
            JobStockProductionProfileCollection collection = new JobStockProductionProfileCollection();

            foreach (FPProOptItemData item in GetFPProOptItemData(job.Name))
            {
                FPProOptItemData itemData = item;

                // Because && stops at the first false, the database check runs only for records
                // that pass the short-bar test.
                if (itemData.isShortBar == 0 &&
                    !Core.FPPro.FPProDBReader.SelectIsJobProfileSplitted(itemData.series, itemData.code))
                {
                    bool isNewItem = true;

                    JobStockProductionProfile jobStockProductionProfile = new JobStockProductionProfile();
                    jobStockProductionProfile.Parent = job;
                    jobStockProductionProfile.Class = itemData.classType;
                    jobStockProductionProfile.Description = Core.FPPro.FPProDBReader.SelectJobProfileDescription(
                        itemData.series, itemData.code);
                    jobStockProductionProfile.DXF =
                        Path.Combine(itemData.series, itemData.code + ".dxf");
                    jobStockProductionProfile.ExternalTreatment = new JobTreatment(itemData.externalTreatment.name,
                        itemData.externalTreatment.color, itemData.externalTreatment.description);
                    jobStockProductionProfile.InternalTreatment = new JobTreatment(itemData.internalTreatment.name,
                        itemData.internalTreatment.color, itemData.internalTreatment.description);
                    jobStockProductionProfile.Length = itemData.length;
                    jobStockProductionProfile.Quantity = itemData.quantity;
                    jobStockProductionProfile.QuantityUnloaded = 0;
                    jobStockProductionProfile.Series = itemData.series;
                    jobStockProductionProfile.Shape = 0;
                    jobStockProductionProfile.Type = itemData.code;
                    jobStockProductionProfile.Usage = itemData.usage;

                    foreach (JobStockProductionProfile prodProfile in collection)
                    {
                        if (JobProfile.Match(jobStockProductionProfile, prodProfile))
                        {
                            prodProfile.Quantity =
                                prodProfile.Quantity + jobStockProductionProfile.Quantity;
                            isNewItem = false;
                            break;
                        }
                    }
                    if (isNewItem)
                        collection.Items.Add(jobStockProductionProfile);
                }
            }

            return collection;
        }

        #endregion

        #endregion

        #region \ DataStorage implementation \

        public override string ToString()
        {
            return "FPProDataSource";
        }

        /// <summary>
        /// Legge le commesse associate al database
        /// </summary>
        public override JobProductionCollection GetJobs(Device.AladdinHardLock.FPProVersion fpProVersion)
        {
            // The FPPro connection stays open for the whole scan and is closed in the finally
            // block, even when GetJobProduction throws. Jobs come in the order SelectJobInOrder
            // returns, and names for which GetJobProduction returns null are skipped.
            Core.FPPro.FPProDBReader.OpenConnection();
            try
            {
                JobProductionCollection collections = new JobProductionCollection();

                string[] jobs = Core.FPPro.FPProDBReader.SelectJobInOrder();
                foreach (string jobName in jobs)
                {
                    IJobProduction jobProduction = GetJobProduction(jobName, fpProVersion);
                    if (jobProduction != null) collections.Items.Add(jobProduction);
                }

                return collections;
            }
            finally
            {
                Core.FPPro.FPProDBReader.CloseConnection();
            }
        }

        /// <summary>
        /// Only All and Production return jobs, because GetJobProduction builds every job with
        /// status Production; any other status gives an empty collection. The connection is handled
        /// by the overload called here.
        /// </summary>
        public override JobCollection GetJobs(JobStatus status, Device.AladdinHardLock.FPProVersion fpProVersion)
        {
            JobCollection collections = new JobCollection();

            if (status == JobStatus.All || status == JobStatus.Production)
            {
                foreach (IJobProduction jobProduction in GetJobs(fpProVersion))
                {
                    collections.Items.Add(jobProduction);
                }
                return collections;
            }

            return collections;
        }

        /// <summary>
        /// Imports one FPPro job into dataStorage, with the FPPro connection open until the outer
        /// finally. After the header is built, a target session is opened and OnInsertJob asks
        /// listeners whether to go on and whether to replace an existing copy. If the copy is
        /// replaced, the old job is backed up and deleted, and that is committed in its own session
        /// first. The new job is then written stage by stage in one session and committed at the
        /// end; on any failure it is rolled back and its image and section folders are removed.
        /// Returns false only when a listener cancels.
        /// </summary>
        public override bool SaveJobWithName(DLKitDataSource dataStorage, string jobName, JobImportType importType, Device.AladdinHardLock.FPProVersion fpProVersion)
        {
            IJobProduction jobProduction = null;
            IDLKitDataSourceSession session = null;
            bool eventCanceled = false;

            // Progress denominator: 25 for a full import and 6 otherwise, plus 5 when an old copy
            // is replaced. A full import advances step 24 times (0 to 23) before its final report
            // of 24/25, and a header-only import 5 times (0 to 4) before 5/6. With LiteNET_200 the
            // detail stages are skipped, so a default import goes from 4/25 straight to 24/25.
            double totalStep = (importType == default(JobImportType)) ? 25 : 6; //barra di stato
            int step = 0;

            EventManager.OnProcessBegin(this, JobEventProcessType.InsertJob);
            Core.FPPro.FPProDBReader.OpenConnection();

            try
            {
                //step 0/totalStep
                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                    JobEventType.InsertJob);
                //Leggo dati generali della commessa da Caricare per verificare che contenga tutti i dati necessari per l'importazione
                jobProduction = GetJobProduction(jobName, fpProVersion);
                // Without a header nothing is written and no session exists yet; the outer catch
                // reports the failure and rethrows it.
                if (jobProduction == null)
                    throw new JobException(JobError.JobNotFound, Translator.TranslateJobExceptionOnJobNotFound(jobName));

                //step 1/totalStep
                session = dataStorage.CreateSession();
                session.Open();

                // Both flags are outputs of OnInsertJob; these defaults hold only until the event
                // sets them.
                bool isDeletable = false; //commessa ricaricabile
                bool isOnQuality = false;


                // step 2/totalStep
                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                    JobEventType.InsertJob);
                //controllo se il job già esiste nello stoccaggio dati
                IJobProduction oldJob = null;
                // oldJob is filled only when the name already exists in the target, and the
                // quality mapping is checked only in that case.
                bool exists = dataStorage.ExistsJobWithName(session, jobName, out oldJob);
                bool isMappedOnQuality = false;
                if (exists)
                {
                    isMappedOnQuality = dataStorage.IsJobMappedOnQuality(session, oldJob);
                }

                //mostro evento di richiesta di conferma di inserimento e ripristino delle opzioni per la commessa originale 
                EventManager.OnInsertJob(this, jobProduction, exists, isMappedOnQuality, out eventCanceled,
                    out isDeletable, out isOnQuality);
                // A cancel closes the session with false, so nothing is committed. The method
                // returns false after OnProcessComplete reports the cancel.
                if (eventCanceled)
                {
                    EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                        (totalStep - 1) / totalStep,
                        JobEventType.InsertJobCancelled);
                    session.Close(false);
                }
                else
                {
                    // Replacement is committed on its own before the new import starts, so if the
                    // import later fails, the old job does not come back. The extra 5 added to
                    // totalStep matches the five progress reports in this block.
                    if (isDeletable)
                    {
                        //se la commessa è ricaricabile effettuo prima di caricarla i backup del magazzino e quindi la cancellazione
                        try
                        {
                            //step 3/totalStep
                            totalStep += 5;

                            //step 3/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.DeleteJob);
                            //Inserisco i profilati, accessori e vetri/pannelli utilizzati dalla commessa nel magazzino 
                            dataStorage.BackupJobStock(session, oldJob);
                            //step 4/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.DeleteJob);
                            //cancello tutto lo stoccaggio dati per questa commessa
                            dataStorage.DeleteJob(session, oldJob, isOnQuality);

                            //cancello le immagini della commessa nella cartella \Applicazione\Img\' CommessaName '
                            //step 5/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.DeleteJob);
                            // Folder deletion errors are ignored, so a locked file does not stop
                            // the replacement.
                            string tempPath = Path.Combine(ImageRoot, oldJob.Name);
                            if (Directory.Exists(tempPath))
                            {
                                try
                                {
                                    Directory.Delete(tempPath, true);
                                }
                                catch
                                {
                                }
                            }

                            //cancello i disegni delle sezioni in image\section
                            //step 6/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.DeleteJob);
                            tempPath = Path.Combine(SectionRoot, oldJob.Name);
                            if (Directory.Exists(tempPath))
                            {
                                try
                                {
                                    Directory.Delete(tempPath, true);
                                }
                                catch
                                {
                                }
                            }

                            //commit job in stoccaggio dati da ricaricare
                            //step 7/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.DeleteJobCommit);
                            // Commits the stock backup and the deletion; the session is then
                            // reopened for the new import.
                            session.Close(true);
                        }
                        catch (Exception ex)
                        {
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                (totalStep - 1) / totalStep,
                                JobEventType.DeleteJobRollBack);
                            session.Close(false);
                            // After the replacement is rolled back, the exception goes to the
                            // outer handler without touching the new job's folders.
                            throw ex;
                        }
                        //ri-apro la sessione di connessione con lo stoccaggio dati per effettuare il nuovo caricament odella commessa
                        session.Open();
                    }

                    // Everything up to the commit runs in one session. Each stage wraps its
                    // failure in a JobException with InsertFailed and a message for that stage,
                    // and the catch below turns any of them into a rollback.
                    try
                    {
                        JobProductionItemInfoCollection jobItemsInfo = null;

                        try
                        {
                            //step 8/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.InsertJob);
                            // The header is written first; every later stage adds data for this
                            // job in the same session.
                            dataStorage.SaveJob(session, jobProduction);
                        }
                        catch (Exception ex)
                        {
                            throw new JobException(JobError.InsertFailed, ex,
                                Translator.TranslateJobExceptionOnWriteJobFailure());
                        }

                        try
                        {
                            //step 9/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.InsertJobItemsInfo);

                            bool overStrutture;
                            // This call also recreates the job's image folder. The
                            // OperationForbidden error for more than 99 structures is thrown
                            // inside this try, so the caller receives it wrapped as the inner
                            // exception of an InsertFailed JobException.
                            jobItemsInfo = GetJobProductionItemInfo(jobProduction, out overStrutture);
                            if (overStrutture)
                                throw new JobException(JobError.OperationForbidden,
                                    Translator.TranslateExceptionJobItemsOver(jobProduction.Name));

                            //Leggo dai file di produzione del FPPro le strutture da includere nella produzione
                            //step 10/totalStep
                            EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, (step++) / totalStep,
                                JobEventType.InsertJobItemsInfo);
                            // Structures are saved before any collection whose entries point to
                            // them as Parent.
                            dataStorage.SaveJobItemInfo(session, jobItemsInfo);
                        }
                        catch (Exception ex)
                        {
                            throw new JobException(JobError.InsertFailed, ex,
                                Translator.TranslateJobExceptionOnWriteJobItemsFailure());
                        }

                        // Profiles, glasses, panels, documents, fittings, sections, components and
                        // stock are imported only for the default import type and when the licence
                        // is not LiteNET_200. Otherwise only the job and its structures are
                        // committed.
                        if (importType == default(JobImportType) && fpProVersion != DorraLor.Core.Device.AladdinHardLock.FPProVersion.LiteNET_200)
                        {
                            try
                            {
                                //step 11/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsPieces);
                                // A profile barcode that gives a short code throws CodeNotValid
                                // here and ends the import; glasses and panels below follow the
                                // same rule.
                                JobProductionItemProfileCollection jobItemsProfiles =
                                    GetJobProductionItemProfile(jobProduction, jobItemsInfo);
                                //cerco i dati dei TAGL associati alla commessa nella DB di FPPRO e li copio dal DB di FPPRO allo stoccaggio dati del DLKit
                                //step 12/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsPieces);
                                dataStorage.SaveJobItemProfile(session, jobItemsProfiles);
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsPiecesFailure());
                            }

                            try
                            {
                                //step 13/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsGlasses);

                                JobProductionItemGlassCollection jobItemsGlasses =
                                    GetJobProductionItemGlass(jobProduction, jobItemsInfo);
                                //cerco i dati dei GLS associati alla commessa nella DB di FPPRO e li copio dal DB di FPPRO allo stoccaggio dati del DLKit
                                //step 14/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsGlasses);
                                dataStorage.SaveJobItemGlass(session, jobItemsGlasses);
                                jobItemsGlasses = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsGlassesFailure());
                            }

                            try
                            {
                                //step 15/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsPanels);
                                JobProductionItemPanelCollection jobItemsPanels =
                                    GetJobProductionItemPanel(jobProduction, jobItemsInfo);
                                //cerco i dati dei PAN associati alla commessa nella DB di FPPRO e li copio dal DB di FPPRO allo stoccaggio dati del DLKit
                                //step 16/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsPanels);
                                dataStorage.SaveJobItemPanel(session, jobItemsPanels);
                                jobItemsPanels = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsPanelsFailure());
                            }

                            try
                            {
                                //step 17/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobDocuments);

                                // The paths are relative to DocumentRoot and are passed to
                                // SaveAttachments together with the job.
                                string[] jobAttachments = GetFPProJobAttachment(jobProduction.Name);
                                //Cerco gli allegati commessa nella cartella \Database\' CommessaName '\ e li copio nella cartella di emmedocs \EDOCS\' CommessaName '
                                //step 18/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobDocuments);
                                dataStorage.SaveAttachments(session, jobProduction, jobAttachments);
                                jobAttachments = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobDocsFailure());
                            }

                            try
                            {
                                //step 19/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsFittings);

                                // Fitting quantities here are per structure, while the stock
                                // fittings near the end keep the undivided job totals.
                                JobProductionItemFittingCollection jobItemsFittings =
                                    GetJobProductionItemFitting(jobProduction, jobItemsInfo);
                                //cerco i dati dei FIT associati alla commessa nella DB di FPPRO e li copio dal DB di FPPRO allo stoccaggio dati del DLKit
                                //step 20/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsFittings);
                                dataStorage.SaveJobItemFitting(session, jobItemsFittings);
                                jobItemsFittings = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsFittingsFailure());
                            }

                            try
                            {
                                //step 21/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsSections);
                                // Also rewrites the job's folder under SectionRoot when matching
                                // layers exist.
                                JobProductionItemSectionCollection jobItemsSections =
                                    GetJobItemsSections(jobProduction, jobItemsInfo);

                                //cerco i dati dei disegni di sezioni associati alla commessa nella cartella IMG\' CommessaName '\ e li copio nella cartella di stoccaggio disegni sezioni
                                //step 22/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsSections);
                                dataStorage.SaveJobItemSection(session, jobItemsSections);
                                jobItemsSections = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsSectionsFailure());
                            }

                            try
                            {
                                //step 23/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsComponents);

                                // Profiles are built again because the collection from the profile
                                // stage was scoped to that block. The fresh profiles carry the IDs
                                // needed for matching pieces.
                                JobProductionItemProfileCollection jobItemsProfiles =
                                    GetJobProductionItemProfile(jobProduction, jobItemsInfo);

                                //step 24/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsComponents);
                                // Components are saved one structure at a time, and each call
                                // scans the full profile collection.
                                foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                                {
                                    dataStorage.SaveJobItemComponent(session, jobItemInfo,
                                        GetJobProductionItemComponent(jobItemInfo, jobItemsProfiles));
                                }

                                jobItemsProfiles = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsComponentsFailure());
                            }

                            // This stage only reports progress, and that report still counts
                            // toward the 24 steps of a full import.
                            try
                            {
                                //step 25/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobItemsDocuments);
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobItemsDocsFailure());
                            }

                            try
                            {
                                //step 26/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobStockBars);
                                // Stock bars come from OPT records and are merged across the whole
                                // job, not per structure.
                                JobStockProductionProfileCollection stockProfiles =
                                    GetJobStockProductionProfile(jobProduction);

                                // The same collection goes to RestoreJobStockProfile first and
                                // then to SaveJobStockProfile, in that order; stock fittings below
                                // follow the same order.
                                dataStorage.RestoreJobStockProfile(session, stockProfiles);
                                //step 27/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobStockBars);
                                dataStorage.SaveJobStockProfile(session, jobProduction, stockProfiles);
                                stockProfiles = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobStockBarsFailure());
                            }

                            try
                            {
                                //step 28/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobStockFittings);

                                JobStockProductionFittingCollection stockFittings =
                                    GetJobStockProductionFitting(jobProduction);

                                dataStorage.RestoreJobStockFitting(session, stockFittings);
                                //step 29/totalStep
                                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                                    (step++) / totalStep,
                                    JobEventType.InsertJobStockFittings);
                                dataStorage.SaveJobStockFitting(session, jobProduction, stockFittings);
                                stockFittings = null;
                            }
                            catch (Exception ex)
                            {
                                throw new JobException(JobError.InsertFailed, ex,
                                    Translator.TranslateJobExceptionOnWriteJobStockFittingsFailure());
                            }
                        }

//commit su stoccaggio dati
                        //step 30/totalStep
                        EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                            (totalStep - 1) / totalStep,
                            JobEventType.InsertJobCommit);
                        // Commits the whole new job; this is reached only if every stage above
                        // succeeded.
                        session.Close(true);
                    }
                    catch
                    {
                        EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob,
                            (totalStep - 1) / totalStep,
                            JobEventType.InsertJobRollBack);
                        // After the rollback, the image and section folders created by
                        // GetJobProductionItemInfo and GetJobItemsSections are deleted, and each
                        // deletion ignores its own errors.
                        session.Close(false);

                        //cancello le immagini della commessa nella cartella \Applicazione\Img\' CommessaName '
                        string tempPath = Path.Combine(ImageRoot, jobProduction.Name);
                        if (Directory.Exists(tempPath))
                        {
                            try
                            {
                                Directory.Delete(tempPath, true);
                            }
                            catch
                            {
                            }
                        }

                        //cancello i disegni delle sezioni in image\section
                        tempPath = Path.Combine(SectionRoot, jobProduction.Name);
                        if (Directory.Exists(tempPath))
                        {
                            try
                            {
                                Directory.Delete(tempPath, true);
                            }
                            catch
                            {
                            }
                        }

                        // The bare throw passes the original exception object on to the outer
                        // catch.
                        throw;
                    }
                }

                EventManager.OnProcessComplete(this, JobEventProcessType.InsertJob, eventCanceled);
                // True when the job was committed, false when a listener cancelled.
                return !eventCanceled;
            }
            catch (Exception ex)
            {
                // Every failure reaches this point, including JobNotFound and wrapped stage
                // errors, and is reported once through OnProcessComplete before it is rethrown.
                EventManager.OnProcessComplete(this, JobEventProcessType.InsertJob, false, ex);
                throw ex;
            }
            finally
            {
                // Closes the FPPro connection after success, cancel and failure alike.
                Core.FPPro.FPProDBReader.CloseConnection();
            }
        }

        /// <summary>
        /// Removes only the job's local section and image folders under SectionRoot and ImageRoot;
        /// it does not touch the FPPro database or any target data source. Progress goes 0/3, 1/3,
        /// then 2/3 with DeleteJobCommit. An empty name skips the deletions but still reports a
        /// commit. A failing deletion reports DeleteJobRollBack and rethrows, and a folder already
        /// deleted stays deleted.
        /// </summary>
        public override void DeleteJobWithName(string name, bool full)
        {
            double totalStep = 3; //barra di stato
            int step = 0;

            try
            {
                EventManager.OnProcessBegin(this, JobEventProcessType.DeleteJob);

                if (!string.IsNullOrEmpty(name))
                {
                    //Cerco i disegni di sezioni della commessa e li cancello
                    string path = null;
                    EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (step++) / totalStep,
                        JobEventType.DeleteJob);
                    path = Path.Combine(SectionRoot, name);
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);

                    //Cerco le immagini della commessa nella cartella \Applicazione\Img\' CommessaName ' e le cancello
                    EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (step++) / totalStep,
                        JobEventType.DeleteJob);
                    path = Path.Combine(ImageRoot, name);
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                }

                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (totalStep - 1) / totalStep,
                    JobEventType.DeleteJobCommit);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, false);
            }
            catch (Exception ex)
            {
                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (totalStep - 1) / totalStep,
                    JobEventType.DeleteJobRollBack);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, false, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Finds the job whose code equals code by rebuilding every job header from the FPPro
        /// database, then deletes that job's section and image folders; only the first match is
        /// handled. FPProVersion.Undefined is not LiteNET_200, so codes come from the first LST,
        /// LSA, GLS or PAN barcode. With a match, progress runs 0/6 to 4/6 and then 5/6 with
        /// DeleteJobCommit; without one it runs 0/6, 1/6, 2/6 and then 5/6.
        /// </summary>
        public override void DeleteJobWithCode(string code, bool full)
        {
            double totalStep = 6; //barra di stato
            int step = 0;

            EventManager.OnProcessBegin(this, JobEventProcessType.DeleteJob);
            //Non effettuo cancellazione altri dati
            try
            {
                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (step++) / totalStep,
                    JobEventType.DeleteJob);
                // Once the connection is open, the inner finally closes it whatever the search
                // does.
                Core.FPPro.FPProDBReader.OpenConnection();

                try
                {
                    EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (step++) / totalStep,
                        JobEventType.DeleteJob);
                    string[] jobs = Core.FPPro.FPProDBReader.SelectJobInOrder();
                    foreach (string jobName in jobs)
                    {
                        IJobProduction jobProduction = GetJobProduction(jobName, Device.AladdinHardLock.FPProVersion.Undefined);
                        if (jobProduction != null && jobProduction.Code == code && !string.IsNullOrEmpty(jobProduction.Name))
                        {
                            string path = null;
                            //Cerco i disegni di sezioni della commessa e li cancello
                            EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob,
                                (step++) / totalStep,
                                JobEventType.DeleteJob);
                            path = Path.Combine(SectionRoot, jobProduction.Name);
                            if (Directory.Exists(path))
                                Directory.Delete(path, true);

                            //Cerco le immagini della commessa nella cartella \Applicazione\Img\' CommessaName ' e le cancello
                            EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob,
                                (step++) / totalStep,
                                JobEventType.DeleteJob);
                            path = Path.Combine(ImageRoot, jobProduction.Name);
                            // Both paths end the loop: once the matching job is found, no other
                            // job is examined, whether or not it has an image folder.
                            if (!Directory.Exists(path)) break;
                            Directory.Delete(path, true);
                            break;
                        }
                    }
                }
                finally
                {
                    EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (step++) / totalStep,
                        JobEventType.DeleteJob);
                    Core.FPPro.FPProDBReader.CloseConnection();
                }

                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (totalStep - 1) / totalStep,
                    JobEventType.DeleteJobCommit);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, false);
            }
            catch (Exception ex)
            {
                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, (totalStep - 1) / totalStep,
                    JobEventType.DeleteJobRollBack);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, false, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Copies the fitting categories from the FPPro database into dataStorage as a collection
        /// named jobFittingCategoryListName. Each category name comes with an integer, which is
        /// converted through byte to JobFittingCategoryType. The inner finally closes the database
        /// connection before the outer catch runs. On failure the session, if it was already
        /// created, is closed with false, and the exception is rethrown after OnProcessComplete.
        /// </summary>
        public override void SaveJobFittingCategory(DLKitDataSource dataStorage, string jobFittingCategoryListName)
        {
            JobFittingCategoryCollection data = new JobFittingCategoryCollection(jobFittingCategoryListName);

            // Because totalStep is a double, the literal fractions below are floating point: 1 /
            // totalStep is 0.2 and 4 / totalStep is 0.8.
            double totalStep = 5; //barra di stato
            IDLKitDataSourceSession session = null;

            try
            {
                EventManager.OnProcessBegin(this, JobEventProcessType.InsertJobFittingCategory);
                //step 0/totalStep
                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 0 / totalStep,
                    JobEventType.InsertJobFittingCategory);
                Core.FPPro.FPProDBReader.OpenConnection();

                try
                {
                    //step 1/totalStep
                    EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 1 / totalStep,
                        JobEventType.InsertJobFittingCategory);
                    Dictionary<string, int> categories = Core.FPPro.FPProDBReader.SelectJobFittingCategory();
                    //step 2/totalStep
                    EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 2 / totalStep,
                        JobEventType.InsertJobFittingCategory);
                    foreach (KeyValuePair<string, int> category in categories)
                    {
                        // Same byte-then-enum conversion that GetJobProductionItemFitting uses for
                        // a single category, here applied to every entry.
                        data.Add(new JobFittingCategory(category.Key, (JobFittingCategoryType) (byte) category.Value));
                    }
                    session = dataStorage.CreateSession();
                    session.Open();
                    //step 3/totalStep
                    EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 3 / totalStep,
                        JobEventType.InsertJobFittingCategory);
                    dataStorage.SaveJobFittingCategory(session, data);
                    //step 4/totalStep
                    EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 4 / totalStep,
                        JobEventType.InsertJobFittingCategory);
                    // The commit comes before OnProcessComplete, so listeners hear of completion
                    // only after the categories are stored.
                    session.Close(true);

                    EventManager.OnProcessComplete(this, JobEventProcessType.InsertJobFittingCategory, false);
                }
                finally
                {
                    Core.FPPro.FPProDBReader.CloseConnection();
                }
            }
            catch (Exception ex)
            {
                EventManager.OnProcessProgress(this, JobEventProcessType.InsertJob, 4 / totalStep,
                    JobEventType.InsertJobFittingCategory);
                if (session != null) session.Close(false);
                EventManager.OnProcessComplete(this, JobEventProcessType.InsertJobFittingCategory, false, ex);
                throw ex;
            }
        }

        #endregion
    }
}
