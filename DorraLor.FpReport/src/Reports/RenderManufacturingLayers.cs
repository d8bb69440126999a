/*
 * Builds the manufacturing table for one layer, with no images. The constructor sets the body
 * height from the current page number and inserts spacer rows. It writes a title naming the layer,
 * places the page header, and sets the column widths. It then fills the profile section from
 * pieceList and the fittings from fitList, in that order.
 */
using System;
using System.Collections.Generic;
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
   public class RenderManufacturingLayers : RenderManufacturing
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public RenderManufacturingLayers() : base()
      {
      }
      
      /// <summary>Constructor</summary>
      /// <param name="doc">Report document</param>
      /// <param name="jobItemInfo">Jobs objects (referred to current item)</param>
      /// <param name="mainMenuExp">Main menu</param>
      /// <param name="mustUseAltSight">"MUST BE USED ALT. SIGHT 1/2" report translation gets value from the file already opened</param>
      public RenderManufacturingLayers(C1PrintDocument doc, JobItemInfo jobItemInfo,
         MainMenuExp mainMenuExp, List<FPProItemData> pieceList, List<FPProItemData> fitList, string layer,
         bool mustUseAltSight)
         : base(doc, jobItemInfo, mainMenuExp, mustUseAltSight)
      {
         lstCellsPgHeaderRowIndex.Add(0);
         // The first report page (number 0) uses the first-page body height; every later page uses
         // the default body height.
         if (RendererCutList.CurrentRepPageNumber == 0)
         {
            defaultTempHeight = Template.Default(doc).BodyHeightFirstPage;
         }
         else
         {
            defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;
         }

         // Inserting at index 0 moves the existing rows down, so the cells used below are
         // addressed after the shift.
         Rows.Insert(0);
         Rows[0].Height = 5;
         Cells[1,0].SpanCols = 13;
         // A layer name containing "_0" gets the common label instead of its own name; layer must
         // not be null, or Contains throws.
         if (layer.Contains("_0"))
            Cells[1, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("SP_MULTILAYER", "") + " " + FppTranslator.FppTranslatorMsg.GetValue("COMUNE_2", "");
         else
            Cells[1, 0].Text = FppTranslator.FppTranslatorMsg.GetValue("SP_MULTILAYER", "") + " " + layer;

         Cells[2, 0].SpanCols = 13;
         Cells[2, 0].RenderObject = TablePageHeader(layer, mustUseAltSight);

         // Adds a 2-unit spacer row; its top border, set below, draws the line between the header
         // and the sections.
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

         AddProfSectionMac(pieceList);
         AddFittings(fitList);
      }
   }
}
