/*
 * Stores production jobs as XML files in one configured folder and reads them back from disk.
 * Writing needs a fixed order within one session: SaveJob names the file and creates the root and
 * the job, SaveJobItemInfo adds each item, and only then can pieces, glasses, panels, fittings,
 * sections, components and documents be added, since each finds its container node by XPath.
 * Reading always loads the files on disk, so it never sees what an open session holds.
 */
using System;
using System.IO;
using System.Xml;
using DorraLor.Core.Device.AladdinHardLock;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Job store of XML files: one file &lt;Path&gt;/&lt;job name&gt;.xml per job, written through
    /// XMLDataManagerSession, root DLKData in the dlk namespace holding one Job. Jobs read back
    /// are in production; the store keeps no quality data.
    /// </summary>
    internal class XMLDataManager : DLKitDataSource
    {
        /// <summary>
        /// Local name of the document element, both in job files and in the fitting-category file.
        /// </summary>
        private const string RootName = "DLKData";
        private const string FittingCategoriesFileName = "FittingCategories";
        private readonly IXMLDataManagerConfiguration _configuration;

        public XMLDataManager(IDLKitDataManagerConfiguration configuration) : base()
        {
            // A configuration that is not an XML one is refused with BadConfiguration, and so is a
            // folder that does not exist; the folder is checked only here, not on later calls.
            _configuration = configuration as IXMLDataManagerConfiguration;
            if (_configuration == null)
            {
                throw new JobException(JobError.BadConfiguration);
            }
            if (!Directory.Exists(_configuration.Path))
            {
                throw new JobException(JobError.BadConfiguration, _configuration.Path);
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", "XMLDataSource", _configuration.Path);
        }

        private string GetJobFileName(string name)
        {
            // Job A12 maps to the configured folder's A12.xml; the name is used as is, so it must
            // be valid as a file name.
            return Path.Combine(_configuration.Path, string.Format("{0}.xml", name));
        }

        #region Reading

        private static XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
        {
            // XPath cannot resolve a prefix on its own; binding XmlUrnPrefix to XmlUrn on the
            // document's name table lets the prefixed queries match the namespaced elements.
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace(XmlUrnPrefix, XmlUrn);
            return namespaces;
        }

        /// <summary>
        /// The job of an XML file; null when the file holds no job.
        /// </summary>
        private JobProduction ReadJob(string fileName)
        {
            var document = new XmlDocument();
            // Load throws on a file that is not well-formed XML, and the exception leaves ReadJob,
            // and so GetJobs, without a result.
            document.Load(fileName);
            XmlNamespaceManager namespaces = CreateNamespaceManager(document);
            XmlNode node = document.SelectSingleNode("/dlk:DLKData/dlk:Job", namespaces);
            if (node == null)
            {
                return null;
            }
            // A missing child element reads as an empty string rather than null, so the text
            // fields are never null.
            Func<string, string> read = name =>
            {
                XmlNode child = node.SelectSingleNode("dlk:" + name, namespaces);
                return child == null ? String.Empty : child.InnerText;
            };
            // OrderDate feeds StartProductionDate and ProductionDate feeds EndProductionDate; both
            // need valid xs:dateTime text, since XmlConvert.ToDateTime throws FormatException on
            // the empty string a missing element gives. Local mode converts them to local time.
            return new JobProduction
            {
                Configuration = Configuration.DataSource,
                Code = read("Code"),
                Name = read("Name"),
                FullCode = read("FullCode"),
                Description = read("Description"),
                Customer = read("Customer"),
                Site = read("Site"),
                StartProductionDate = XmlConvert.ToDateTime(read("OrderDate"), XmlDateTimeSerializationMode.Local),
                EndProductionDate = XmlConvert.ToDateTime(read("ProductionDate"), XmlDateTimeSerializationMode.Local),
                Status = JobStatus.Production
            };
        }

        /// <summary>
        /// The jobs of the store's XML files, by file name.
        /// </summary>
        public override JobProductionCollection GetJobs(FPProVersion fpProVersion)
        {
            var collection = new JobProductionCollection();
            // Every .xml file in the folder is read, and one whose root holds no Job is skipped
            // below.
            string[] files = Directory.GetFiles(_configuration.Path, "*.xml");
            // Directory.GetFiles promises no order, so the names are sorted case-insensitively by
            // ordinal comparison: A.xml and b.xml come out A, then b.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string fileName in files)
            {
                JobProduction job = ReadJob(fileName);
                if (job != null)
                    collection.Items.Add(job);
            }
            return collection;
        }

        public override JobCollection GetJobs(JobStatus status, FPProVersion fpProVersion)
        {
            var collection = new JobCollection();
            foreach (IJobProduction job in GetJobs(fpProVersion))
            {
                // Since every job read from a file is in Production, only All or Production return
                // any jobs; any other status gives an empty collection.
                if (status == JobStatus.All || status == job.Status)
                    collection.Items.Add(job);
            }
            return collection;
        }

        public override bool ExistsJobWithName(string name)
        {
            // Only the file's presence is checked; its content is not read.
            return File.Exists(GetJobFileName(name));
        }

        public override IJobProduction GetJobWithName(string name)
        {
            // Can still return null when the file exists but holds no Job.
            return ExistsJobWithName(name) ? ReadJob(GetJobFileName(name)) : null;
        }

        #endregion

        #region Writing

        internal override IDLKitDataSourceSession CreateSession()
        {
            return new XMLDataManagerSession(_configuration.Path);
        }

        internal override bool ExistsJobWithName(IDLKitDataSourceSession session, string name, out IJobProduction job)
        {
            // The session is not consulted: the job comes from the file on disk, so a job saved in
            // this session but not yet written is not found.
            job = GetJobWithName(name);
            return job != null;
        }

        internal override bool IsJobMappedOnQuality(IDLKitDataSourceSession session, IJobProduction job)
        {
            return false;
        }

        internal override void DeleteJob(IDLKitDataSourceSession session, IJobProduction job, bool deleteQuality)
        {
            // Only the job file is removed. File.Delete does not throw when the file is already
            // gone.
            File.Delete(GetJobFileName(job.Name));
        }

        /// <summary>
        /// Starts the job's document; Close(true) of the session writes it to &lt;job name&gt;.xml.
        /// </summary>
        internal override void SaveJob(IDLKitDataSourceSession session, IJobProduction job)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            xSession.FileName = job.Name;
            // The root must exist before AppendChildJob builds under Root; a second SaveJob or
            // SaveJobFittingCategory on the same session would add a second document element,
            // which XmlDocument refuses.
            xSession.Document.AppendChild(xSession.Document.CreateElement(XmlUrnPrefix, RootName, XmlUrn));
            xSession.AppendChildJob(xSession.Root, job);
        }

        private static XmlNode SelectNode(XMLDataManagerSession session, string xpath)
        {
            XmlNode node = session.Document.SelectSingleNode(xpath, CreateNamespaceManager(session.Document));
            if (node == null)
            {
                // A missing node means a part was saved before the node it goes into; the
                // exception carries the XPath that failed.
                throw new JobException(JobError.DataNotFound, xpath);
            }
            return node;
        }

        private static XmlNode SelectJobItemNode(XMLDataManagerSession session, IJobProductionItemInfo jobItemInfo, string container)
        {
            // Item code W01 and container Pieces give
            // /dlk:DLKData/dlk:Job/dlk:JobItems/dlk:JobItem[dlk:Info/dlk:Code='W01']/dlk:Pieces;
            // with two items of the same code, the first one is used.
            return SelectNode(session, string.Format("/dlk:DLKData/dlk:Job/dlk:JobItems/dlk:JobItem[dlk:Info/dlk:Code='{0}']/dlk:{1}", jobItemInfo.Code, container));
        }

        internal override void SaveAttachments(IDLKitDataSourceSession session, IJobProduction job, string[] docs)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            xSession.AppendChildAttachments(SelectNode(xSession, "/dlk:DLKData/dlk:Job/dlk:Documents"), docs);
        }

        internal override void SaveAttachments(IDLKitDataSourceSession session, IJobProductionItemInfo jobItemInfo, string[] docs)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            xSession.AppendChildAttachments(SelectJobItemNode(xSession, jobItemInfo, "Documents"), docs);
        }

        /// <summary>
        /// Adds the item under JobItems and counts it in the job's Items.
        /// </summary>
        internal override void SaveJobItemInfo(IDLKitDataSourceSession session, IJobProductionItemInfo jobItemInfo)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            xSession.AppendChildJobItem(SelectNode(xSession, "/dlk:DLKData/dlk:Job/dlk:JobItems"), jobItemInfo);
            XmlNode items = SelectNode(xSession, "/dlk:DLKData/dlk:Job/dlk:Items");
            // The Items counter is read and written back one higher, so saving an item while Items
            // holds 3 leaves 4; saving the same item twice counts it twice.
            xSession.WriteElement(items, xSession.ReadElementAsInt(items) + 1);
        }

        internal override void SaveJobItemInfo(IDLKitDataSourceSession session, JobProductionItemInfoCollection jobItemsInfo)
        {
            // Items are added one at a time in collection order, each call re-reading the counter,
            // so a collection of 5 raises Items by 5.
            foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
                SaveJobItemInfo(session, jobItemInfo);
        }

        internal override void SaveJobItemProfile(IDLKitDataSourceSession session, JobProductionItemProfileCollection jobItemsProfiles)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            foreach (IJobProductionItemProfile profile in jobItemsProfiles)
                xSession.AppendChildJobItemPiece(SelectJobItemNode(xSession, profile.Parent, "Pieces"), profile);
        }

        internal override void SaveJobItemGlass(IDLKitDataSourceSession session, JobProductionItemGlassCollection jobItemsGlasses)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            foreach (IJobProductionItemGlass glass in jobItemsGlasses)
                xSession.AppendChildJobItemGlass(SelectJobItemNode(xSession, glass.Parent, "Glasses"), glass);
        }

        internal override void SaveJobItemPanel(IDLKitDataSourceSession session, JobProductionItemPanelCollection jobItemsPanels)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            foreach (IJobProductionItemPanel panel in jobItemsPanels)
                xSession.AppendChildJobItemPanel(SelectJobItemNode(xSession, panel.Parent, "Panels"), panel);
        }

        internal override void SaveJobItemFitting(IDLKitDataSourceSession session, JobProductionItemFittingCollection jobItemsFittings)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            foreach (IJobProductionItemFitting fitting in jobItemsFittings)
                xSession.AppendChildJobItemFitting(SelectJobItemNode(xSession, fitting.Parent, "Fittings"), fitting);
        }

        internal override void SaveJobItemSection(IDLKitDataSourceSession session, JobProductionItemSectionCollection jobItemsSections)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            foreach (IJobProductionItemSection section in jobItemsSections)
                xSession.AppendChildJobItemSection(SelectJobItemNode(xSession, section.Parent, "Sections"), section);
        }

        internal override void SaveJobItemComponent(IDLKitDataSourceSession session, IJobProductionItemInfo jobItemInfo, JobProductionItemComponentCollection jobItemComponents)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            // All components of one item go under its Components node in one call, unlike the
            // per-element lookups above.
            xSession.AppendChildJobItemComponents(SelectJobItemNode(xSession, jobItemInfo, "Components"), jobItemComponents);
        }

        internal override void SaveJobStockProfile(IDLKitDataSourceSession session, IJobProduction job, JobStockProductionProfileCollection jobStockProfiles)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            // The Bars node is found by path in the session's document alone, under its single
            // job.
            xSession.AppendChildJobStockBars(SelectNode(xSession, "/dlk:DLKData/dlk:Job/dlk:Bars"), jobStockProfiles);
        }

        internal override void SaveJobStockFitting(IDLKitDataSourceSession session, IJobProduction job, JobStockProductionFittingCollection jobStockFittings)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            xSession.AppendChildJobStockFittings(SelectNode(xSession, "/dlk:DLKData/dlk:Job/dlk:Fittings"), jobStockFittings);
        }

        /// <summary>
        /// The fitting categories go to a file of their own, FittingCategories.xml.
        /// </summary>
        internal override void SaveJobFittingCategory(IDLKitDataSourceSession session, JobFittingCategoryCollection jobFittingCategories)
        {
            XMLDataManagerSession xSession = (XMLDataManagerSession)session;
            // Switching FileName makes this session write FittingCategories.xml instead of a job
            // file, so categories need a session of their own.
            xSession.FileName = FittingCategoriesFileName;
            xSession.Document.AppendChild(xSession.Document.CreateElement(XmlUrnPrefix, RootName, XmlUrn));
            xSession.AppendChildJobFittingCategory(xSession.Root, jobFittingCategories);
        }

        #endregion
    }
}
