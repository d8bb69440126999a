/*
 * Fills a read-only dialog with the job and job item details of a history check and then hands the
 * check to the property control below them. Job and job item fields stay blank when the check
 * lacks them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorraLor.FPQuality.Components;
using DorraLor.DLKData;
using DorraLor.FPQuality.DataSources;

namespace DorraLor.FPQuality.Forms.Check
{
    /// <summary>
    /// Form to display a JobItemQualityCheck property with a history version.
    /// </summary>
    public partial class JobItemInfoProductionCheckPropertyForm : Form
    {
        #region Constructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public JobItemInfoProductionCheckPropertyForm(JobQualityHistoryCheckDataSource check, String rootDocument)
        {
            InitializeComponent();

            Translator.Run("CHECKPROPERTYFORM_", this, true);

            if (check.Job != null) tbxJob.Text = check.Job.FullDescription;
            if (check.JobItemInfo != null)
            {
                tbxJobItem.Text = check.JobItemInfo.FullDescription;
                // Area is divided by 1,000,000 and shown with one decimal, e.g. quantity 2, length
                // 1000, height 2500, area 2500000 gives "2 x [1000 x 2500 (2.5 …)]".
                tbxJobItemInfo.Text = String.Format("{0} x [{1} x {2} ({3:F1} {4})]",
                    check.JobItemInfo.Quantity, check.JobItemInfo.Length, check.JobItemInfo.Height,
                    (check.JobItemInfo.Area / 1000000.0),
                    Translator.Run("CHECKPROPERTYFORM_LABELSUM"));
                // The image is requested at the picture box size; any failure shows the box's
                // error image, while a null result leaves it empty.
                try
                {
                    Image image = check.GetJobItemInfoImage(pbxJobItem.Width, pbxJobItem.Height);
                    if (image != null) pbxJobItem.Image = image;
                }
                catch { pbxJobItem.Image = pbxJobItem.ErrorImage; }
            }

            cpInfo.RootDocument = rootDocument;
            cpInfo.Check = check;
        }

        #endregion
    }
}
