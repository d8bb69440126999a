// Stand-in for ComponentOne C1.C1Preview documents (C1PrintDocument, C1MultiDocument, page
// layouts and settings, pages) and C1.C1Preview.Export.PdfExportProvider: a document keeps its
// body and page layouts, Generate lays it out into pages (Layout.cs) and Export writes them to PDF.
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.C1Preview
{
    public class C1PageSettings
    {
        public C1PageSettings() { }

        /// <summary>
        /// Only orientation, paper kind and the four margins are kept. The colour, paper source,
        /// raw paper source, printer name and resolution arguments are dropped and cannot be read
        /// back, unlike the C1 page settings, which carry them.
        /// </summary>
        public C1PageSettings(bool landscape, PaperKind paperKind, bool color, Unit leftMargin, Unit topMargin, Unit rightMargin, Unit bottomMargin,
            PaperSourceKind paperSource, int paperSourceRawKind, string printerName, PrinterResolutionKind resolutionKind, int resolutionX, int resolutionY)
        {
            Landscape = landscape; PaperKind = paperKind;
            LeftMargin = leftMargin; TopMargin = topMargin; RightMargin = rightMargin; BottomMargin = bottomMargin;
        }

        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public Unit LeftMargin { get; set; } = "10mm";
        public Unit TopMargin { get; set; } = "10mm";
        public Unit RightMargin { get; set; } = "10mm";
        public Unit BottomMargin { get; set; } = "10mm";
        internal Unit? PaperWidth, PaperHeight;

        public void SetPaperSizes(Unit width, Unit height) { PaperWidth = width; PaperHeight = height; }
    }

    public class PageLayout
    {
        public RenderObject PageHeader { get; set; }
        public RenderObject PageFooter { get; set; }
        public C1PageSettings PageSettings { get; set; }
    }

    public class PageLayouts
    {
        public PageLayout FirstPage { get; set; } = new PageLayout();
        public PageLayout Default { get; set; } = new PageLayout { PageSettings = new C1PageSettings() };
    }

    /// <summary>A laid-out page: its number and the texts on it (positions in millimetres).</summary>
    public class C1Page
    {
        internal C1Page(int pageNo, double width, double height) { PageNo = pageNo; Width = width; Height = height; }
        public int PageNo { get; }
        internal double Width, Height;
        internal readonly List<TextItem> Texts = new List<TextItem>();
    }

    internal struct TextItem
    {
        public double X, Y;
        public string Text;
        public float Size;
        public bool Bold;
    }

    public class C1PageCollection : List<C1Page> { }

    public class DocumentInfo
    {
        public string Creator { get; set; }
    }

    public class PageConfigureEventArgs : EventArgs
    {
        public C1Page Page { get; set; }
    }

    public class OutputRange { }

    public class C1PrintDocument
    {
        public RenderArea Body { get; private set; } = new RenderArea();
        public PageLayouts PageLayouts { get; private set; } = new PageLayouts();
        public PageLayout PageLayout { get => PageLayouts.Default; set => PageLayouts.Default = value; }
        public C1PageCollection Pages { get; private set; } = new C1PageCollection();
        public DocumentInfo DocumentInfo { get; } = new DocumentInfo();
        public UnitTypeEnum DefaultUnit { get; set; } = UnitTypeEnum.Mm;
        public UnitTypeEnum ResolvedUnit { get; set; } = UnitTypeEnum.Mm;
        public bool UseGdiPlusTextRendering { get; set; }
        public EmfType EmfType { get; set; }
        public Type TagsInputDialogClass { get; set; }

        /// <summary>Empties the body, the page layouts and the generated pages.</summary>
        public void Clear()
        {
            Body = new RenderArea();
            PageLayouts = new PageLayouts();
            Pages = new C1PageCollection();
        }

        /// <summary>Lays the body out into pages.</summary>
        public void Generate() { Pages = Layout.Paginate(this); }

        public void Reflow() { Generate(); }

        /// <summary>Writes the pages (generated first if needed) to a PDF file.</summary>
        public void Export(string fileName, Export.PdfExportProvider provider, OutputRange range, bool showOptions)
        {
            // Provider, range and showOptions are ignored: every page is written and no options
            // dialog is shown. Pages already generated are reused even if the body changed since
            // then, so after edits call Generate before exporting.
            if (Pages.Count == 0) Generate();
            PdfWriter.Write(fileName, Pages);
        }
    }

    public class C1MultiDocumentItem
    {
        private readonly C1PrintDocument _document;
        internal C1MultiDocumentItem(C1PrintDocument document) { _document = document; }
        public object GetDocument() => _document;
    }

    public class C1MultiDocumentItemCollection : List<C1MultiDocumentItem>
    {
        public C1MultiDocumentItem Add(C1PrintDocument document)
        {
            var item = new C1MultiDocumentItem(document);
            Add(item);
            return item;
        }
    }

    /// <summary>A sequence of documents generated together.</summary>
    public class C1MultiDocument
    {
        public C1MultiDocumentItemCollection Items { get; } = new C1MultiDocumentItemCollection();
        public bool UseGdiPlusTextRendering { get; set; }
        public EmfType EmfType { get; set; }

        public void Clear() { Items.Clear(); }

        public void Generate()
        {
            foreach (var item in Items) ((C1PrintDocument)item.GetDocument()).Generate();
        }
    }
}

namespace C1.C1Preview.Export
{
    public class PdfExportProvider
    {
        public bool CanExportRange(OutputRangeTypeEnum rangeType) => true;
    }
}
