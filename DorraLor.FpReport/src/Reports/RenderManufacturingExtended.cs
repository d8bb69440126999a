using C1.C1Preview;
using ESUtilities;
using DorraLor.FpReport.DataSources;
using FppUtilities;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Wpf.sole;

namespace DorraLor.FpReport.Reports
{
   /// <summary>Extended. No images to print.</summary>
   public class RenderManufacturingExtended : RenderManufacturing
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public RenderManufacturingExtended() : base()
      {
      }
      
      /// <summary>Constructor</summary>
      /// <param name="doc">Report document</param>
      /// <param name="jobItemInfo">Jobs objects (referred to current item)</param>
      /// <param name="mainMenuExp">Main menu</param>
      /// <param name="mustUseAltSight">"MUST BE USED ALT. SIGHT 1/2" report translation gets value from the file already opened</param>
      public RenderManufacturingExtended(C1PrintDocument doc, JobItemInfo jobItemInfo,
         MainMenuExp mainMenuExp, bool mustUseAltSight)
         : base(doc, jobItemInfo, mainMenuExp, mustUseAltSight)
      {
         // Register row 0 as the page-header row so it is repeated when the table breaks across
         // pages.
         lstCellsPgHeaderRowIndex.Add(0);
         // The first report page has a different body height from the following pages, so the
         // available height depends on the current page number.
         if (RendererCutList.CurrentRepPageNumber == 0)
         {
            defaultTempHeight = Template.Default(doc).BodyHeightFirstPage;
         }
         else
         {
            defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;
         }

         // Inserting a new row 0 shifts the rows created by the base constructor down by one, so
         // the indexes used below refer to the shifted layout.
         Rows.Insert(0);
         Rows[0].Height = 5;
         Cells[2, 0].SpanCols = 13;
         // An empty layer name gives the plain item header, without a layer title.
         Cells[2, 0].RenderObject = TablePageHeader("", mustUseAltSight);

         // A thin 2-unit spacer row after the header, whose top border draws the section separator
         // line.
         Rows.Insert(3);
         Rows[3].Height = 2;
         Cells[3, 0].SpanCols = 13;

         Cells[1, 0].SpanCols = 13;
         // Width; 
         Cols[0].Width = 20F;    // Pos.
         Cols[1].Width = 60F;    // Nome
         Cols[2].Width = 20F;    // Angles
         Cols[3].Width = 15F;    // Length
         Cols[4].Width = 25F;    // Ext operations
         Cols[5].Width = 15F;    // Mach
         Cols[6].Width = 10F;    // Qty 
         Cols[7].Width = 35F;    // Drill
         Cols[8].Width = 35F;    // Drill
         Cols[9].Width = 35F;    // Drill
         Cols[10].Width = 35F;   // Drill

         Cells[3, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;

         // Passing null makes the base class print the item's full profile sections and fittings
         // instead of a given subset.
         AddProfSectionMac(null);
         AddFittings(null);
      }
   }
}
