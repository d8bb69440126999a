/*
 * Reads and writes the report layout settings kept in an XML configuration file. Each setting is a
 * PROPERTY element with Name and Value attributes, found under /CONFIG/GENERAL or under the TABLE
 * and COLUMN nodes of /CONFIG/PAGE[@Name]/SECTION[@Name]. Nearly every public method loads a new
 * XmlDocument from CfgPath, reads or changes one set of nodes, and saves back when it writes; on
 * any exception it shows a translated error box and returns whatever it had built so far.
 * CheckConfigFileCompatibility runs once per CFG_VERSION: it copies or merges in the shipped
 * configuration, then has CheckFileVersion apply the edits that LoadVersionChanges parses from the
 * version-change file into the shared static dictionaries. The column visibility helpers keep the
 * other columns' positions and the table's column or row count in step when one column is shown or
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using DorraLor.FpReport.Utilities;
using FppTranslator;

namespace DorraLor.FpReport.Config
{
    public static partial class ConfigRead
    {
        /// <summary>
        /// LoadVersionChanges compares this with the file's GENERAL/FileConfigVersion, and it is
        /// appended to VER_FIRST to name the marker file. Raising it therefore admits newer change
        /// blocks and also makes CheckConfigFileCompatibility run again, because the marker for the
        /// new value does not exist yet.
        /// </summary>
        private const int CFG_VERSION = 23;
        /// <summary>
        /// Prefix of the marker file name; with CFG_VERSION at 23 the marker is named "ver23".
        /// </summary>
        private const string VER_FIRST = "ver";
        /// <summary>
        /// Plain-text file of versioned change blocks, read line by line by LoadVersionChanges
        /// through VerChangeFilePath.
        /// </summary>
        private const string VER_CHANGES_FILE = "config.ver";
        /// <summary>
        /// A line containing this text opens a block; LoadVersionChanges splits it on '|' and
        /// parses field 1 as the block's version, so "begin_version|22" gives 22.
        /// </summary>
        private const string TAG_BEGIN_VER = "begin_version";
        /// <summary>
        /// A line containing this text closes the current block, which is stored only if its
        /// version is above the file's FileConfigVersion.
        /// </summary>
        private const string TAG_END_VER = "end_version";
        /// <summary>
        /// Lines containing this text are rename entries. CheckFileVersion splits them on '|',
        /// taking field 0 as the XPath of the element and field 2 as its new element name.
        /// </summary>
        private const string TAG_RENAME = "#rename";

        /// <summary>
        /// Maps a version number, as text, to the change lines of that block; each line is either a
        /// "/CONFIGCONSTANT/..." entry or "xpath|value". LoadVersionChanges fills it and
        /// CheckFileVersion reads it; being static, it keeps its entries between calls.
        /// </summary>
        private static Dictionary<string, List<string>> _dictVersions = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a version number, as text, to that block's rename lines; it is filled and read like
        /// _dictVersions.
        /// </summary>
        private static Dictionary<string, List<string>> _dictRenames = new Dictionary<string, List<string>>();

        /// <summary>
        /// Name of the working configuration file that CfgPath locates.
        /// </summary>
        public const string CONFIG_FILE = "fpreport.cfg";
        /// <summary>
        /// Name of the backup configuration that RestoreBackupFile copies over the working file.
        /// </summary>
        public const string CONFIG_BK_FILE = "fpreport._cfg";
        /// <summary>
        /// INI file name; CheckConfigFileCompatibility strips it from FpProIniPath to get the
        /// folder for a fresh configuration copy.
        /// </summary>
        public const string FP_PRO_INI = "FP_PRO.INI";
        public const int CUT_OPT_TABLE_COL_COUNT = 9;
        public const int DEFAULT_ROW_HEIGHT = 5;       // altezza riga default (v. fp run)
        public const int DEFAULT_LINE_WIDTH = 1;       // larghezza linea default (v. fp run)

        /// <summary>
        /// Each path property returns the first file that exists: ApplicationData\DorraLor\FP_PRO,
        /// then the Windows folder. If neither exists it returns the bare file name, which file
        /// APIs resolve against the current working directory.
        /// </summary>
        private static string VerChangeFilePath
        {
            get
            {
                // ordine percorso: ApplicationData, Windows
                // Cerca sulla ApplicationData
                string specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{VER_CHANGES_FILE}");
                string autPath = string.Empty;
                if (File.Exists(specialPath))
                {
                    autPath = specialPath;
                }
                else
                {
                    // Cerca sul folder Windows
                    specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), $"{VER_CHANGES_FILE}");
                    if (File.Exists(specialPath))
                    {
                        autPath = specialPath;
                    }
                    else
                    {
                        autPath = $"{VER_CHANGES_FILE}";
                    }
                }
                return autPath;
            }
        }

        /// <summary>
        /// Besides giving the INI location, its folder part is used by
        /// CheckConfigFileCompatibility. When the INI is found in neither folder the value is only
        /// the file name, so stripping the name leaves an empty string and the new configuration is
        /// copied to the bare CONFIG_FILE name in the working directory.
        /// </summary>
        public static string FpProIniPath
        {
            get
            {
                // ordine percorso: ApplicationData, Windows
                // Cerca sulla ApplicationData
                string specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{FP_PRO_INI}");
                string autPath = string.Empty;
                if (File.Exists(specialPath))
                {
                    autPath = specialPath;
                }
                else
                {
                    // Cerca sul folder Windows
                    specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), $"{FP_PRO_INI}");
                    if (File.Exists(specialPath))
                    {
                        autPath = specialPath;
                    }
                    else
                    {
                        // NON mettere il filePath completo altrimento la windows "cacherà" le file con lo stesso nome nella directory di autenticazione di FPUtilities in Win7/8
                        autPath = $"{FP_PRO_INI}";
                    }
                }
                return autPath;
            }
        }

        /// <summary>
        /// Marker file whose presence means the one-time upgrade for the current CFG_VERSION is
        /// done. It is looked for in both folders, while CheckConfigFileCompatibility creates it
        /// only under ApplicationData.
        /// </summary>
        private static string VerFirstPath
        {
            get
            {
                // ordine percorso: ApplicationData, Windows
                // Cerca sulla ApplicationData
                string specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{VER_FIRST + CFG_VERSION.ToString()}");
                string autPath = string.Empty;
                if (File.Exists(specialPath))
                {
                    autPath = specialPath;
                }
                else
                {
                    // Cerca sul folder Windows
                    specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), $"{VER_FIRST + CFG_VERSION.ToString()}");
                    if (File.Exists(specialPath))
                    {
                        autPath = specialPath;
                    }
                    else
                    {
                        autPath = $"{VER_FIRST + CFG_VERSION.ToString()}";
                    }
                }
                return autPath;
            }
        }

        /// <summary>
        /// Read by almost every method and evaluated afresh on each access, so every read repeats
        /// the File.Exists checks. A configuration under ApplicationData takes precedence over one
        /// in the Windows folder as soon as it exists there.
        /// </summary>
        public static string CfgPath
        {
            get
            {
                // ordine percorso: ApplicationData, Windows
                // Cerca sulla ApplicationData
                string specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{CONFIG_FILE}");
                string autPath = string.Empty;
                if (File.Exists(specialPath))
                {
                    autPath = specialPath;
                }
                else
                {
                    // Cerca sul folder Windows
                    specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), $"{CONFIG_FILE}");
                    if (File.Exists(specialPath))
                    {
                        autPath = specialPath;
                    }
                    else
                    {
                        autPath = $"{CONFIG_FILE}";
                    }
                }
                return autPath;
            }
        }

        /// <summary>
        /// Legge la versione del file di configurazione (0 se la proprietà manca)
        /// </summary>
        /// <returns></returns>
        private static int GetCfgVersion()
        {
            // Starting from CFG_VERSION means a file that cannot be loaded counts as current, so
            // LoadVersionChanges then finds nothing to apply.
            int ret = CFG_VERSION;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string secPath = $"/CONFIG/GENERAL";
                XmlNode secNode = doc.DocumentElement.SelectSingleNode(secPath);
                // A missing GENERAL section or FileConfigVersion property throws
                // NullReferenceException here, and a non-numeric Value throws FormatException.
                // Both give version 0, so every block in the change file with a version above 0 is
                // then applied.
                try
                {
                    ret = Convert.ToInt32(secNode.SelectSingleNode("PROPERTY[@Name='FileConfigVersion']").Attributes["Value"].Value);
                }
                catch (Exception)
                {
                    ret = 0;
                }
            }
            catch (Exception e)
            {
                // Reached only when the file itself cannot be loaded, for example when it is
                // missing or not well-formed XML. The message is shown and ret stays at
                // CFG_VERSION.
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetCfgVersion", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ret;
        }

        /// <summary>
        /// Merges into aDoc each tagXml element of bDoc that XElementComparer finds no equal for in
        /// aDoc. Such an element is added as a sibling of the first aDoc element of the same tag
        /// for which CheckNodeParentAttributes returns true; if none qualifies, the element is not
        /// added. aDoc is changed in place and bDoc keeps its content.
        /// </summary>
        public static void CheckSingleTag(XDocument aDoc, XDocument bDoc, string tagXml)
        {

            // Except yields each distinct bDoc element that has no equal in aDoc under the
            // comparer, so a duplicate within bDoc is considered only once.
            var disjunction = bDoc.Descendants(tagXml).Except(aDoc.Descendants(tagXml), new XElementComparer());

            foreach (XElement item in disjunction)
            {
                foreach (var eledoc in aDoc.Descendants(tagXml))
                {
                    var comparer = new XElementComparer();

                    if (comparer.CheckNodeParentAttributes(eledoc, item))
                    {
                        // item still belongs to bDoc, so XContainer.Add inserts a copy and leaves
                        // the original in bDoc.
                        eledoc.Parent.Add(item);
                        // Stops at the first accepted position so the element is inserted only
                        // once.
                        break;
                    };

                }
            }
        }

        /// <summary>
        /// One-time upgrade of the user configuration against the copy shipped under the start
        /// folder, guarded by the VerFirstPath marker. With no user file, the shipped file is
        /// copied as it is. Otherwise missing PAGE, SECTION, COLUMN and PROPERTY elements are
        /// merged in, the result is saved, and CheckFileVersion applies the versioned edits. An
        /// error before the marker is written is reported and leaves the marker uncreated.
        /// </summary>
        public static void CheckConfigFileCompatibility()
        {
            // The shipped configuration sits in the fpreport subfolder of the StartPath read from
            // the INI settings.
            string strStart = DorraLor.Core.FPPro.FPProIni.System.StartPath;
            string pathConfigOrig = strStart + $"\\fpreport\\{CONFIG_FILE}";
            try
            {
                // Everything below runs only while the marker for this CFG_VERSION is absent.
                if (!File.Exists(VerFirstPath))
                {
                    if (!File.Exists(CfgPath))
                    {
                        // The copy goes next to the INI file: an INI found in the Windows folder
                        // gives the Windows folder followed by CONFIG_FILE. Replace removes every
                        // occurrence of the INI name in the path, not only the one at the end.
                        // CheckFileVersion is not called for a fresh copy.
                        string CfgPath_new = ConfigRead.FpProIniPath.Replace(ConfigRead.FP_PRO_INI, "") + ConfigRead.CONFIG_FILE;
                        File.Copy(pathConfigOrig, CfgPath_new);
                    }
                    else
                    {
                        // destDoc is the user's file and receives the merge; origDoc, the shipped
                        // file, is only read.
                        XDocument destDoc = XDocument.Load(CfgPath);
                        XDocument origDoc = XDocument.Load(pathConfigOrig);

                        // The passes run from the largest elements to the smallest and change
                        // destDoc in place. Elements added by one pass, children included, are
                        // therefore already present when the later passes compare against destDoc.
                        CheckSingleTag(destDoc, origDoc, "PAGE");
                        CheckSingleTag(destDoc, origDoc, "SECTION");
                        CheckSingleTag(destDoc, origDoc, "COLUMN");
                        CheckSingleTag(destDoc, origDoc, "PROPERTY");

                        // Saved before CheckFileVersion because that method reloads the file from
                        // CfgPath with XmlDocument.
                        destDoc.Save(CfgPath);
                        CheckFileVersion();
                    }
                    // The marker is created under ApplicationData in both branches. If that folder
                    // does not exist, File.Create throws, the error is shown, and the upgrade runs
                    // again on the next call.
                    File.Create(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{VER_FIRST + CFG_VERSION.ToString()}"));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "IsConfigFileCompatible", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Applies what LoadVersionChanges stored: first the value changes of every stored version,
        /// then the renames, all on one XmlDocument that is saved once at the end. An exception,
        /// such as an XPath that selects nothing, skips that save, so the file keeps its previous
        /// state apart from anything SetConstantAttributes already saved.
        /// </summary>
        private static void CheckFileVersion()
        {
            try
            {
                // True only when at least one block newer than the file's FileConfigVersion was
                // stored.
                bool tosave = LoadVersionChanges();
                if (tosave == true)
                {
                    XmlDocument doc = new XmlDocument();

                    doc.Load(CfgPath);

                    // Iterates every key held by the static dictionary, including entries stored
                    // by an earlier call in the same process.
                    foreach (var item in _dictVersions.Keys)
                    {
                        List<string> items = _dictVersions[item];
                        foreach (string str2 in items)
                        {
                            if (str2.Contains("/CONFIGCONSTANT/"))
                            {
                                // Receives the same doc, so the ReportMode attributes it adds are
                                // also part of the final save below.
                                SetConstantAttributes(doc, str2);
                            }
                            else
                            {
                                // set new property
                                string[] parameters = str2.Split('|');
                                // The line has the form "xpath|value"; for example
                                // "/CONFIG/GENERAL/PROPERTY[@Name='LogLevel']|2" writes Value="2".
                                // A line without '|' throws IndexOutOfRangeException at
                                // parameters[1].
                                string propPath = parameters[0];
                                string propValue = parameters[1];
                                // The path is evaluated from the document element, and an absolute
                                // path is unaffected by that context node. A path that selects
                                // nothing throws NullReferenceException.
                                doc.DocumentElement.SelectSingleNode(propPath).Attributes["Value"].Value = propValue;
                            }
                        }
                    }
                    // Rename nodes
                    foreach (var item in _dictRenames.Keys)
                    {
                        List<string> items = _dictRenames[item];
                        foreach (string str2 in items)
                        {
                            // Field 0 is the XPath of the element to rename and field 2 is the new
                            // element name; field 1 is not read.
                            string[] parameters = str2.Split('|');
                            string propPath = parameters[0];
                            string propNewName = parameters[2];
                            // A path that selects nothing leaves fromNode null, and reading
                            // ParentNode then throws, skipping the final save.
                            XmlNode fromNode = doc.DocumentElement.SelectSingleNode(propPath);
                            XmlNode fromParent = fromNode.ParentNode;
                            // XmlDocument has no way to rename an element, so a new element
                            // receives the old inner XML and a clone of each attribute.
                            XmlNode newNode = doc.CreateElement(propNewName);
                            newNode.InnerXml = fromNode.InnerXml;
                            foreach (XmlAttribute attr in fromNode.Attributes)
                            {
                                XmlAttribute newAttrib = (XmlAttribute)attr.Clone();
                                newNode.Attributes.Append(newAttrib);
                            }
                            // Inserting the new node before the old one and then removing the old
                            // one keeps the element at the same place among its siblings.
                            fromParent.InsertBefore(newNode, fromNode);
                            fromParent.RemoveChild(fromNode);
                        }
                    }

                    doc.Save(CfgPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), ex.Message, "CheckFileVersion", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Legge il file CONFIG.VER e riempie i dictionary delle modifiche (di chiave versione)
        /// </summary>
        /// <returns>Se non ha errori ma ritorna false vuol dire che il file è identico</returns>
        private static bool LoadVersionChanges()
        {
            // Parses the version-change file into _dictVersions and _dictRenames, keeping only
            // blocks whose version is above the file's FileConfigVersion, and returns whether any
            // block was kept. With FileConfigVersion 21 and CFG_VERSION 23, blocks tagged 22 and
            // 23 are stored and a block tagged 20 is read but dropped. On an error the message is
            // shown and the result reflects the blocks stored before it.
            bool bRet = false;
            try
            {
                int cfgVersion = GetCfgVersion();
                List<string> lstConfigChanges = new List<string>();
                List<string> lstConfigRenames = new List<string>();

                // A file already at or above CFG_VERSION skips parsing, so the method returns
                // false and nothing is changed.
                if (CFG_VERSION > cfgVersion)
                {
                    int verApplied = 0;
                    // If the change file exists in neither folder nor in the working directory,
                    // ReadLines throws FileNotFoundException, which the catch reports, and false
                    // is returned.
                    foreach (string strLine in File.ReadLines(VerChangeFilePath))
                    {
                        if (strLine.Contains(TAG_BEGIN_VER))
                        {
                            // A begin line without '|' throws here. Change lines are cleared at
                            // the start of each block, so any lines before the first block or
                            // between blocks are discarded.
                            verApplied = Convert.ToInt32(strLine.Split('|')[1]);
                            lstConfigChanges.Clear();
                            continue;
                        }
                        if (strLine.Contains(TAG_END_VER))
                        {
                            // Copies are stored because both working lists are cleared and reused
                            // for the next block.
                            List<string> copyList = new List<string>(lstConfigChanges);
                            if (verApplied > cfgVersion)
                            {
                                // Indexer assignment, so when a version number appears twice, only
                                // its last block is kept.
                                _dictVersions[verApplied.ToString()] = copyList;
                                bRet = true;
                            }
                            // Rename lines are cleared only at block end, not at block start, so
                            // rename lines placed between blocks count toward the next block.
                            if (lstConfigRenames.Count > 0)
                            {
                                List<string> copyListR = new List<string>(lstConfigRenames);
                                if (verApplied > cfgVersion)
                                {
                                    _dictRenames[verApplied.ToString()] = copyListR;
                                    bRet = true;
                                }
                            }
                            lstConfigRenames.Clear();
                            continue;
                        }
                        if (strLine.Contains(TAG_RENAME))
                        {
                            lstConfigRenames.Add(strLine);
                            continue;
                        }
                        // Any other line, blank lines included, becomes a change line of the
                        // current block.
                        lstConfigChanges.Add(strLine);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "LoadVersionChanges", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bRet;
        }

        /// <summary>
        /// Handles only the constant entry "/CONFIGCONSTANT/1"; any other constant line does
        /// nothing. For that entry, each page named in PrintPage.PrintPages gets a ReportMode
        /// attribute holding an FpReportMode name chosen by page name, with STANDARD for pages not
        /// listed in the switch, and the document is saved.
        /// </summary>
        private static void SetConstantAttributes(XmlDocument doc, string strLine)
        {
            try
            {
                if (strLine.Equals("/CONFIGCONSTANT/1"))
                {
                    //read pages list                    
                    foreach (string pageName in PrintPage.PrintPages)
                    {
                        string pagePath = $"/CONFIG/PAGE[@Name='{pageName}']";
                        XmlNode pageNode = doc.DocumentElement.SelectSingleNode(pagePath);
                        // The attribute is created for every page name but is attached only when
                        // that page exists in the document.
                        XmlAttribute xmlAttribute = doc.CreateAttribute("ReportMode");
                        if (pageNode != null)
                        {
                            switch (pageName)
                            {
                                case "RENDERDBFORNITORE":
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.DBFORNITORE.ToString();
                                        break;
                                    }
                                case "RENDERDBCLIENTE":
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.DBCLIENTE.ToString();
                                        break;
                                    }
                                case "RENDERFASI":
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT.ToString();
                                        break;
                                    }
                                case "RENDERDOCCEDICPRESTAZIONE":
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.DOC_CE.ToString();
                                        break;
                                    }
                                // Both pages of the DOC_CE group map to the same mode; this page
                                // name is matched exactly as it is spelled in the configuration.
                                case "RENDERDCOUMENTCE":
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.DOC_CE.ToString();
                                        break;
                                    }
                                default:
                                    {
                                        xmlAttribute.Value = FpReport.Utilities.FpReportParamObject.FpReportMode.STANDARD.ToString();
                                        break;
                                    }
                            }
                            // XmlAttributeCollection.Append replaces an existing attribute with
                            // the same name, so applying the entry again still leaves one
                            // ReportMode per page.
                            pageNode.Attributes.Append(xmlAttribute);
                        }
                    }
                    // CheckFileVersion saves this same document again after its other edits.
                    doc.Save(CfgPath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "SetConstantAttributes", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Found by the same folder search as the other path properties; RestoreBackupFile copies
        /// this file over the working configuration.
        /// </summary>
        public static string CfgPathBackup
        {
            get
            {
                // ordine percorso: ApplicationData, Windows
                // Cerca sulla ApplicationData
                string specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), $"DorraLor{Path.DirectorySeparatorChar}FP_PRO{Path.DirectorySeparatorChar}{CONFIG_BK_FILE}");
                string autPath = string.Empty;
                if (File.Exists(specialPath))
                {
                    autPath = specialPath;
                }
                else
                {
                    // Cerca sul folder Windows
                    specialPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), $"{CONFIG_BK_FILE}");
                    if (File.Exists(specialPath))
                    {
                        autPath = specialPath;
                    }
                    else
                    {
                        autPath = $"{CONFIG_BK_FILE}";
                    }
                }
                return autPath;
            }
        }

        /// <summary>
        /// On a load failure this returns an empty XmlDocument whose DocumentElement is null, so
        /// callers must check for that before querying.
        /// </summary>
        public static XmlDocument LoadCfgFile()
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.Load(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "LoadCfgFile", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);

            }

            return doc;
        }

        public static void RestoreBackupFile()
        {
            try
            {
                // Read once so the delete and the copy use the same path. After the delete, a new
                // read of CfgPath would resolve to the Windows folder or to the bare file name.
                string cfgPath = CfgPath;
                if (File.Exists(cfgPath))
                {
                    File.Delete(cfgPath);
                }
                // If the copy fails after the delete, the message box is shown and no
                // configuration remains at cfgPath.
                File.Copy(CfgPathBackup, cfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "RestoreBackupFile", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Looks up strtag in the translation table and returns the result as it is.
        /// </summary>
        public static string TranslateTagName(string strtag)
        {
            return FppTranslatorMsg.GetValue(strtag);
        }



        /// <summary>
        /// Searches the nodes selected by strPath, expected to carry Name and Value attributes, for
        /// the first one named propertyName, and parses its Value as a bool. Returns true if the
        /// node was found. propValue is reset to false first, so a miss leaves it false.
        /// Convert.ToBoolean accepts "true" or "false" in any letter case; anything else throws
        /// FormatException, which is reported while the method returns false.
        /// </summary>
        public static bool IsPropertyAvailable(string strPath, string propertyName, ref bool propValue)
        {
            bool bfind = false;
            propValue = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);

                foreach (XmlNode item in doc.DocumentElement.SelectNodes(strPath))
                {
                    // A selected node without a Name attribute throws NullReferenceException here
                    // and ends the search.
                    if (item.Attributes["Name"].Value == propertyName)
                    {
                        propValue = Convert.ToBoolean(item.Attributes["Value"].Value);
                        bfind = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "IsPropertyAvailable", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bfind;
        }

        /// <summary>
        /// Same search as the bool overload, but Value is parsed with Convert.ToInt32; propValue is
        /// reset to 0 and stays 0 on a miss or an error.
        /// </summary>
        public static bool IsPropertyAvailable(string strPath, string propertyName, ref int propValue)
        {
            bool bfind = false;
            propValue = 0;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);

                foreach (XmlNode item in doc.DocumentElement.SelectNodes(strPath))
                {
                    if (item.Attributes["Name"].Value == propertyName)
                    {
                        propValue = Convert.ToInt32(item.Attributes["Value"].Value);
                        bfind = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "IsPropertyAvailable", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bfind;
        }

        /// <summary>
        /// Builds one CellDetailRP per COLUMN of the section; unless searchAll is true, columns
        /// whose IsVisible is false are left out. Because the properties are parsed before that
        /// filter, every column, hidden ones too, must carry all the PROPERTY children read below
        /// except isSpanRow. A missing one throws, and the list read up to that column is returned.
        /// </summary>
        public static List<CellDetailRP> ReadCellDataRP(string page, string section, bool searchAll = false)
        {
            List<CellDetailRP> lst = new List<CellDetailRP>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    CellDetailRP data = new CellDetailRP();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.col = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                    data.row = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                    data.spanCol = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                    data.isBackColoGrey = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsBackColoGrey']").Attributes["Value"].Value);
                    data.hideLabel = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='HideLabel']").Attributes["Value"].Value);
                    data.colWidth = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='ColWidth']").Attributes["Value"].Value);
                    // The Value must be a member name of C1Preview's AlignHorzEnum; Enum.Parse
                    // matches it case-sensitively.
                    data.alignHorz = (C1.C1Preview.AlignHorzEnum)Enum.Parse(typeof(C1.C1Preview.AlignHorzEnum), node.SelectSingleNode("PROPERTY[@Name='AlignHorz']").Attributes["Value"].Value);
                    // isSpanRow is optional and reads as false when absent.
                    data.isSpanRow = node.SelectSingleNode("PROPERTY[@Name='isSpanRow']") != null ? Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='isSpanRow']").Attributes["Value"].Value) : false;

                    if (!searchAll)
                    {
                        if (data.isVisible)
                        {
                            lst.Add(data);
                        }
                    }
                    else
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadCellDataRP", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        /// <summary>
        /// Lettura dei dati relativi una colonna della stampa fornitura/cliente
        /// </summary>
        public static CellDetailRP GetColDataRP(string page, string section, string column)
        {
            // If the named column or one of its required properties is missing, the exception is
            // reported and the object comes back with only the fields set before the failure.
            CellDetailRP data = new CellDetailRP();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN[@Name='{column}']";
                XmlNode dataNode = doc.DocumentElement.SelectSingleNode(colpath);

                data.title = dataNode.Attributes["Name"].Value;
                data.isVisible = Convert.ToBoolean(dataNode.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                data.col = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                data.row = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                data.spanCol = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                data.isBackColoGrey = Convert.ToBoolean(dataNode.SelectSingleNode("PROPERTY[@Name='IsBackColoGrey']").Attributes["Value"].Value);
                data.hideLabel = Convert.ToBoolean(dataNode.SelectSingleNode("PROPERTY[@Name='HideLabel']").Attributes["Value"].Value);
                data.colWidth = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='ColWidth']").Attributes["Value"].Value);
                data.alignHorz = (C1.C1Preview.AlignHorzEnum)Enum.Parse(typeof(C1.C1Preview.AlignHorzEnum), dataNode.SelectSingleNode("PROPERTY[@Name='AlignHorz']").Attributes["Value"].Value);
                data.isSpanRow = dataNode.SelectSingleNode("PROPERTY[@Name='isSpanRow']") != null ? Convert.ToBoolean(dataNode.SelectSingleNode("PROPERTY[@Name='isSpanRow']").Attributes["Value"].Value) : false;

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetColDataRP", page, column, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return data;
        }

        /// <summary>
        /// Modifica dei dati relativi una colonna della stampa fornitura/cliente
        /// </summary>
        public static void SetColDataRP(CellDetailRP value, string page, string section, string column)
        {
            // Saves once at the end, so a missing column or property leaves the file untouched.
            // Booleans are lowered because bool.ToString gives "True" or "False". title and
            // alignHorz are not written.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN[@Name='{column}']";
                XmlNode dataNode = doc.DocumentElement.SelectSingleNode(colpath);

                dataNode.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value = value.isVisible.ToString().ToLower();
                dataNode.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value = value.col.ToString();
                dataNode.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = value.row.ToString();
                dataNode.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value = value.spanCol.ToString();
                dataNode.SelectSingleNode("PROPERTY[@Name='HideLabel']").Attributes["Value"].Value = value.hideLabel.ToString().ToLower();
                dataNode.SelectSingleNode("PROPERTY[@Name='IsBackColoGrey']").Attributes["Value"].Value = value.isBackColoGrey.ToString().ToLower();
                dataNode.SelectSingleNode("PROPERTY[@Name='ColWidth']").Attributes["Value"].Value = value.colWidth.ToString();
                // isSpanRow is written only when the property already exists; this method does not
                // create it.
                if (dataNode.SelectSingleNode("PROPERTY[@Name='isSpanRow']") != null)
                {
                    dataNode.SelectSingleNode("PROPERTY[@Name='isSpanRow']").Attributes["Value"].Value = value.isSpanRow.ToString().ToLower();
                }
                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetColDataRP", page, column, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Trasforma un elemento colonna in non visibile
        /// </summary>
        public static void HideColumnsRP(List<string> listCols, string page, string section)
        {
            // Uses one document and a single save for the whole list, so an unknown column name
            // throws and none of the listed columns are saved. Unlike ManageColumnVisibilityCUTL,
            // it leaves the other columns' positions and the table's ColCount unchanged.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                foreach (string colname in listCols)
                {
                    string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN[@Name='{colname}']";
                    XmlNode dataNode = doc.DocumentElement.SelectSingleNode(colpath);

                    dataNode.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value = "false";
                }
                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "HideColumnsRP", page, "", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the names of the pages that have a direct child whose Name attribute is
        /// RENDERPROFILE; the break lists each page at most once.
        /// </summary>
        public static List<string> GetPagesWithProfile()
        {
            List<string> lst = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string pagePath = $"/CONFIG/PAGE";
                foreach (XmlNode pageNode in doc.DocumentElement.SelectNodes(pagePath))
                {
                    foreach (XmlNode node in pageNode.ChildNodes)
                    {
                        try
                        {
                            // Children without a Name attribute, and comment or text nodes whose
                            // Attributes collection is null, throw here and are skipped by the
                            // inner catch.
                            if (node.Attributes["Name"].Value == "RENDERPROFILE")
                            {
                                lst.Add(pageNode.Attributes["Name"].Value);
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // mi aspetto una decina di eccezzioni in quanto alcuni pageNode non hanno tagChild con attributo Name
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetPagesWithProfile", CfgPath),
                                    FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        /// <summary>
        /// Same scan as GetPagesWithProfile, looking for children named RENDERCUSTOM.
        /// </summary>
        public static List<string> GetPagesWithCustomizes()
        {
            List<string> lst = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string pagePath = $"/CONFIG/PAGE";
                foreach (XmlNode pageNode in doc.DocumentElement.SelectNodes(pagePath))
                {
                    foreach (XmlNode node in pageNode.ChildNodes)
                    {
                        try
                        {
                            if (node.Attributes["Name"].Value == "RENDERCUSTOM")
                            {
                                lst.Add(pageNode.Attributes["Name"].Value);
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // mi aspetto una decina di eccezzioni in quanto alcuni pageNode non hanno tagChild con attributo Name
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetPagesWithCustomizes", CfgPath),
                                    FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa fornitura/cliente
        /// </summary>
        public static TableDrawRP ReadTabDrawDataRP(string page, string section)
        {
            // Reads the optional CELL_DRAW and TABLE nodes of a section; a missing node leaves its
            // fields at TableDrawRP's initial values. Inside TABLE only RowCount, RowHeight and
            // ShowBorder are required. The others fall back to ColCount 1, FirstColwidth 20,
            // FontSize 8, SpanRow 1, LabelBorderExt 0, 1 for both label counts, and tabIsOrizontal
            // false.
            TableDrawRP tabData = new TableDrawRP();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/CELL_DRAW";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (tabNode != null)
                {
                    // A missing dxf size reads as 0.
                    tabData.cellDrawDxfHeight = tabNode.SelectSingleNode("PROPERTY[@Name='dxfHeight']") != null ? Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='dxfHeight']").Attributes["Value"].Value) : 0;
                    tabData.cellDrawDxfWidth = tabNode.SelectSingleNode("PROPERTY[@Name='dxfWidth']") != null ? Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='dxfWidth']").Attributes["Value"].Value) : 0;
                }

                tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode2 = doc.DocumentElement.SelectSingleNode(tabpath);
                if (tabNode2 != null)
                {
                    tabData.tabColCount = tabNode2.SelectSingleNode("PROPERTY[@Name='ColCount']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value) : 1;
                    tabData.tabRowCount = Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                    tabData.tabFstColWidth = tabNode2.SelectSingleNode("PROPERTY[@Name='FirstColwidth']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='FirstColwidth']").Attributes["Value"].Value) : 20;
                    tabData.tabRowHeight = Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                    tabData.tabFontSize = tabNode2.SelectSingleNode("PROPERTY[@Name='FontSize']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='FontSize']").Attributes["Value"].Value) : 8;
                    tabData.tabShowBorder = Convert.ToBoolean(tabNode2.SelectSingleNode("PROPERTY[@Name='ShowBorder']").Attributes["Value"].Value);
                    tabData.tabSpanRow = tabNode2.SelectSingleNode("PROPERTY[@Name='SpanRow']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='SpanRow']").Attributes["Value"].Value) : 1;
                    tabData.tabLabelBorderExt = tabNode2.SelectSingleNode("PROPERTY[@Name='LabelBorderExt']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='LabelBorderExt']").Attributes["Value"].Value) : 0;
                    tabData.tabLabelHorizontalNumber = tabNode2.SelectSingleNode("PROPERTY[@Name='LabelHorizontalNumber']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='LabelHorizontalNumber']").Attributes["Value"].Value) : 1;
                    tabData.tabLabelVerticalNumber = tabNode2.SelectSingleNode("PROPERTY[@Name='LabelVerticalNumber']") != null ? Convert.ToInt32(tabNode2.SelectSingleNode("PROPERTY[@Name='LabelVerticalNumber']").Attributes["Value"].Value) : 1;
                    tabData.tabIsOrizontal = tabNode2.SelectSingleNode("PROPERTY[@Name='tabIsOrizontal']") != null ? Convert.ToBoolean(tabNode2.SelectSingleNode("PROPERTY[@Name='tabIsOrizontal']").Attributes["Value"].Value) : false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDrawDataRP", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Write counterpart of ReadTabDrawDataRP. When the node exists, dxfHeight and dxfWidth in
        /// CELL_DRAW, and ColCount, RowCount, RowHeight, FontSize and ShowBorder in TABLE, must
        /// exist, or the exception skips the save. FirstColwidth and the label options are written
        /// only when present.
        /// </summary>
        public static void WriteTabDrawDataRP(TableDrawRP tabData, string page, string section)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/CELL_DRAW";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (tabNode != null)
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='dxfHeight']").Attributes["Value"].Value = tabData.cellDrawDxfHeight.ToString();
                    tabNode.SelectSingleNode("PROPERTY[@Name='dxfWidth']").Attributes["Value"].Value = tabData.cellDrawDxfWidth.ToString();
                }

                tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode2 = doc.DocumentElement.SelectSingleNode(tabpath);
                if (tabNode2 != null)
                {
                    tabNode2.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value = tabData.tabColCount.ToString();
                    tabNode2.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value = tabData.tabRowCount.ToString();
                    if (tabNode2.SelectSingleNode("PROPERTY[@Name='FirstColwidth']") != null)
                        tabNode2.SelectSingleNode("PROPERTY[@Name='FirstColwidth']").Attributes["Value"].Value = tabData.tabFstColWidth.ToString();
                    tabNode2.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value = tabData.tabRowHeight.ToString();
                    tabNode2.SelectSingleNode("PROPERTY[@Name='FontSize']").Attributes["Value"].Value = tabData.tabFontSize.ToString();
                    tabNode2.SelectSingleNode("PROPERTY[@Name='ShowBorder']").Attributes["Value"].Value = tabData.tabShowBorder.ToString().ToLower();
                    // The label layout options are written only for the RENDERCUSTOM section.
                    if (section.Equals("RENDERCUSTOM"))
                    {
                        if (tabNode2.SelectSingleNode("PROPERTY[@Name='LabelBorderExt']") != null)
                            tabNode2.SelectSingleNode("PROPERTY[@Name='LabelBorderExt']").Attributes["Value"].Value = tabData.tabLabelBorderExt.ToString();
                        if (tabNode2.SelectSingleNode("PROPERTY[@Name='LabelHorizontalNumber']") != null)
                            tabNode2.SelectSingleNode("PROPERTY[@Name='LabelHorizontalNumber']").Attributes["Value"].Value = tabData.tabLabelHorizontalNumber.ToString();
                        if (tabNode2.SelectSingleNode("PROPERTY[@Name='LabelVerticalNumber']") != null)
                            tabNode2.SelectSingleNode("PROPERTY[@Name='LabelVerticalNumber']").Attributes["Value"].Value = tabData.tabLabelVerticalNumber.ToString();
                        if (tabNode2.SelectSingleNode("PROPERTY[@Name='tabIsOrizontal']") != null)
                            tabNode2.SelectSingleNode("PROPERTY[@Name='tabIsOrizontal']").Attributes["Value"].Value = tabData.tabIsOrizontal.ToString().ToLower();
                    }
                }
                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "WriteTabDrawDataRP", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa testatta profilo
        /// </summary>
        public static TableDrawHeadBase ReadTabDrawDataHB(string page, string section)
        {
            // All five TABLE properties are required. A missing TABLE or property is reported, and
            // the fields after it keep their initial values.
            TableDrawHeadBase tabData = new TableDrawHeadBase();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                tabData.tabFstColWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FirstColwidth']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                tabData.tabShowBorder = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowBorder']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDrawDataHB", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa STRUTTURE A SFALDO
        /// </summary>
        public static TableDrawStSe ReadTabDrawDataStSe(string page, string section)
        {
            // Reads nine required TABLE properties in the order listed; a failure stops at the
            // first missing one and leaves the later fields unset.
            TableDrawStSe tabData = new TableDrawStSe();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                tabData.tabShowNote = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowNote']").Attributes["Value"].Value);
                tabData.tabMaxNoteRows = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='MaxNoteRows']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                tabData.tabShowBorder = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowBorder']").Attributes["Value"].Value);
                tabData.tabFirstColwidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FirstColwidth']").Attributes["Value"].Value);
                tabData.tabBarcodeRowW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='BarcodeRowW']").Attributes["Value"].Value);
                tabData.tabNoteLabelW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='NoteLabelW']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDrawDataStSe", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Reads the column and row counts plus the horizontal and vertical section counts from
        /// TABLE; all four are required.
        /// </summary>
        public static TableDrawImgStSe ReadTabDrawImgDataStSe(string page, string section)
        {
            TableDrawImgStSe tabData = new TableDrawImgStSe();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                tabData.tabHSectionsNum = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HSectionsNum']").Attributes["Value"].Value);
                tabData.tabVSectionsNum = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='VSectionsNum']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDrawImgDataStSe", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Lettura dei dati relativi una colonna della stampa cut list
        /// </summary>
        public static List<ColumnDetailBase> ReadColDataCUTL(string page, string section)
        {
            // Returns only the visible columns, each with its position, span and bold flag. Col,
            // SpanCol and IsBold are parsed for hidden columns too, so every COLUMN needs them.
            List<ColumnDetailBase> lst = new List<ColumnDetailBase>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColumnDetailBase data = new ColumnDetailBase();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.col = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                    data.spanCol = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                    data.isBold = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsBold']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataCUTL", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);

            }
            return lst;
        }

        /// <summary>
        /// Like ReadColDataCUTL, but reads only the name, visibility and bold flag.
        /// </summary>
        public static List<ColumnDetailBase_Compact> ReadColDataMinimal(string page, string section)
        {
            List<ColumnDetailBase_Compact> lst = new List<ColumnDetailBase_Compact>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColumnDetailBase_Compact data = new ColumnDetailBase_Compact();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.isBold = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsBold']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataMinimal", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);

            }
            return lst;
        }

        /// <summary>
        /// Returns the names of the visible columns; only IsVisible is required.
        /// </summary>
        public static List<ColumnDetailCompItems> ReadColDataCompItems(string page, string section)
        {
            List<ColumnDetailCompItems> lst = new List<ColumnDetailCompItems>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColumnDetailCompItems data = new ColumnDetailCompItems();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataCompItems", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);

            }
            return lst;
        }

        /// <summary>
        /// Lettura dei dati relativi alla colonna corpo della stampa elenco compatto (solo testo)
        /// </summary>
        public static List<ColumnDetailCompItems> ReadColDataTextCompItems(string page, string section)
        {
            // Same reading as ReadColDataCompItems, applied here to the text-only body section;
            // only the name in the error text differs.
            List<ColumnDetailCompItems> lst = new List<ColumnDetailCompItems>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColumnDetailCompItems data = new ColumnDetailCompItems();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataTextCompItems", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        public static ColumnDetailBarGraph ReadColDataBarGraph(string page, string section)
        {
            ColumnDetailBarGraph data = new ColumnDetailBarGraph();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                // SelectSingleNode on the COLUMN path takes the section's first COLUMN in document
                // order. SpanRow is required here.
                XmlNode dataNode = doc.DocumentElement.SelectSingleNode(colpath);

                data.title = dataNode.Attributes["Name"].Value;
                data.isVisible = Convert.ToBoolean(dataNode.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                data.col = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                data.row = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                data.spanCol = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                data.spanRow = Convert.ToInt32(dataNode.SelectSingleNode("PROPERTY[@Name='SpanRow']").Attributes["Value"].Value);

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataBarGraph", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return data;
        }

        /// <summary>
        /// Writes back only Col and Row, and only of the section's first COLUMN, the same one
        /// ReadColDataBarGraph reads.
        /// </summary>
        public static void WriteColDataBarGraph(string page, string section, ColumnDetailBarGraph value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                XmlNode dataNode = doc.DocumentElement.SelectSingleNode(colpath);
                dataNode.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value = value.col.ToString();
                dataNode.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = value.row.ToString();
                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "WriteColDataBarGraph", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the visible columns with position, span, bold flag and width; ColWidth is
        /// required on every column.
        /// </summary>
        public static List<ColumnDetailExtended> ReadColDataExt(string page, string section)
        {
            List<ColumnDetailExtended> lst = new List<ColumnDetailExtended>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColumnDetailExtended data = new ColumnDetailExtended();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.col = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                    data.spanCol = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                    data.isBold = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsBold']").Attributes["Value"].Value);
                    data.colWidth = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='ColWidth']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataFIT", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa CUT LIST.
        /// </summary>
        public static TableDrawCUTL ReadTabDataCUTL(string page, string section)
        {
            // Reads five required TABLE properties, stopping at the first one missing.
            TableDrawCUTL tabData = new TableDrawCUTL();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                tabData.tabColIdCompact = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ColIDCompact']").Attributes["Value"].Value);
                tabData.tabShowGrid = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowGrid']").Attributes["Value"].Value);
                tabData.tabAlternateColor = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='AlternateColor']").Attributes["Value"].Value);

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDataCUTL", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }


        /// <summary>
        /// Returns the visible columns with their row and bold flag, in document order rather than
        /// sorted by Row.
        /// </summary>
        public static List<ColDetailOffSqGP> ReadColDataOffSqGP(string page, string section)
        {
            List<ColDetailOffSqGP> lst = new List<ColDetailOffSqGP>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColDetailOffSqGP data = new ColDetailOffSqGP();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.row = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                    data.isBold = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsBold']").Attributes["Value"].Value);
                    if (data.isVisible)
                        lst.Add(data);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDataOffSqGP", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return lst;
        }

        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa RENDER OFFSQUARE GP.
        /// </summary>
        public static TableDrawOffSqGP ReadTabDataOffSqGP(string page, string section)
        {
            // Reads five required TABLE properties, stopping at the first one missing.
            TableDrawOffSqGP tabData = new TableDrawOffSqGP();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                tabData.tabRowCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                tabData.tabShowGrid = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowGrid']").Attributes["Value"].Value);
                tabData.tabAlternateColor = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='AlternateColor']").Attributes["Value"].Value);

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDataOffSqGP", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Reads only ColCount and RowHeight, both required.
        /// </summary>
        public static TableDrawBase ReadTabDataBase(string page, string section)
        {
            TableDrawBase tabData = new TableDrawBase();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDataBase", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Gestisce la visibilta di una colonna e correla la posizione delle colonne successive
        /// comporta anche un correlazione dell anumero totale di colonne della tabella
        /// ATTENZIONE: PER LA CUT LIST
        /// </summary>
        public static void ManageColumnVisibilityCUTL(string page, string section, bool value, string colName, XmlDocument doc)
        {
            // Sets one column's IsVisible, shifts the other columns so positions stay contiguous,
            // and adjusts the table's ColCount by the column's span. For example, hiding a column
            // at Col 3 with SpanCol 2 moves every other column at Col 3 or beyond back by 2 (Col 5
            // becomes 3) and turns ColCount 9 into 7; showing it again adds the 2 back. A caller
            // may pass its own document so these edits join its pending ones; the result is saved
            // to CfgPath either way.
            try
            {
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.Load(CfgPath);
                }
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                // doc.SelectNodes with an absolute path selects the same nodes as going through
                // DocumentElement.
                XmlNodeList lstnodes = doc.SelectNodes(colpath);
                int colnum = 0;
                int colspan = 0;
                foreach (XmlNode node in lstnodes)
                {
                    // Columns are matched by exact Name, and the break stops at the first match.
                    if (node.Attributes["Name"].Value == colName)
                    {
                        // salvo l'intero colonna modificata
                        node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value = value.ToString().ToLower();

                        // The position comes from Col, or from Row for sections laid out in rows;
                        // with neither, colnum stays 0.
                        if (node.SelectSingleNode("PROPERTY[@Name='Col']") != null)
                        {
                            colnum = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                        }
                        else if (node.SelectSingleNode("PROPERTY[@Name='Row']") != null)
                        {
                            colnum = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                        }

                        // Without SpanCol the span stays 0, so the other columns and ColCount are
                        // rewritten with their current values. The same happens when colName is
                        // not found, and then no IsVisible is changed.
                        if (node.SelectSingleNode("PROPERTY[@Name='SpanCol']") != null)
                        {
                            colspan = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='SpanCol']").Attributes["Value"].Value);
                        }
                        break;
                    }
                }

                //gestisco le colonne successive
                foreach (XmlNode node in lstnodes)
                {
                    int colCurr = 0;

                    if (node.SelectSingleNode("PROPERTY[@Name='Col']") != null)
                    {
                        colCurr = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value);
                    }
                    else if (node.SelectSingleNode("PROPERTY[@Name='Row']") != null)
                    {
                        colCurr = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                    }

                    bool oldvalue = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    string colCurrName = node.Attributes["Name"].Value;
                    // Every other column at or after the toggled position shifts, visible or not.
                    // The name check keeps the toggled column itself, which shares that position,
                    // from moving.
                    if (colCurr >= colnum && colCurrName != colName)
                    {
                        if (value == true)
                        {
                            // Each shift is logged through LogUtils.TraceCfgFileAction with the
                            // new position before the node is changed.
                            LogUtils.TraceCfgFileAction("PATH: " + colpath + " - NAME: " + colCurrName + " - COL: " + (colCurr + colspan).ToString());

                            if (node.SelectSingleNode("PROPERTY[@Name='Col']") != null)
                            {
                                node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value = (colCurr + colspan).ToString();
                            }
                            else if (node.SelectSingleNode("PROPERTY[@Name='Row']") != null)
                            {
                                node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = (colCurr + colspan).ToString();
                            }
                        }
                        else
                        {
                            LogUtils.TraceCfgFileAction("PATH: " + colpath + " - NAME: " + colCurrName + " - COL: " + (colCurr - colspan).ToString());

                            if (node.SelectSingleNode("PROPERTY[@Name='Col']") != null)
                            {
                                node.SelectSingleNode("PROPERTY[@Name='Col']").Attributes["Value"].Value = (colCurr - colspan).ToString();
                            }
                            else if (node.SelectSingleNode("PROPERTY[@Name='Row']") != null)
                            {
                                node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = (colCurr - colspan).ToString();
                            }
                        }
                    }
                }

                // aggiorno il numero delle colonne nella tabella
                colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE/PROPERTY[@Name='ColCount']";
                // ColCount is optional; without it only the positions change.
                XmlNode tabNode = doc.SelectSingleNode(colpath);
                if (tabNode != null)
                {
                    int colcount = Convert.ToInt32(tabNode.Attributes["Value"].Value);
                    // With ColCount 7 and a span of 2, showing the column gives 9 and hiding it
                    // gives 5.
                    if (value == true)
                    {
                        LogUtils.TraceCfgFileAction("PATH: " + colpath + " - COLNUM: " + (colcount + colspan).ToString());
                        tabNode.Attributes["Value"].Value = (colcount + colspan).ToString();
                    }
                    else
                    {
                        LogUtils.TraceCfgFileAction("PATH: " + colpath + " - COLNUM: " + (colcount - colspan).ToString());
                        tabNode.Attributes["Value"].Value = (colcount - colspan).ToString();
                    }
                }

                // Saved here even when the document came from the caller; SaveConfigChanges relies
                // on this save for the IsVisible changes it forwards.
                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ManageColumnVisibilityCUTL", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gestisce la visibilta di una colonna e correla la posizione delle colonne successive
        /// comporta anche un correlazione dell anumero totale di righe della tabella
        /// ATTENZIONE: PER LA STAMPA DI GALLERIA PROFILO
        /// </summary>
        public static void ManageColumnVisibilityGP(string page, string section, bool value, string colName, XmlDocument doc)
        {
            // Row-based counterpart of ManageColumnVisibilityCUTL. It moves columns by one row
            // instead of a span, shifts only columns that are visible, and changes RowCount by
            // one. For example, hiding a column at Row 2 moves a visible column at Row 4 to Row 3
            // and turns RowCount 10 into 9. Every column needs Row and IsVisible, and RowCount
            // must exist, or the exception skips the save.
            try
            {
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.Load(CfgPath);
                }
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                XmlNodeList lstnodes = doc.SelectNodes(colpath);
                int rownum = 0;
                foreach (XmlNode node in lstnodes)
                {
                    if (node.Attributes["Name"].Value == colName)
                    {
                        // salvo l'intero colonna modificata
                        node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value = value.ToString().ToLower();
                        // If colName is not found, rownum stays 0, so every visible column moves
                        // by one row and RowCount still changes.
                        rownum = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                        break;
                    }
                }

                // gestisco le colonne successive
                foreach (XmlNode node in lstnodes)
                {
                    int colCurr = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value);
                    // The toggled column's IsVisible was already updated in the first loop, and
                    // the name check below keeps that column from moving.
                    bool oldvalue = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    string rowCurrName = node.Attributes["Name"].Value;
                    if (colCurr >= rownum & oldvalue == true && rowCurrName != colName)
                    {
                        if (value == true)
                        {
                            LogUtils.TraceCfgFileAction("PATH: " + colpath + " - NAME: " + rowCurrName + " - ROW: " + (colCurr + 1).ToString());

                            node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = (colCurr + 1).ToString();
                        }
                        else
                        {
                            LogUtils.TraceCfgFileAction("PATH: " + colpath + " - NAME: " + rowCurrName + " - ROW: " + (colCurr - 1).ToString());

                            node.SelectSingleNode("PROPERTY[@Name='Row']").Attributes["Value"].Value = (colCurr - 1).ToString();
                        }
                    }
                }
                // aggiorno il numero delle righe nella tabella

                colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE/PROPERTY[@Name='RowCount']";
                XmlNode tabNode = doc.SelectSingleNode(colpath);
                // RowCount is required here; a missing node throws before the save.
                int rowcount = Convert.ToInt32(tabNode.Attributes["Value"].Value);
                if (value == true)
                {
                    LogUtils.TraceCfgFileAction("PATH: " + colpath + " - ROWCOUNT: " + (rowcount + 1).ToString());
                    tabNode.Attributes["Value"].Value = (rowcount + 1).ToString();
                }
                else
                {
                    LogUtils.TraceCfgFileAction("PATH: " + colpath + " - ROWCOUNT: " + (rowcount - 1).ToString());
                    tabNode.Attributes["Value"].Value = (rowcount - 1).ToString();
                }

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ManageColumnVisibilityCUTL", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// verifica la visibiltà di una colonna
        /// </summary>
        public static bool IsColumnVisibleCUTL(string page, string section, string colName)
        {
            // Returns the IsVisible of the column named colName, or false when no column has that
            // name. There is no break, so when names repeat the last match wins.
            bool bRet = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    if (node.Attributes["Name"].Value == colName)
                    {
                        bRet = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "IsColumnVisibleCUTL", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bRet;
        }

        /// <summary>
        /// Writes ColIDCompact as lowercase "true" or "false"; the property must already exist,
        /// because it is not created.
        /// </summary>
        public static void SetCompactID(string page, string section, bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                doc.Load(CfgPath);
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (value == true)
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='ColIDCompact']").Attributes["Value"].Value = "true";
                }
                else
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='ColIDCompact']").Attributes["Value"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - COLIDCOMPACT: " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetCompactID", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes IgnoreItemLabel in the page's PAGEOPTIONS table; a missing property throws and
        /// nothing is saved.
        /// </summary>
        public static void SetIgnoreItemLabel(string page, bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='PAGEOPTIONS']/TABLE";
                doc.Load(CfgPath);
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (value == true)
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='IgnoreItemLabel']").Attributes["Value"].Value = "true";
                }
                else
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='IgnoreItemLabel']").Attributes["Value"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - IGNOREITEMLABEL: " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetIgnoreItemLabel", page, "PAGEOPTIONS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Stores the flag in the Checked attribute of the PAGE element itself; a page without that
        /// attribute throws and nothing is saved.
        /// </summary>
        public static void SetCheckedPage(string page, bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']";
                doc.Load(CfgPath);
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (value == true)
                {
                    tabNode.Attributes["Checked"].Value = "true";
                }
                else
                {
                    tabNode.Attributes["Checked"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - Checked: " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetCheckedPage", page, "PAGEOPTIONS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reads the Checked attribute of the PAGE element; returns false, after the message, when
        /// the page or the attribute is missing.
        /// </summary>
        public static bool GetCheckedPage(string page)
        {
            bool bret = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']";
                doc.Load(CfgPath);
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                bret = Convert.ToBoolean(tabNode.Attributes["Checked"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetCheckedPage", page, "", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bret;
        }

        /// <summary>
        /// Reads ColIDCompact from the section's TABLE; returns false on any error.
        /// </summary>
        public static bool GetCompactID(string page, string section)
        {
            bool bret = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                bret = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ColIDCompact']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetCompactID", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bret;
        }

        /// <summary>
        /// Reads AutoPreview from GENERAL; returns false on any error.
        /// </summary>
        public static bool GetIsAutoPreview()
        {
            bool bret = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/GENERAL";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                bret = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='AutoPreview']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetIsAutoPreview", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bret;
        }

        /// <summary>
        /// Defaults to 1 when the file or LogLevel cannot be read, though the error message is
        /// still shown.
        /// </summary>
        public static int GetLogLevel()
        {
            int ret = 1;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/GENERAL";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                ret = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='LogLevel']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetLogLevel", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return ret;
        }

        /// <summary>
        /// Reads the general InchFraction flag from GENERAL.
        /// </summary>
        public static bool GetIsInchFraction()
        {
            bool bret = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/GENERAL";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                bret = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='InchFraction']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetIsInchFraction", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bret;
        }

        /// <summary>
        /// Per-table variant: reads InchFraction from the section's TABLE instead of GENERAL.
        /// </summary>
        public static bool GetIsInchFraction(string page, string section)
        {
            bool bret = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                bret = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='InchFraction']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetIsInchFraction", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bret;
        }

        /// <summary>
        /// Writes AutoPreview in GENERAL, logs the change, and saves.
        /// </summary>
        public static void SetIsAutoPreview(bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/GENERAL";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (value == true)
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='AutoPreview']").Attributes["Value"].Value = "true";
                }
                else
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='AutoPreview']").Attributes["Value"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - AUTOPREVIEW: " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "SetIsAutoPreview", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes only the general InchFraction in GENERAL; per-table flags are not touched.
        /// </summary>
        public static void SetIsInchFraction(bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/GENERAL";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                if (value == true)
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='InchFraction']").Attributes["Value"].Value = "true";
                }
                else
                {
                    tabNode.SelectSingleNode("PROPERTY[@Name='InchFraction']").Attributes["Value"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - INCHFRACTION: " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "SetIsInchFraction", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Verifica l'altezza della testata per la stampa profilo
        /// </summary>
        public static int GetHeaderProfHeight(string page, string section)
        {
            int height = 0;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                int rowheight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                // The height covers one row more than RowCount: RowCount 4 with RowHeight 5 gives
                // (4 + 1) * 5 = 25. It is 0 when reading fails.
                height = (Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value) + 1) * rowheight;
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetHeaderProfHeight", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return height;
        }

        /// <summary>
        /// Salva le modifiche fatte alle opzioni di stampa CON LA GESTIONE DELLE COLONNE INVISIBILI PER CUT LIST
        /// </summary>
        public static void SaveConfigChanges(Dictionary<string, string> dictOptChanges, string page, string section, XmlDocument doc)
        {
            // Applies edits keyed by PROPERTY XPath to the caller's document and saves after each
            // entry, so a failure keeps the entries already saved. "Orizzontale" and "Verticale"
            // become "true" and "false"; other values are written as given. An IsVisible change on
            // a column path also goes through ManageColumnVisibilityCUTL, which shifts the other
            // columns and saves. The exceptions are the RENDERCOMPACTEDITEMSLIST page and sections
            // whose names contain HEADERTABLE, RENDERPROFILE or RENDERCUSTOM, where only the flag
            // changes.
            try
            {
                foreach (string propPath in dictOptChanges.Keys)
                {
                    // A key that selects nothing leaves datanode null, and the next assignment
                    // throws and ends the loop.
                    XmlNode datanode = doc.DocumentElement.SelectSingleNode(propPath);
                    if (dictOptChanges[propPath] == "Orizzontale")
                    {
                        datanode.Attributes["Value"].Value = "true";
                    }
                    else if ((dictOptChanges[propPath] == "Verticale"))
                    {
                        datanode.Attributes["Value"].Value = "false";
                    }
                    else
                    {
                        datanode.Attributes["Value"].Value = dictOptChanges[propPath];
                    }

                    string colName = GetColname(propPath);
                    LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - " + propPath + " VALUE: " + Convert.ToString(dictOptChanges[propPath]).ToString() + " - COL: " + colName);
                    // Contains is a substring test, and colName is empty for paths with no COLUMN
                    // step, so GENERAL or TABLE properties always take the plain save.
                    if (propPath.Contains("IsVisible") && colName != "")
                    { // in qeusto caso particolare devo gestire le colonne
                        if (page != "RENDERCOMPACTEDITEMSLIST" && section.Contains("HEADERTABLE") == false && section.Contains("RENDERPROFILE") == false && section.Contains("RENDERCUSTOM") == false)
                        {
                            // The value is parsed with Convert.ToBoolean, so a forwarded IsVisible
                            // entry must hold "true" or "false" in any letter case.
                            ManageColumnVisibilityCUTL(page, section, Convert.ToBoolean(dictOptChanges[propPath]), colName, doc);
                        }
                        else
                        {
                            doc.Save(CfgPath);
                        }
                    }
                    else
                    {
                        doc.Save(CfgPath);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "SaveConfigChanges", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lettura dei dati delle opzioni di stampa
        /// </summary>
        public static Dictionary<string, string> GetColProperties(string strPath)
        {
            // Collects only IsVisible, IsBold and IsBackColoGrey from the nodes that strPath
            // selects, keyed by those names. A repeated name makes Dictionary.Add throw, and the
            // partly filled dictionary is returned after the message.
            Dictionary<string, string> lstRet = new Dictionary<string, string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);

                foreach (XmlNode item in doc.DocumentElement.SelectNodes(strPath))
                {
                    if (item.Attributes["Name"].Value == "IsVisible")
                    {
                        lstRet.Add("IsVisible", item.Attributes["Value"].Value);
                    }
                    if (item.Attributes["Name"].Value == "IsBold")
                    {
                        lstRet.Add("IsBold", item.Attributes["Value"].Value);
                    }
                    if (item.Attributes["Name"].Value == "IsBackColoGrey")
                    {
                        lstRet.Add("IsBackColoGrey", item.Attributes["Value"].Value);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetColProperties", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lstRet;
        }

        /// <summary>
        /// Estrae il nome della colonna dal percorso di una proprietà
        /// </summary>
        public static string GetColname(string strPath)
        {
            string strRet = string.Empty;
            try
            {
                // Returns the text between the first and last apostrophe of the last path step
                // containing "COLUMN", or an empty string. For the step "COLUMN[@Name='QT']" the
                // apostrophes are at 13 and 16, so Substring(14, 2) gives "QT". A COLUMN step
                // without apostrophes calls Substring(0, -1), which throws and is reported. A '/'
                // inside a quoted name would split that name across steps.
                string[] arrPath = strPath.Split('/');
                foreach (string str in arrPath)
                    if (str.Contains("COLUMN"))
                    {
                        int initPos = str.IndexOf("'");
                        int finPos = str.LastIndexOf("'");
                        strRet = str.Substring((initPos + 1), (finPos - 1 - initPos));
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_1"), e.Message, "GetColProperties", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return strRet;
        }

        /// <summary>
        /// Lettura dei dati delle opzioni di stampa
        /// </summary>
        public static DrawPageOptions ReadPageDrawOpt(string page, string section)
        {
            DrawPageOptions pOpt = new DrawPageOptions();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string path = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(path);
                // PageFontSize, LineDrawWidth and IgnoreItemLabel are all required in the
                // section's TABLE.
                pOpt.pageFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='PageFontSize']").Attributes["Value"].Value);
                pOpt.pageLineDrawWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='LineDrawWidth']").Attributes["Value"].Value);
                pOpt.ignoreItemLabel = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='IgnoreItemLabel']").Attributes["Value"].Value);

                // Opzione esclusiva della pagina "Doc. Ce" - Prestazione acustica
                if (page == "RENDERDOCCEDICPRESTAZIONE")
                    pOpt.horizontalMode = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='HorizontalMode']").Attributes["Value"].Value);

            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadPageDrawOpt", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return pOpt;
        }

        /// <summary>
        /// LECCE IL VALORE DEL TIPO DI STAMPA ORIZZONTALE O VERTICALE PER LA PAGINA TEST TENUTA
        /// </summary>
        public static bool GetCutHorizontalMode(string page)
        {
            bool bRet = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                // Opzione esclusiva della pagina "Test Fonoimpendenti tenuta']
                string path = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"PAGEOPTIONS"}']/TABLE";
                // A missing PAGEOPTIONS table or HorizontalMode property throws
                // NullReferenceException; the method returns false after the message.
                bRet = Convert.ToBoolean(doc.DocumentElement.SelectSingleNode(path).SelectSingleNode("PROPERTY[@Name='HorizontalMode']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetCutHorizontalMode", page, "PAGEOPTIONS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bRet;
        }

        /// <summary>
        /// Legge il numero di colonne della pagina (opzioni pagina)
        /// </summary>
        public static int GetCompactedItemColNum(string page)
        {
            int iRet = 0;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string path = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"PAGEOPTIONS"}']/TABLE";
                // Reads ColumnsNumber from PAGEOPTIONS; returns 0 on any error.
                iRet = Convert.ToInt32(doc.DocumentElement.SelectSingleNode(path).SelectSingleNode("PROPERTY[@Name='ColumnsNumber']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetCompactedItemColNum", page, "PAGEOPTIONS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return iRet;
        }

        /// <summary>
        /// checkType names the PROPERTY in the page's PAGECHECKS table; a missing one gives false
        /// after the message.
        /// </summary>
        public static bool GetIsCheckItems(string page, string checkType)
        {
            bool bRet = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string path = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"PAGECHECKS"}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(path);
                string varPath = $"PROPERTY[@Name='{checkType}']";
                bRet = Convert.ToBoolean(tabNode.SelectSingleNode(varPath).Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "GetIsCheckItems", page, "PAGECHECKS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bRet;
        }

        /// <summary>
        /// Writes the named check flag in PAGECHECKS; the property must already exist, because it
        /// is not created.
        /// </summary>
        public static void SetIsCheckItems(string page, string checkType, bool value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"PAGECHECKS"}']/TABLE";
                doc.Load(CfgPath);
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                string varPath = $"PROPERTY[@Name='{checkType}']";
                if (value == true)
                {
                    tabNode.SelectSingleNode(varPath).Attributes["Value"].Value = "true";
                }
                else
                {
                    tabNode.SelectSingleNode(varPath).Attributes["Value"].Value = "false";
                }
                LogUtils.TraceCfgFileAction("PATH: " + tabpath + " - " + checkType + ": " + value.ToString());

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetIsCheckItems", page, "PAGECHECKS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the page's RENDERPROFILE section with a copy of the RENDERPROFILE_EXTENDED
        /// template from /CONFIG/OPTIONS. The copy is renamed so lookups by "RENDERPROFILE" find
        /// it, and the old section's settings are discarded in favour of the template's.
        /// </summary>
        public static void SetProfileExtended(string page)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string pathOrig = $"/CONFIG/OPTIONS/SECTION[@Name='{"RENDERPROFILE_EXTENDED"}']";
                string pathDest = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"RENDERPROFILE"}']";
                XmlNode nodeOrig = doc.DocumentElement.SelectSingleNode(pathOrig);
                XmlNode nodeDest = doc.DocumentElement.SelectSingleNode(pathDest);
                // XmlNode.Clone makes a deep copy, so the template itself stays in OPTIONS for
                // later calls.
                XmlNode nodeCopy = nodeOrig.Clone();
                nodeCopy.Attributes["Name"].Value = "RENDERPROFILE";
                nodeDest.ParentNode.ReplaceChild(nodeCopy, nodeDest);
                LogUtils.TraceCfgFileAction("PAGE: " + page + " - SETPROFILEEXTENDED");

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetProfileExtended", page, "RENDERPROFILE_EXTENDED", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same replacement as SetProfileExtended, using the RENDERPROFILE_COMPRESSED template.
        /// </summary>
        public static void SetProfileCompressed(string page)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string pathOrig = $"/CONFIG/OPTIONS/SECTION[@Name='{"RENDERPROFILE_COMPRESSED"}']";
                string pathDest = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{"RENDERPROFILE"}']";
                XmlNode nodeOrig = doc.DocumentElement.SelectSingleNode(pathOrig);
                XmlNode nodeDest = doc.DocumentElement.SelectSingleNode(pathDest);
                XmlNode nodeCopy = nodeOrig.Clone();
                nodeCopy.Attributes["Name"].Value = "RENDERPROFILE";
                nodeDest.ParentNode.ReplaceChild(nodeCopy, nodeDest);
                LogUtils.TraceCfgFileAction("PAGE: " + page + " - SETPROFILECOMPRESSED");

                doc.Save(CfgPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "SetProfileCompressed", page, "RENDERPROFILE_COMPRESSED", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Uses value as the new IsVisible of VOCE_2; passing null as the document makes
        /// ManageColumnVisibilityCUTL load and save its own copy.
        /// </summary>
        public static void IgnoreItemCUTL(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + value.ToString() + " - COL: " + "VOCE_2");
            ManageColumnVisibilityCUTL(page, section, value, "VOCE_2", null);
        }

        /// <summary>
        /// effettua una verifica su una colonna della stampa e restituisce il valore attuale di configurazione
        /// </summary>
        public static bool IsVoceHiddenCUTL(string page, string section)
        {
            bool bRet = false;
            // True when VOCE_2 is not visible, which includes a section that has no such column.
            bRet = !IsColumnVisibleCUTL(page, section, "VOCE_2");
            return bRet;
        }

        /// <summary>
        /// value becomes the IsVisible of QT, and the other columns shift as
        /// ManageColumnVisibilityCUTL does.
        /// </summary>
        public static void EnableQTCUTL(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + value.ToString() + " - COL: " + "QT");
            ManageColumnVisibilityCUTL(page, section, value, "QT", null);
        }

        public static bool IsQTHiddenCUTL(string page, string section)
        {
            bool bRet = false;
            bRet = IsColumnVisibleCUTL(page, section, "QT");
            return bRet;
        }

        /// <summary>
        /// value becomes the IsVisible of ID_CODICE_MAGAZZINO, with the same shifting of the other
        /// columns.
        /// </summary>
        public static void EnableCodeStoreCUTL(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + value.ToString() + " - COL: " + "ID_CODICE_MAGAZZINO");
            ManageColumnVisibilityCUTL(page, section, value, "ID_CODICE_MAGAZZINO", null);
        }

        public static bool IsCodeStoreVisibleCUTL(string page, string section)
        {
            bool bRet = false;
            bRet = IsColumnVisibleCUTL(page, section, "ID_CODICE_MAGAZZINO");
            return bRet;
        }

        // Stampe galleria profili
        public static void EnableVoceFIT(string page, string section, bool value)
        {
            // value is inverted here: true sets VOCE_2's IsVisible to false and false sets it to
            // true; the log records the inverted value that gets written.
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + (!value).ToString() + " - COL: " + "VOCE_2");
            ManageColumnVisibilityCUTL(page, section, !value, "VOCE_2", null);
        }

        public static bool IsVoceVisibleFIT(string page, string section)
        {
            bool bRet = false;
            bRet = IsColumnVisibleCUTL(page, section, "VOCE_2");
            return bRet;
        }

        /// <summary>
        /// value becomes the IsVisible of ANTEPRIMA, with the other columns shifted accordingly.
        /// </summary>
        public static void EnablePreviewFIT(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + value.ToString() + " - COL: " + "ANTEPRIMA");
            ManageColumnVisibilityCUTL(page, section, value, "ANTEPRIMA", null);
        }

        public static bool IsPreviewVisibleFIT(string page, string section)
        {
            bool bRet = false;
            bRet = IsColumnVisibleCUTL(page, section, "ANTEPRIMA");
            return bRet;
        }

        /// <summary>
        /// Same inversion as EnableVoceFIT: true hides VOCE_2.
        /// </summary>
        public static void EnableVoceGP(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + (!value).ToString() + " - COL: " + "VOCE_2");
            ManageColumnVisibilityCUTL(page, section, !value, "VOCE_2", null);
        }

        public static bool IsVoceVisibleGP(string page, string section)
        {
            bool bRet = false;
            bRet = IsColumnVisibleCUTL(page, section, "VOCE_2");
            return bRet;
        }

        /// <summary>
        /// Inverted like EnableVoceGP, but goes through the row-based ManageColumnVisibilityGP, so
        /// rows shift by one and RowCount changes.
        /// </summary>
        public static void EnableVoceGPoffsquare(string page, string section, bool value)
        {
            LogUtils.TraceCfgFileAction("PAGE: " + page + " - SECTION: " + section + " - IsVisible VALUE: " + (!value).ToString() + " - COL: " + "VOCE_2");
            ManageColumnVisibilityGP(page, section, !value, "VOCE_2", null);
        }

        /// <summary>
        /// Lettura dei dati relativi la pagina documento ce
        /// </summary>
        public static DocumentCePageCfg ReadDocCePageCfg()
        {
            DocumentCePageCfg doc = new DocumentCePageCfg();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(CfgPath);
                // Reads the label layout of the RENDERDCOUMENTCE page's LABELSCONFIG table.
                // CE_IMAGE and IMAGE_NAMESPACE are kept as raw strings and the rest are parsed as
                // integers; all are required. Here doc is the result object and xmlDocument is the
                // loaded file.
                string path = $"/CONFIG/PAGE[@Name='{"RENDERDCOUMENTCE"}']/SECTION[@Name='{"LABELSCONFIG"}']/TABLE";
                XmlNode tabNode = xmlDocument.DocumentElement.SelectSingleNode(path);
                doc.CeFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_FONT_SIZE']").Attributes["Value"].Value);
                doc.CeImage = tabNode.SelectSingleNode("PROPERTY[@Name='CE_IMAGE']").Attributes["Value"].Value;
                doc.CeLabelCidentH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_CIDENT_H']").Attributes["Value"].Value);
                doc.CeLabelCol = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_COL']").Attributes["Value"].Value);
                doc.CeLabelCompactHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_COMPACT_HEIGHT']").Attributes["Value"].Value);
                doc.CeLabelCompactWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_COMPACT_WIDTH']").Attributes["Value"].Value);
                doc.CeLabelHeaderH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_HEADER_H']").Attributes["Value"].Value);
                doc.CeLabelImageH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_IMAGE_H']").Attributes["Value"].Value);
                doc.CeLabelMidCol = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_MID_COL']").Attributes["Value"].Value);
                doc.CeLabelRow = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_ROW']").Attributes["Value"].Value);
                doc.CeLabelTestsH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_TESTS_H']").Attributes["Value"].Value);
                doc.CeLabelWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_LABEL_WIDTH']").Attributes["Value"].Value);
                doc.CeMatricoleMax = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_MATRICOLE_MAX']").Attributes["Value"].Value);
                doc.CeRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_ROW_HEIGHT']").Attributes["Value"].Value);
                doc.CeTestsRows = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_TESTS_ROWS']").Attributes["Value"].Value);
                doc.ImageNamespace = tabNode.SelectSingleNode("PROPERTY[@Name='IMAGE_NAMESPACE']").Attributes["Value"].Value;
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadDocCePageCfg", "RENDERDCOUMENTCE", "LABELSCONFIG", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return doc;
        }

        /// <summary>
        /// Lettura dei dati relativi la pagina fasi (DLKIT)
        /// </summary>
        public static DocumentDLKITPageCfg ReadDocDLKITPageCfg()
        {
            DocumentDLKITPageCfg doc = new DocumentDLKITPageCfg();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(CfgPath);
                // Reads four integer sizes and five flags from the RENDERFASI page's PAGEOPTIONS
                // table; all nine are required.
                string path = $"/CONFIG/PAGE[@Name='{"RENDERFASI"}']/SECTION[@Name='{"PAGEOPTIONS"}']/TABLE";
                XmlNode tabNode = xmlDocument.DocumentElement.SelectSingleNode(path);
                doc.PageFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='PageFontSize']").Attributes["Value"].Value);
                doc.LineDrawWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='LineDrawWidth']").Attributes["Value"].Value);
                doc.DLKITFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='DLKITFontSize']").Attributes["Value"].Value);
                doc.DLKITRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='DLKITRowHeight']").Attributes["Value"].Value);
                doc.DividiStrutture = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='DividiStrutture']").Attributes["Value"].Value);
                doc.FasiCommessa = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='FasiCommessa']").Attributes["Value"].Value);
                doc.FasiStruttura = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='FasiStruttura']").Attributes["Value"].Value);
                doc.VisualizzaNC = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='VisualizzaNC']").Attributes["Value"].Value);
                doc.RipetiPerQtaVoce = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='RipetiPerQtaVoce']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadDocDLKITPageCfg", "RENDERFASI", "PAGEOPTIONS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return doc;
        }

        /// <summary>
        /// Lettura dei dati relativi il blocco attestato prestazione
        /// </summary>
        public static DocCePerfAttCfg ReadPerfAttDocCePageCfg()
        {
            DocCePerfAttCfg doc = new DocCePerfAttCfg();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(CfgPath);
                // Reads five integer settings and the VERTICAL_TABLE flag from the PERFATTESTATION
                // section; all are required.
                string path = $"/CONFIG/PAGE[@Name='{"RENDERDCOUMENTCE"}']/SECTION[@Name='{"PERFATTESTATION"}']/TABLE";
                XmlNode tabNode = xmlDocument.DocumentElement.SelectSingleNode(path);
                doc.CeImageH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='CE_IMAGE_H']").Attributes["Value"].Value);
                doc.MaxItemForPage = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='MAX_ITEM_FOR_PAGE']").Attributes["Value"].Value);
                doc.TabPageFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='TAB_PAGE_FONT_SIZE']").Attributes["Value"].Value);
                doc.TabPageHeaderRowH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='TAB_PAGE_HEADER_ROW_H']").Attributes["Value"].Value);
                doc.TabPageRowH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='TAB_PAGE_ROW_H']").Attributes["Value"].Value);
                doc.VerticalTable = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='VERTICAL_TABLE']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadPerfAttDocCePageCfg", "RENDERDCOUMENTCE", "PERFATTESTATION", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return doc;
        }

        /// <summary>
        /// Lettura dei dati relativi il blocco numeri di matricola
        /// </summary>
        public static DocCeItemNumbersCfg ReadItemNumDocCePageCfg()
        {
            DocCeItemNumbersCfg doc = new DocCeItemNumbersCfg();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(CfgPath);
                // Reads nine required integer sizes from the ITEMNUMBERS section, stopping at the
                // first one missing.
                string path = $"/CONFIG/PAGE[@Name='{"RENDERDCOUMENTCE"}']/SECTION[@Name='{"ITEMNUMBERS"}']/TABLE";
                XmlNode tabNode = xmlDocument.DocumentElement.SelectSingleNode(path);
                doc.BitmapH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='BITMAP_H']").Attributes["Value"].Value);
                doc.BitmapW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='BITMAP_W']").Attributes["Value"].Value);
                doc.HeadDataFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HEAD_DATA_FONT_SIZE']").Attributes["Value"].Value);
                doc.HeadDataColW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HEAD_DATA_COL_W']").Attributes["Value"].Value);
                doc.HeadBmpColW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HEAD_BMP_COL_W']").Attributes["Value"].Value);
                doc.HeadImgColW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HEAD_IMG_COL_W']").Attributes["Value"].Value);
                doc.MatrTabCol1W = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='MATR_TAB_COL1_W']").Attributes["Value"].Value);
                doc.MatrTabColsW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='MATR_TAB_COLS_W']").Attributes["Value"].Value);
                doc.MatrTabRowH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='MATR_TAB_ROW_H']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadItemNumDocCePageCfg", "RENDERDCOUMENTCE", "ITEMNUMBERS", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return doc;
        }
        /// <summary>
        /// Lettura dei dati relativi il blocco logo di testata
        /// </summary>
        public static DocCeHeaderLogoCfg ReadheadLogoDocCePageCfg()
        {
            DocCeHeaderLogoCfg doc = new DocCeHeaderLogoCfg();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(CfgPath);
                // Reads the HEADERLOGO section: the four LOGO entries are kept as text and the six
                // sizes are parsed as integers.
                string path = $"/CONFIG/PAGE[@Name='{"RENDERDCOUMENTCE"}']/SECTION[@Name='{"HEADERLOGO"}']/TABLE";
                XmlNode tabNode = xmlDocument.DocumentElement.SelectSingleNode(path);
                doc.FontSizeRow1 = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FONT_SIZE_ROW_1']").Attributes["Value"].Value);
                doc.FontSizeRow2 = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FONT_SIZE_ROW_2']").Attributes["Value"].Value);
                doc.FontSizeRow3 = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FONT_SIZE_ROW_3']").Attributes["Value"].Value);
                doc.HeaderRowH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='HEADER_ROW_H']").Attributes["Value"].Value);
                doc.Logo1Ext = tabNode.SelectSingleNode("PROPERTY[@Name='LOGO1_EXT']").Attributes["Value"].Value;
                doc.Logo1Int = tabNode.SelectSingleNode("PROPERTY[@Name='LOGO1_INT']").Attributes["Value"].Value;
                doc.Logo2Ext = tabNode.SelectSingleNode("PROPERTY[@Name='LOGO2_EXT']").Attributes["Value"].Value;
                doc.Logo2Int = tabNode.SelectSingleNode("PROPERTY[@Name='LOGO2_INT']").Attributes["Value"].Value;
                doc.LogoH = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='LOGO_H']").Attributes["Value"].Value);
                doc.LogoW = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='LOGO_W']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadheadLogoDocCePageCfg", "RENDERDCOUMENTCE", "HEADERLOGO", CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return doc;
        }


        /// <summary>
        /// Lettura dei dati relativi una tabella della stampa lista di produzione
        /// </summary>
        public static TableDrawManufList ReadTabDrawDataManufList()
        {
            TableDrawManufList tabData = new TableDrawManufList();
            // Page and section are fixed, and they are declared before the try so the catch can
            // name them in the message.
            string page = "RENDERMANUFACTURINGLIST";
            string section = "INFORMAZIONI_STRUTTURA_2";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);

                tabData.tabColCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='ColCount']").Attributes["Value"].Value);
                tabData.tabRowCount = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowCount']").Attributes["Value"].Value);
                tabData.tabFstColWidth = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FirstColwidth']").Attributes["Value"].Value);
                tabData.tabRowHeight = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='RowHeight']").Attributes["Value"].Value);
                tabData.tabFontSize = Convert.ToInt32(tabNode.SelectSingleNode("PROPERTY[@Name='FontSize']").Attributes["Value"].Value);
                tabData.tabShowBorder = Convert.ToBoolean(tabNode.SelectSingleNode("PROPERTY[@Name='ShowBorder']").Attributes["Value"].Value);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadTabDrawDataManufList", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return tabData;
        }

        /// <summary>
        /// Lettura dei dati relativi le colonne della testata profili della stampa lista di produzione
        /// </summary>
        public static List<ColDetHeaderManufactProf> ReadColDetHeaderManufactProf(string page, string section)
        {
            List<ColDetHeaderManufactProf> lst = new List<ColDetHeaderManufactProf>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                // Returns the visible columns with their widths; ColWidth is required on every
                // column.
                string colpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/COLUMN";
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(colpath))
                {
                    ColDetHeaderManufactProf data = new ColDetHeaderManufactProf();
                    data.title = node.Attributes["Name"].Value;
                    data.isVisible = Convert.ToBoolean(node.SelectSingleNode("PROPERTY[@Name='IsVisible']").Attributes["Value"].Value);
                    data.colWidth = Convert.ToInt32(node.SelectSingleNode("PROPERTY[@Name='ColWidth']").Attributes["Value"].Value);
                    if (data.isVisible)
                    {
                        lst.Add(data);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(FppTranslatorMsg.GetValue("ERR_CFG_2"), e.Message, "ReadColDetHeaderManufactProf", page, section, CfgPath),
                                FppTranslatorMsg.GetValue("ERRORE_CONFIGURAZIONE"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return lst;
        }

        /// <summary>
        /// Returns the Value of a TABLE property, or null when the property is missing or on
        /// error. Errors show an untranslated message.
        /// </summary>
        private static string GetPropertyValue(string page, string section, string propName)
        {
            string value = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                XmlNode tabNode = doc.DocumentElement.SelectSingleNode(tabpath);
                string proppath = $"PROPERTY[@Name='{propName}']";
                // A missing TABLE leaves tabNode null, so this call throws NullReferenceException;
                // the message is shown and null is returned.
                XmlNode propNode = tabNode.SelectSingleNode(proppath);
                if (propNode != null)
                {
                    value = propNode.Attributes["Value"].Value;
                }
            }
            catch (Exception ex)
            {
                // The message text is built directly here instead of from the translation keys the
                // other methods use.
                MessageBox.Show($"Page: {page}, Section: {section}, Property: {propName}, Message: {ex.Message}",
                                "CONFIGURATION ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return value;
        }

        /// <summary>
        /// These getters convert the raw string. A missing property (null) reads as 0, the first
        /// member of each option's enum.
        /// </summary>
        public static int GetRCILImageType() => Convert.ToInt32(GetPropertyValue("RENDERCOMPACTEDITEMSLIST", "PAGEOPTIONS", "ImageTypeLV"));
        /// <summary>
        /// Only GetPropertyValue's lookup is guarded, so a non-numeric Value makes Convert.ToInt32
        /// throw FormatException straight to the caller.
        /// </summary>
        public static int GetRMImageType() => Convert.ToInt32(GetPropertyValue("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "ImageType"));
        public static int GetRMTableType() => Convert.ToInt32(GetPropertyValue("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "TableType"));
        public static int GetRMSplitType() => Convert.ToInt32(GetPropertyValue("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "SplitType"));
        public static int GetRMSplitFacadeType() => Convert.ToInt32(GetPropertyValue("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "SplitFacadeType"));


        /// <summary>
        /// Sets an existing TABLE property to value and saves. A missing TABLE or property throws,
        /// is reported, and nothing is saved; the property is not created.
        /// </summary>
        private static void SetPropertyValueInt(string page, string section, string propName, int value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(CfgPath);
                string tabpath = $"/CONFIG/PAGE[@Name='{page}']/SECTION[@Name='{section}']/TABLE";
                string proppath = $"PROPERTY[@Name='{propName}']";
                doc.DocumentElement.SelectSingleNode(tabpath).SelectSingleNode(proppath).Attributes["Value"].Value = value.ToString();
                doc.Save(CfgPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Page: {page}, Section: {section}, Property: {propName}, Message: {ex.Message}",
                                "CONFIGURATION ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the option that GetRMImageType reads back; the other setters below pair with
        /// their getters in the same way.
        /// </summary>
        public static void SetRMImageType(int value) => SetPropertyValueInt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "ImageType", value);
        public static void SetRMTableType(int value) => SetPropertyValueInt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "TableType", value);
        public static void SetRMSplitType(int value) => SetPropertyValueInt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "SplitType", value);
        public static void SetRMSplitFacadeType(int value) => SetPropertyValueInt("RENDERMANUFACTURINGLIST", "PAGEOPTIONS", "SplitFacadeType", value);

    }
}
