using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Holds one in-memory XML document for a data session. Open clears it and writes the
    /// declaration; callers then append job data under nodes they locate themselves, and Close
    /// saves it as Path/FileName.xml when committing and always empties it. Every element is
    /// namespace-qualified through the private CreateElement overloads, which turn each value type
    /// into fixed text.
    /// </summary>
    internal class XMLDataManagerSession : IDLKitDataSourceSession
    {
        #region Members

        /// <summary>
        /// Gets "." as its decimal separator in the constructor, so doubles are written with a dot
        /// whatever the current thread culture is, and the files read the same on any machine.
        /// </summary>
        private readonly NumberFormatInfo doubleFormat = new NumberFormatInfo();
        /// <summary>
        /// Set only by the constructor. When it is empty, Close never saves, even with toCommit
        /// true.
        /// </summary>
        private readonly string _path = string.Empty;
        /// <summary>
        /// Holds the file name without its extension, because Close appends ".xml". While it is
        /// empty, Close skips the save.
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// Created once in the constructor and never replaced. Open and Close empty it in place
        /// rather than creating a new document.
        /// </summary>
        private readonly XmlDocument _xml;

        public string Path => _path;

        public string FileName
        {
            get => _fileName;
            set => _fileName = value;
        }

        public XmlDocument Document => _xml;

        /// <summary>
        /// Open adds only the XML declaration, so this stays null until a caller appends an element
        /// directly to Document.
        /// </summary>
        public XmlElement Root => _xml.DocumentElement;

        /// <summary>
        /// Reads DocumentElement without a null check, so it throws NullReferenceException while
        /// the document has no root element.
        /// </summary>
        public XmlNodeList ChildNodes => _xml.DocumentElement.ChildNodes;

        #endregion

        #region Constructors

        /// <summary>
        /// The document starts with no nodes at all, not even a declaration, until Open or
        /// ClearDocument runs.
        /// </summary>
        public XMLDataManagerSession(string path)
        {
            _path = path;
            _xml = new XmlDocument();
            doubleFormat.NumberDecimalSeparator = ".";
        }

        #endregion

        #region Methods

        /// <summary>
        /// RemoveAll must come first. XmlDocument accepts a declaration only as its first node and
        /// throws if other nodes already exist. The declaration carries version 1.0 with no
        /// encoding or standalone value.
        /// </summary>
        public void ClearDocument()
        {
            _xml.RemoveAll();
            _xml.AppendChild(_xml.CreateXmlDeclaration("1.0", null, null));
        }

        private XmlElement CreateElement(string name)
        {
            // Every element gets the "dlk" prefix and the same namespace URI. When the document is
            // saved, the xmlns declaration appears on the outermost element that uses it and is
            // not repeated on descendants.
            return _xml.CreateElement("dlk", name, "urn:schemas-dorralor-com:xml-dlkdata-V2_0");
        }

        private XmlElement CreateElement(string name, string value)
        {
            XmlElement newElement = CreateElement(name);
            // A null or empty value adds no text node, so the element is saved empty, as <dlk:Note
            // />. ReadElement then returns "" through InnerText.
            if (!string.IsNullOrEmpty(value))
                newElement.AppendChild(_xml.CreateTextNode(value));
            return newElement;
        }

        private XmlElement CreateElement(string name, int value)
        {
            return CreateElement(name, value.ToString());
        }

        public XmlElement CreateElement(string name, double value)
        {
            // Uses the default "G" format with the dot separator, so 1234.5 is written as "1234.5"
            // with no group separators, and 0.1 + 0.2 is written as "0.30000000000000004".
            return CreateElement(name, value.ToString(doubleFormat));
        }

        public XmlElement CreateElement(string name, DateTime value)
        {
            // Local mode converts the value to local time and writes the ISO 8601 form with the
            // local UTC offset. A UTC value therefore comes out shifted into local time with an
            // offset, not with a "Z".
            return CreateElement(name, XmlConvert.ToString(value, XmlDateTimeSerializationMode.Local));
        }

        private XmlElement CreateElement(string name, bool value)
        {
            // Written in lower case to match the xs:boolean lexical form. bool.ToString would give
            // "True" or "False".
            return CreateElement(name, value ? "true" : "false");
        }

        /// <summary>
        /// Enum.ToString writes the member name, or the plain number when the value matches no
        /// defined member.
        /// </summary>
        private XmlElement CreateElement(string name, JobOrientationType value)
        {
            return CreateElement(name, value.ToString());
        }

        private XmlElement CreateElement(string name, JobFittingCategoryType value)
        {
            return CreateElement(name, value.ToString());
        }

        private XmlElement CreateElement(string name, JobType value)
        {
            return CreateElement(name, value.ToString());
        }

        /// <summary>
        /// Builds a composite element instead of a text one. Name, Color and Description each
        /// become a child element, and each goes through the overload that matches its type.
        /// </summary>
        private XmlElement CreateElement(string name, JobTreatment jobTreatment)
        {
            XmlElement treatment = CreateElement(name);
            treatment.AppendChild(CreateElement("Name", jobTreatment.Name));
            treatment.AppendChild(CreateElement("Color", jobTreatment.Color));
            treatment.AppendChild(CreateElement("Description", jobTreatment.Description));
            return treatment;
        }

        /// <summary>
        /// Writes a flags value as a space-separated list of member names. Enum.GetValues returns
        /// members in ascending order of value, and each member whose bits overlap the input is
        /// listed. For example, an input with bits 1 and 4 set gives the names of the members
        /// valued 1 and 4, in that order, followed by any multi-bit member that shares a bit. A
        /// member with value zero can never pass the test, because x &amp; 0 is 0.
        /// </summary>
        private XmlElement CreateElement(string name, JobItemType jobItemType)
        {
            StringBuilder type = new StringBuilder();
            foreach (JobItemType enumType in Enum.GetValues(typeof(JobItemType)))
            {
                if ((jobItemType & enumType) != 0)
                {
                    if (type.Length > 0)
                        type.Append(' ');
                    type.Append(enumType.ToString());
                }
            }
            // Covers both a zero input and an input whose bits match no defined member. Either way
            // the text is never empty and reads as None.
            if (type.Length == 0)
                type.Append(JobItemType.None.ToString());
            return CreateElement(name, type.ToString());
        }

        /// <summary>
        /// Attributes are created with no prefix or namespace, unlike elements, so they serialize
        /// as plain items="3".
        /// </summary>
        private XmlAttribute CreateAttribute(string name, string value)
        {
            XmlAttribute attribute = _xml.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        private XmlAttribute CreateAttribute(string name, int value)
        {
            XmlAttribute attribute = _xml.CreateAttribute(name);
            attribute.Value = value.ToString();
            return attribute;
        }

        /// <summary>
        /// Builds a Job element with its scalar fields first, then empty containers that later
        /// calls fill. Documents takes AppendChildAttachments, Fittings takes stock fittings, Bars
        /// takes stock bars and JobItems takes AppendChildJobItem. The caller has to find those
        /// containers and pass each one as root. Items starts at "0" and can be rewritten later
        /// with WriteElement.
        /// </summary>
        public void AppendChildJob(XmlNode root, IJobProduction job)
        {
            XmlElement newJob = CreateElement("Job");
            newJob.AppendChild(CreateElement("Code", job.Code));
            newJob.AppendChild(CreateElement("Name", job.Name));
            newJob.AppendChild(CreateElement("FullCode", job.FullCode));
            newJob.AppendChild(CreateElement("Description", job.Description));
            newJob.AppendChild(CreateElement("Customer", job.Customer));
            newJob.AppendChild(CreateElement("Site", job.Site));
            // StartProductionDate is stored under OrderDate, and EndProductionDate is stored on
            // the next line under ProductionDate.
            newJob.AppendChild(CreateElement("OrderDate", job.StartProductionDate));
            newJob.AppendChild(CreateElement("ProductionDate", job.EndProductionDate));
            newJob.AppendChild(CreateElement("Items", 0));
            newJob.AppendChild(CreateElement("Documents"));
            newJob.AppendChild(CreateElement("Fittings"));
            newJob.AppendChild(CreateElement("Bars"));
            newJob.AppendChild(CreateElement("JobItems"));
            root.AppendChild(newJob);
        }

        /// <summary>
        /// Each string becomes one Document element, in array order. A null array throws from the
        /// foreach, and an empty array appends nothing.
        /// </summary>
        public void AppendChildAttachments(XmlNode root, string[] docs)
        {
            foreach (string doc in docs)
                root.AppendChild(CreateElement("Document", doc));
        }

        /// <summary>
        /// Puts the item's scalar fields inside an Info child. It then adds empty containers for
        /// the piece, glass, panel, fitting, section and component methods to fill.
        /// </summary>
        public void AppendChildJobItem(XmlNode root, IJobProductionItemInfo jobItemInfo)
        {
            XmlElement item = CreateElement("Info");
            item.AppendChild(CreateElement("Code", jobItemInfo.Code));
            item.AppendChild(CreateElement("ID", jobItemInfo.ID));
            item.AppendChild(CreateElement("FullCode", jobItemInfo.FullCode));
            item.AppendChild(CreateElement("Description", jobItemInfo.Description));
            item.AppendChild(CreateElement("Label", jobItemInfo.Label));
            item.AppendChild(CreateElement("Type", jobItemInfo.Type));
            item.AppendChild(CreateElement("Quantity", jobItemInfo.Quantity));
            item.AppendChild(CreateElement("Height", jobItemInfo.Height));
            // The item's Length value is stored under the element name Width.
            item.AppendChild(CreateElement("Width", jobItemInfo.Length));
            item.AppendChild(CreateElement("Area", jobItemInfo.Area));
            item.AppendChild(CreateElement("InternalTreatment", jobItemInfo.InternalTreatment));
            item.AppendChild(CreateElement("ExternalTreatment", jobItemInfo.ExternalTreatment));
            item.AppendChild(CreateElement("GlassTreatment", jobItemInfo.GlassTreatment));
            item.AppendChild(CreateElement("PanelTreatment", jobItemInfo.PanelTreatment));
            item.AppendChild(CreateElement("FittingTreatment", jobItemInfo.FittingTreatment));
            item.AppendChild(CreateElement("Note", jobItemInfo.Note));
            item.AppendChild(CreateElement("Image", jobItemInfo.Image));

            XmlElement newJobItem = CreateElement("JobItem");
            newJobItem.AppendChild(item);
            newJobItem.AppendChild(CreateElement("Documents"));
            newJobItem.AppendChild(CreateElement("Pieces"));
            newJobItem.AppendChild(CreateElement("Glasses"));
            newJobItem.AppendChild(CreateElement("Panels"));
            newJobItem.AppendChild(CreateElement("Fittings"));
            newJobItem.AppendChild(CreateElement("Sections"));
            newJobItem.AppendChild(CreateElement("Components"));
            root.AppendChild(newJobItem);
        }

        /// <summary>
        /// Appends one Piece element directly to root. Nothing here checks which node root is, so
        /// the caller picks the container. AppendChildJobItemGlass, AppendChildJobItemPanel and
        /// AppendChildJobItemFitting follow the same pattern.
        /// </summary>
        public void AppendChildJobItemPiece(XmlNode root, IJobProductionItemProfile jobItemProfile)
        {
            XmlElement element = CreateElement("Piece");
            element.AppendChild(CreateElement("Code", jobItemProfile.Code));
            element.AppendChild(CreateElement("FullCode", jobItemProfile.FullCode));
            element.AppendChild(CreateElement("Series", jobItemProfile.Series));
            element.AppendChild(CreateElement("Type", jobItemProfile.Type));
            element.AppendChild(CreateElement("Class", jobItemProfile.Class));
            element.AppendChild(CreateElement("Description", jobItemProfile.Description));
            element.AppendChild(CreateElement("DXF", jobItemProfile.DXF));
            element.AppendChild(CreateElement("IsLinear", jobItemProfile.IsLinear));
            element.AppendChild(CreateElement("Quantity", jobItemProfile.Quantity));
            element.AppendChild(CreateElement("Orientation", jobItemProfile.Orientation));
            element.AppendChild(CreateElement("Length", jobItemProfile.Length));
            element.AppendChild(CreateElement("Height", jobItemProfile.Height));
            element.AppendChild(CreateElement("Width", jobItemProfile.Width));
            element.AppendChild(CreateElement("Usage", jobItemProfile.Usage));
            element.AppendChild(CreateElement("InternalTreatment", jobItemProfile.InternalTreatment));
            element.AppendChild(CreateElement("ExternalTreatment", jobItemProfile.ExternalTreatment));
            root.AppendChild(element);
        }

        public void AppendChildJobItemGlass(XmlNode root, IJobProductionItemGlass jobItemGlass)
        {
            XmlElement element = CreateElement("Glass");
            element.AppendChild(CreateElement("Code", jobItemGlass.Code));
            element.AppendChild(CreateElement("FullCode", jobItemGlass.FullCode));
            element.AppendChild(CreateElement("Series", jobItemGlass.Series));
            element.AppendChild(CreateElement("Type", jobItemGlass.Type));
            element.AppendChild(CreateElement("Class", jobItemGlass.Class));
            element.AppendChild(CreateElement("Description", jobItemGlass.Description));
            element.AppendChild(CreateElement("DXF", jobItemGlass.DXF));
            element.AppendChild(CreateElement("Quantity", jobItemGlass.Quantity));
            element.AppendChild(CreateElement("Orientation", jobItemGlass.Orientation));
            element.AppendChild(CreateElement("Height", jobItemGlass.Height));
            element.AppendChild(CreateElement("Width", jobItemGlass.Width));
            element.AppendChild(CreateElement("Area", jobItemGlass.Area));
            element.AppendChild(CreateElement("Perimeter", jobItemGlass.Perimeter));
            element.AppendChild(CreateElement("IsOutOfSquare", jobItemGlass.IsOutOfSquare));
            element.AppendChild(CreateElement("Treatment", jobItemGlass.Treatment));
            root.AppendChild(element);
        }

        public void AppendChildJobItemPanel(XmlNode root, IJobProductionItemPanel jobItemPanel)
        {
            XmlElement element = CreateElement("Panel");
            element.AppendChild(CreateElement("Code", jobItemPanel.Code));
            element.AppendChild(CreateElement("FullCode", jobItemPanel.FullCode));
            element.AppendChild(CreateElement("Series", jobItemPanel.Series));
            element.AppendChild(CreateElement("Type", jobItemPanel.Type));
            element.AppendChild(CreateElement("Class", jobItemPanel.Class));
            element.AppendChild(CreateElement("Description", jobItemPanel.Description));
            element.AppendChild(CreateElement("DXF", jobItemPanel.DXF));
            element.AppendChild(CreateElement("Quantity", jobItemPanel.Quantity));
            element.AppendChild(CreateElement("Orientation", jobItemPanel.Orientation));
            element.AppendChild(CreateElement("Height", jobItemPanel.Height));
            element.AppendChild(CreateElement("Width", jobItemPanel.Width));
            element.AppendChild(CreateElement("Area", jobItemPanel.Area));
            element.AppendChild(CreateElement("Perimeter", jobItemPanel.Perimeter));
            element.AppendChild(CreateElement("IsOutOfSquare", jobItemPanel.IsOutOfSquare));
            element.AppendChild(CreateElement("Treatment", jobItemPanel.Treatment));
            root.AppendChild(element);
        }

        public void AppendChildJobItemFitting(XmlNode root, IJobProductionItemFitting jobItemFitting)
        {
            XmlElement element = CreateElement("Fitting");
            element.AppendChild(CreateElement("Brand", jobItemFitting.Brand));
            element.AppendChild(CreateElement("Series", jobItemFitting.Series));
            element.AppendChild(CreateElement("Type", jobItemFitting.Type));
            element.AppendChild(CreateElement("Class", jobItemFitting.Class));
            element.AppendChild(CreateElement("Category", jobItemFitting.Category));
            element.AppendChild(CreateElement("CategoryType", jobItemFitting.CategoryType));
            element.AppendChild(CreateElement("Description", jobItemFitting.Description));
            element.AppendChild(CreateElement("Line", jobItemFitting.Line));
            element.AppendChild(CreateElement("Quantity", jobItemFitting.Quantity));
            element.AppendChild(CreateElement("Height", jobItemFitting.Height));
            element.AppendChild(CreateElement("Length", jobItemFitting.Length));
            element.AppendChild(CreateElement("IsOutOfSquare", jobItemFitting.IsOutOfSquare));
            element.AppendChild(CreateElement("Treatment", jobItemFitting.Treatment));
            root.AppendChild(element);
        }

        /// <summary>
        /// Adds one Component element per collection entry, and an empty collection appends
        /// nothing. Inside each component, every code becomes its own Code child in order, followed
        /// by Type and then Points. Points is always added, even when the component has no points.
        /// </summary>
        public void AppendChildJobItemComponents(XmlNode root, JobProductionItemComponentCollection jobItemComponents)
        {
            foreach (IJobProductionItemComponent jobItemComponent in jobItemComponents)
            {
                XmlElement element = CreateElement("Component");
                foreach (string code in jobItemComponent.Codes)
                    element.AppendChild(CreateElement("Code", code));
                element.AppendChild(CreateElement("Type", jobItemComponent.Type));

                XmlElement points = CreateElement("Points");
                foreach (IJobProductionItemComponentPoint jobItemComponentPoint in jobItemComponent.Points)
                {
                    XmlElement point = CreateElement("Point");
                    point.AppendChild(CreateElement("ID", jobItemComponentPoint.ID));
                    point.AppendChild(CreateElement("X", jobItemComponentPoint.X));
                    point.AppendChild(CreateElement("Y", jobItemComponentPoint.Y));
                    points.AppendChild(point);
                }
                element.AppendChild(points);
                root.AppendChild(element);
            }
        }

        /// <summary>
        /// A section carries only its DXF and Orientation values, with no codes or dimensions.
        /// </summary>
        public void AppendChildJobItemSection(XmlNode root, IJobProductionItemSection jobItemSection)
        {
            XmlElement section = CreateElement("Section");
            section.AppendChild(CreateElement("DXF", jobItemSection.DXF));
            section.AppendChild(CreateElement("Orientation", jobItemSection.Orientation));
            root.AppendChild(section);
        }

        /// <summary>
        /// Adds one Bar element per stock profile directly under root. An empty collection leaves
        /// root unchanged.
        /// </summary>
        public void AppendChildJobStockBars(XmlNode root, JobStockProductionProfileCollection jobStockProfiles)
        {
            foreach (IJobStockProductionProfile jobStockProfile in jobStockProfiles)
            {
                XmlElement element = CreateElement("Bar");
                element.AppendChild(CreateElement("Series", jobStockProfile.Series));
                element.AppendChild(CreateElement("Type", jobStockProfile.Type));
                element.AppendChild(CreateElement("Class", jobStockProfile.Class));
                element.AppendChild(CreateElement("Description", jobStockProfile.Description));
                element.AppendChild(CreateElement("DXF", jobStockProfile.DXF));
                element.AppendChild(CreateElement("Quantity", jobStockProfile.Quantity));
                element.AppendChild(CreateElement("Length", jobStockProfile.Length));
                element.AppendChild(CreateElement("Usage", jobStockProfile.Usage));
                element.AppendChild(CreateElement("InternalTreatment", jobStockProfile.InternalTreatment));
                element.AppendChild(CreateElement("ExternalTreatment", jobStockProfile.ExternalTreatment));
                root.AppendChild(element);
            }
        }

        /// <summary>
        /// Stock fittings use the same element name, Fitting, as item fittings but have no Line
        /// child. Readers can tell them apart only by the container they sit in.
        /// </summary>
        public void AppendChildJobStockFittings(XmlNode root, JobStockProductionFittingCollection jobStockFittings)
        {
            foreach (IJobStockProductionFitting jobStockFitting in jobStockFittings)
            {
                XmlElement element = CreateElement("Fitting");
                element.AppendChild(CreateElement("Brand", jobStockFitting.Brand));
                element.AppendChild(CreateElement("Series", jobStockFitting.Series));
                element.AppendChild(CreateElement("Type", jobStockFitting.Type));
                element.AppendChild(CreateElement("Class", jobStockFitting.Class));
                element.AppendChild(CreateElement("Category", jobStockFitting.Category));
                element.AppendChild(CreateElement("CategoryType", jobStockFitting.CategoryType));
                element.AppendChild(CreateElement("Description", jobStockFitting.Description));
                element.AppendChild(CreateElement("Quantity", jobStockFitting.Quantity));
                element.AppendChild(CreateElement("Height", jobStockFitting.Height));
                element.AppendChild(CreateElement("Length", jobStockFitting.Length));
                element.AppendChild(CreateElement("IsOutOfSquare", jobStockFitting.IsOutOfSquare));
                element.AppendChild(CreateElement("Treatment", jobStockFitting.Treatment));
                root.AppendChild(element);
            }
        }

        /// <summary>
        /// The FittingCategories wrapper is always added. Its items attribute records Count, so an
        /// empty collection gives &lt;dlk:FittingCategories items="0" /&gt;.
        /// </summary>
        public void AppendChildJobFittingCategory(XmlNode root, JobFittingCategoryCollection collection)
        {
            XmlElement categories = CreateElement("FittingCategories");
            categories.Attributes.Append(CreateAttribute("items", collection.Count));
            foreach (JobFittingCategory collectionItem in collection)
            {
                XmlElement category = CreateElement("Category");
                category.AppendChild(CreateElement("Name", collectionItem.Name));
                category.AppendChild(CreateElement("Type", collectionItem.Type));
                categories.AppendChild(category);
            }
            root.AppendChild(categories);
        }

        /// <summary>
        /// Returns the first direct child of type Text. Whitespace nodes have their own node type,
        /// so they are skipped. When no Text child exists, it falls back to InnerText, which joins
        /// all descendant text, including CDATA. An empty element gives "".
        /// </summary>
        public string ReadElement(XmlNode node)
        {
            foreach (XmlNode element in node.ChildNodes)
            {
                if (element.NodeType == XmlNodeType.Text)
                    return element.Value;
            }
            // node.Value is null. Handling need for other type of elements
            return node.InnerText;
        }

        /// <summary>
        /// Convert.ToInt32 parses with the current culture, and a null string gives 0. Any parse
        /// failure also gives 0. For example, "12a" fails on format and "2147483648" fails on
        /// overflow, so a stored "0" cannot be told apart from bad data.
        /// </summary>
        public int ReadElementAsInt(XmlNode node)
        {
            try
            {
                return Convert.ToInt32(ReadElement(node));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Counterpart to ReadElement. It replaces the value of the first direct Text child and
        /// leaves every other child alone. Updating an Items element from "0" to "5" therefore
        /// changes the existing node instead of adding a second one.
        /// </summary>
        public void WriteElement(XmlNode node, string value)
        {
            foreach (XmlNode element in node.ChildNodes)
            {
                if (element.NodeType == XmlNodeType.Text)
                {
                    element.Value = value;
                    return;
                }
            }
            // Reached when the node has no Text child, as with an element created from an empty
            // value. Adding a text node here makes ReadElement find it next time.
            node.AppendChild(_xml.CreateTextNode(value));
        }

        public void WriteElement(XmlNode node, int value)
        {
            WriteElement(node, value.ToString());
        }

        #endregion

        #region IDLKitDataSourceSession

        /// <summary>
        /// Any content left from an earlier Open is discarded without being saved.
        /// </summary>
        public void Open()
        {
            ClearDocument();
        }

        /// <summary>
        /// The finally block empties the document even when Save throws, and the exception still
        /// reaches the caller. After Close the document has no declaration, so Open must run again
        /// before the session is reused.
        /// </summary>
        public void Close(bool toCommit)
        {
            if (_xml != null)
            {
                try
                {
                    // All three conditions must hold, or nothing is written. For example, path
                    // "out" and file name "job1" save to out/job1.xml, joined with the platform's
                    // directory separator. An existing file at that path is overwritten.
                    if (toCommit && !string.IsNullOrEmpty(_path) && !string.IsNullOrEmpty(_fileName))
                        _xml.Save(System.IO.Path.Combine(_path, string.Format("{0}.xml", _fileName)));
                }
                finally
                {
                    _xml.RemoveAll();
                }
            }
        }

        #endregion
    }
}
