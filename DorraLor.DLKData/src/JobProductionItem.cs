/*
 * Holds one job item in memory: its header values, three lists of elements, fittings and
 * components, and access to its image file. Profiles, glasses and panels share one element list
 * that is sorted again after each batch and searched by code or by neighbour, while fittings and
 * components are appended as given. The image path comes from the parent job's configuration, so
 * Parent must be a JobProduction with a Configuration before any image method can read a file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A job item with its elements (profiles, glasses, panels), fittings and components held in
    /// memory. The members that need a data manager throw in this class; the manager's own item
    /// class overrides them.
    /// </summary>
    public class JobProductionItem : IJobProductionItem
    {
        /// <summary>
        /// Set within the assembly; only a JobProduction parent or subclass supplies the
        /// configuration that FullImage needs.
        /// </summary>
        private IJobProduction _parent;
        private string _code = String.Empty;
        private int _id;
        private string _fullCode = String.Empty;
        private string _description = String.Empty;
        private string _label = String.Empty;
        private JobItemType _type;
        private int _quantity;
        private int _height;
        private int _length;
        private double _area;
        private string _internalTreatment = String.Empty;
        private string _externalTreatment = String.Empty;
        private string _fittingTreatment = String.Empty;
        private string _glassTreatment = String.Empty;
        private string _panelTreatment = String.Empty;
        private double _cuttingTime;
        private double _machiningTime;
        private double _mountingTime;
        private double _placingTime;
        private string _note = String.Empty;
        private string _image = String.Empty;
        private string _serie = String.Empty;

        /// <summary>
        /// The three lists are created once and only cleared, never replaced, so collections handed
        /// out by GetFittings and GetComponents remain the same objects as the item changes.
        /// </summary>
        private readonly JobItemElementCollection _elements = new JobItemElementCollection();
        private readonly JobProductionItemFittingCollection _fittings = new JobProductionItemFittingCollection();
        private readonly JobProductionItemComponentCollection _components = new JobProductionItemComponentCollection();

        #region IJobItemInfo

        public IJobProduction Parent { get { return _parent; } internal set { _parent = value; } }
        public string Code { get { return _code; } internal set { _code = value; } }
        public int ID { get { return _id; } internal set { _id = value; } }
        public string FullCode { get { return _fullCode; } internal set { _fullCode = value; } }
        public string Description { get { return _description; } internal set { _description = value; } }
        /// <summary>
        /// Uses Label rather than FullCode: Label "W3" with Description "Window" gives "[W3]
        /// Window", which ToString also returns.
        /// </summary>
        public string FullDescription { get { return String.Format("[{0}] {1}", _label, _description); } }
        public string Label { get { return _label; } internal set { _label = value; } }
        public JobItemType Type { get { return _type; } internal set { _type = value; } }
        /// <summary>
        /// Translated again on each read from the current Type.
        /// </summary>
        public string TypeDescription { get { return Translator.TranslateJobItemType(_type); } }
        public int Quantity { get { return _quantity; } internal set { _quantity = value; } }
        public int Height { get { return _height; } internal set { _height = value; } }
        public int Length { get { return _length; } internal set { _length = value; } }
        public double Area { get { return _area; } internal set { _area = value; } }
        public string InternalTreatment { get { return _internalTreatment; } internal set { _internalTreatment = value; } }
        public string ExternalTreatment { get { return _externalTreatment; } internal set { _externalTreatment = value; } }
        public string FittingTreatment { get { return _fittingTreatment; } internal set { _fittingTreatment = value; } }
        public string GlassTreatment { get { return _glassTreatment; } internal set { _glassTreatment = value; } }
        public string PanelTreatment { get { return _panelTreatment; } internal set { _panelTreatment = value; } }
        public double CuttingTime { get { return _cuttingTime; } internal set { _cuttingTime = value; } }
        public double MachiningTime { get { return _machiningTime; } internal set { _machiningTime = value; } }
        public double MountingTime { get { return _mountingTime; } internal set { _mountingTime = value; } }
        public double PlacingTime { get { return _placingTime; } internal set { _placingTime = value; } }
        public string Note { get { return _note; } internal set { _note = value; } }
        public string Serie { get { return _serie; } internal set { _serie = value; } }

        /// <summary>
        /// The image path relative to the data source's image folder.
        /// </summary>
        public string Image { get { return _image; } internal set { _image = value; } }

        /// <summary>
        /// Combines the image root with the relative Image, e.g. ImageRoot "img" and Image "w1.bmp"
        /// give "img\w1.bmp" on Windows. If Image is itself rooted, Path.Combine returns it
        /// unchanged. A missing parent job, configuration or image gives an empty string.
        /// </summary>
        public string FullImage
        {
            get
            {
                JobProduction job = _parent as JobProduction;
                if (job != null && job.Configuration != null && !String.IsNullOrEmpty(_image))
                    return Path.Combine(job.Configuration.ImageRoot, _image);
                return String.Empty;
            }
        }

        public bool IsImageValid
        {
            // File.Exists returns false for an empty path, so an item whose image cannot be
            // resolved reads as invalid instead of throwing.
            get { return File.Exists(FullImage); }
        }

        /// <summary>
        /// The image is read through a stream, so the file is not kept open.
        /// </summary>
        public Image GetImage()
        {
            // The whole file is read into memory first; with an empty FullImage, ReadAllBytes
            // throws, so check IsImageValid before calling.
            using (var stream = new MemoryStream(File.ReadAllBytes(FullImage)))
            {
                // GDI+ needs the source stream open for an image loaded from it; copying into a
                // new Bitmap keeps the result usable after the stream is disposed.
                return new Bitmap(System.Drawing.Image.FromStream(stream));
            }
        }

        public Image GetImage(int width, int height)
        {
            // The full-size image is disposed once the scaled copy exists; the returned image
            // belongs to the caller.
            using (Image image = GetImage())
            {
                // Stretches to exactly width by height without keeping the aspect ratio; a size of
                // zero or less makes the Bitmap constructor throw.
                return new Bitmap(image, width, height);
            }
        }

        public byte[] GetImageStream()
        {
            // Without a format, the bytes are encoded as BMP.
            return GetImageStream(ImageFormat.Bmp);
        }

        public byte[] GetImageStream(ImageFormat format)
        {
            // Each call reloads the file from disk, and nothing is cached between calls.
            using (Image image = GetImage())
            {
                return ToBytes(image, format);
            }
        }

        public byte[] GetImageStream(int width, int height)
        {
            return GetImageStream(ImageFormat.Bmp, width, height);
        }

        public byte[] GetImageStream(ImageFormat format, int width, int height)
        {
            // Scales first and then encodes, so the bytes hold the requested size.
            using (Image image = GetImage(width, height))
            {
                return ToBytes(image, format);
            }
        }

        /// <summary>
        /// Encodes into a fresh memory stream and returns an array of its bytes, so the result
        /// outlives the stream.
        /// </summary>
        private static byte[] ToBytes(Image image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                return stream.ToArray();
            }
        }

        public string GetBarCode(JobBarCodeType type)
        {
            // Like the job's barcode, it uses the item's short Code, not FullCode or ID.
            return Utility.GetBarCode(type, _code);
        }

        public override string ToString()
        {
            return FullDescription;
        }

        #endregion

        #region Members that need a data manager

        /// <summary>
        /// Every member in this region except GetItem throws a plain Exception, so registers,
        /// documents, navigation, sections and quality sets work only in an overriding subclass.
        /// </summary>
        public virtual string[] Registers { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual string[] ItemDocs { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual string[] Docs { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual int ItemDocsCount { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual int DocsCount { get { throw new Exception("The method or operation is not implemented."); } }
        public virtual IJobProductionItem GetNextItem() { throw new Exception("The method or operation is not implemented."); }
        public virtual IJobProductionItem GetPrevItem() { throw new Exception("The method or operation is not implemented."); }
        public virtual JobProductionItemSectionCollection GetSections(JobOrientationType orientation) { throw new Exception("The method or operation is not implemented."); }
        public virtual void AddRegister(string register) { throw new Exception("The method or operation is not implemented."); }
        public virtual JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase) { throw new Exception("The method or operation is not implemented."); }

        /// <summary>
        /// An item held in memory is already complete.
        /// </summary>
        public virtual IJobProductionItem GetItem()
        {
            return this;
        }

        #endregion

        #region Elements

        internal void AddProfiles(JobProductionItemProfileCollection profiles)
        {
            // Each batch is appended, and then the whole element list is sorted again, so lookups
            // see sorted order after every add, not only after the last one.
            foreach (IJobProductionItemProfile profile in profiles)
                _elements.Items.Add(profile);
            _elements.Sort();
        }

        internal void AddGlasses(JobProductionItemGlassCollection glasses)
        {
            foreach (IJobProductionItemGlass glass in glasses)
                _elements.Items.Add(glass);
            _elements.Sort();
        }

        internal void AddPanels(JobProductionItemPanelCollection panels)
        {
            foreach (IJobProductionItemPanel panel in panels)
                _elements.Items.Add(panel);
            _elements.Sort();
        }

        internal void AddFittings(JobProductionItemFittingCollection fittings)
        {
            // Fittings and components are appended as given, with no sorting and no duplicate
            // check, so adding the same batch twice doubles it.
            _fittings.Items.AddRange(fittings);
        }

        internal void AddComponents(JobProductionItemComponentCollection components)
        {
            _components.Items.AddRange(components);
        }

        internal void ClearElements()
        {
            // Clears only the element list; fittings and components stay until their own Clear
            // method runs.
            _elements.Items.Clear();
        }

        internal void ClearFittings()
        {
            _fittings.Items.Clear();
        }

        internal void ClearComponents()
        {
            _components.Items.Clear();
        }

        public bool FindElement(string code, out IJobItemElement element)
        {
            // Each Find method follows the try pattern: the out element is whatever the collection
            // returns, null when nothing matches, and the result is true only for a non-null
            // element.
            element = _elements.Find(code);
            return element != null;
        }

        public bool FindFirstElement(out IJobItemElement element)
        {
            element = _elements.First;
            return element != null;
        }

        public bool FindLastElement(out IJobItemElement element)
        {
            element = _elements.Last;
            return element != null;
        }

        public bool FindNextElement(string code, out IJobItemElement element)
        {
            // Next and Previous are taken relative to the element with the given code in the
            // sorted list; false means the collection returned no neighbour.
            element = _elements.Next(code);
            return element != null;
        }

        public bool FindPreviousElement(string code, out IJobItemElement element)
        {
            element = _elements.Previous(code);
            return element != null;
        }

        public JobProductionItemComponentCollection GetComponents()
        {
            // Returns the item's own collection, not a copy, so later Add or Clear calls on the
            // item show through it.
            return _components;
        }

        public JobProductionItemFittingCollection GetFittings()
        {
            return _fittings;
        }

        /// <summary>
        /// The fittings of one line; a null or empty line gives all of them.
        /// </summary>
        public JobProductionItemFittingCollection GetFittings(string line)
        {
            // A null or empty line returns the live collection itself; any other line builds a new
            // collection.
            if (String.IsNullOrEmpty(line))
                return _fittings;
            var collection = new JobProductionItemFittingCollection();
            foreach (IJobProductionItemFitting fitting in _fittings)
            {
                // The match is exact and case-sensitive: line "A" picks fittings with Line "A" but
                // not "a", and an unmatched line gives an empty collection.
                if (fitting.Line == line)
                    collection.Items.Add(fitting);
            }
            return collection;
        }

        public string GetFittingsTypes(string category)
        {
            // Joins the type names that the collection reports for the category with ", ", e.g.
            // "T1, T2"; no types give an empty string.
            return String.Join(", ", _fittings.GetTypeByCategory(category));
        }

        public JobProductionItemGlassCollection GetGlasses()
        {
            // Glasses and panels are filtered again from the shared element list on each call.
            return _elements.FindGlasses();
        }

        public string GetGlassesTypes()
        {
            return String.Join(", ", GetGlasses().GetTypes());
        }

        public JobProductionItemPanelCollection GetPanels()
        {
            return _elements.FindPanels();
        }

        public string GetPanelsTypes()
        {
            // Keeps the first-seen order and drops repeats: panels of types "P1", "P2", "P1" give
            // "P1, P2".
            var types = new System.Collections.Generic.List<string>();
            foreach (IJobProductionItemPanel panel in GetPanels())
            {
                if (!types.Contains(panel.Type))
                    types.Add(panel.Type);
            }
            return String.Join(", ", types);
        }

        public JobProductionItemProfileCollection GetProfiles()
        {
            return _elements.FindProfiles();
        }

        public string GetProfilesSeries()
        {
            // Series come from the profile collection and are joined with ", ".
            return String.Join(", ", GetProfiles().GetSeries());
        }

        #endregion
    }
}
