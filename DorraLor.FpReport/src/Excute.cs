/*
 * Entry points that open the report window for a job. ShowFpReport builds MainForm and uses the
 * report mode to choose its opacity and whether to show it modally. It turns failures mentioning
 * ReadItemPieces into a message asking to recalculate the job. ShowFpReportFromVB6 takes plain
 * integers and a comma-separated string, converts them into an FpReportParamObject, records the
 * job name in CurrentJob and then calls ShowFpReport.
 */
using DorraLor.FpReport.Forms;
using DorraLor.FpReport.Utilities;
using System;
using System.Linq;
using System.Windows.Forms;

namespace DorraLor.FpReport
{
    public class Excute
    {
        public void ShowFpReport(string JobName, FpReportParamObject fpo, string LabelList = "")
        {
            try
            {
                MainForm product = new MainForm(JobName, fpo, LabelList);
                product.ExternJobNama = JobName;
                // EXPORT_GEST and FP_WORKSHOP modes run with opacity 0, so the form stays
                // invisible; every other mode, and a null fpo, makes it visible.
                if (fpo != null)
                {
                    if (fpo.fpReportMode != FpReportParamObject.FpReportMode.EXPORT_GEST && fpo.fpReportMode != FpReportParamObject.FpReportMode.FP_WORKSHOP)
                        {
                            product.Opacity = 100;
                        }
                        else
                        {
                            // da fpw va visibile piu li metto a 0 piu va svelto
                            product.Opacity = 0;
                        }
                }
                else
                {
                    product.Opacity = 100;
                }
                // In FP_WORKSHOP mode the form is built but never shown, so the method returns at
                // once; otherwise ShowDialog blocks until the window closes.
                if (fpo != null)
                {
                    if (fpo.fpReportMode != FpReportParamObject.FpReportMode.FP_WORKSHOP) product.ShowDialog();
                }
                else
                {
                    product.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                // Only errors whose message contains ReadItemPieces are logged and shown to the
                // user; any other exception is logged and passed on to the caller.
                if (ex.Message.Contains("ReadItemPieces"))
                {
                    LogUtils.WriteLogException(ex.Message);
                    MessageBox.Show(FppTranslator.FppTranslatorMsg.GetValue("RICALCOLARE_LA_COMMESSA","") + " (" + JobName + ")", FppTranslator.FppTranslatorMsg.GetValue("STAMPA",""));
                }
                else
                {
                    LogUtils.WriteLogException(ex.Message);
                    throw;
                }
            } 
        }

        /// <summary>
        /// chiamo da vb6
        /// </summary>
        /// <param name="sJobName"></param>
        public void ShowFpReportFromVB6(string sJobName, int reportMode, int ordineType, string ordiniList, int versioneOrdine)
        {
            try
            {
                // CurrentJob is updated first, so members derived from the job name refer to this
                // job while the report is built.
                DorraLor.FpReport.CurrentJob.JobName = sJobName;
                DorraLor.FpReport.Excute ex = new DorraLor.FpReport.Excute();
                FpReportParamObject fpo = new FpReportParamObject();
                // The integers are cast to the enums without range checks, so an undefined value
                // passes through unchanged.
                fpo.fpReportMode = (FpReportParamObject.FpReportMode)reportMode;
                fpo.OrdineFornitoreType = (FpReportParamObject.OrdFornType)ordineType;
                // Example: "12,,15" adds 12 and 15 and skips the empty piece. An empty string adds
                // nothing, and a non-numeric piece makes Convert.ToInt32 throw.
                string[] aOrd = ordiniList.Split(',');
                foreach (string sId in aOrd)
                {
                    if (!sId.Equals(string.Empty)) fpo.IdOrdiniFornitore.Add(Convert.ToInt32(sId));
                }
                fpo.IdVersioneCommessa = versioneOrdine;

                // LabelList is not passed, so the default empty string is used.
                ex.ShowFpReport(sJobName, fpo);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }

}
