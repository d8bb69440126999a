using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.DataSources;
using FppTranslator;
using RepStyle = FppUtilities.FppUtility.RepStyle;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Assembly page of one item: the header of the item (as on the structure pages), the item's
    /// picture in the view asked for (the alternative sight when mustUseAltSight), scaled into the
    /// page, and the notes and barcode row. The caller adds it to the document.
    /// </summary>
    public class RenderAssembly : RenderStyleAndSectionsBase
    {
        private const int TOT_COLS = 12;

        public RenderAssembly(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, bool mustUseAltSight)
            : base(4, TOT_COLS, mustUseAltSight)
        {
            _jobItemInfo = jobItemInfo;
            RepStyle.SetSectionHeaderTitleStyleTwoCol(this, 0, true);
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_MONTAGGIO", "");

            Cells[1, 0].SpanCols = TOT_COLS;
            Cells[1, 0].RenderObject = TablePageHeader();

            RenderImage picture = new RenderImage(jobItemInfo.GetBitmap(mustUseAltSight));
            picture.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            picture.Style.ImageAlign.KeepAspectRatio = true;
            picture.Style.ImageAlign.StretchHorz = true;
            picture.Style.ImageAlign.StretchVert = true;
            picture.Height = Template.Default(doc).BodyHeightDefaultPage - 60;
            Cells[2, 0].SpanCols = TOT_COLS;
            Cells[2, 0].RenderObject = picture;

            Cells[3, 0].SpanCols = TOT_COLS;
            Cells[3, 0].RenderObject = DrawNoteBarcodeRow();
        }
    }
}
