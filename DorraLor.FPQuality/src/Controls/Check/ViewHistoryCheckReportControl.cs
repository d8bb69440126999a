/*
 * Shows a job's quality check history as a printable report. The constructor loads the job's
 * history sets, sorts them, keeps those matching the chosen report type, and collects the checks
 * of the kept sets. It then points the local report at its definition file, passes translated
 * labels and the job's name and customer as parameters, binds both lists and renders. ReportSuffix
 * picks the translation keys, so each report type gets its own title and caption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.DataSources;
using Microsoft.Reporting.WinForms;

namespace DorraLor.FPQuality.Controls.Check
{
	/// <summary>
	/// Printable check history of a job: every check set, only the sets of the job, or only the
	/// sets of its items, with their checks.
	/// </summary>
	public class ViewHistoryCheckReportControl : TabStripControl
	{
		/// <summary>
		/// Which sets the report holds.
		/// </summary>
		public enum ReportType
		{
			Default,
			Job,
			JobItem
		}

		private const string ControlLabelPrefix = "TSIVIEWHISTORYCHECKREPORT_";

		private System.ComponentModel.IContainer components = null;

		private ReportViewer rvHistory;

		private readonly IJob _job = null;

		private readonly ReportType _report = ReportType.Default;

		public ViewHistoryCheckReportControl(TabStrip container, DLKitDataSource dataSource, IJob job, ReportType reportType)
			: base(container, dataSource)
		{
			// Must run first, because it creates rvHistory, which the rest of the constructor
			// fills.
			InitializeComponent();

			this.Dock = DockStyle.Fill;

			Translator.Run(ControlLabelPrefix, this, true);

			_job = job;
			_report = reportType;

			// Sorting before filtering keeps the kept sets, and the checks gathered from them, in
			// sorted order.
			JobQualityHistoryCheckSetDataSourceCollection setCollection = new JobQualityHistoryCheckSetDataSourceCollection(_job.GetQualitySetHistory());
			setCollection.Sort();

			// The job report keeps the sets checked on the job, the item report those checked on
			// one of its items; the checks follow their sets.
			List<JobQualityHistoryCheckSetDataSource> sets = setCollection.FindAll(set =>
				_report == ReportType.Default || (_report == ReportType.JobItem) == set.IsJobItemInfoValid);
			JobQualityHistoryCheckDataSourceCollection checks = new JobQualityHistoryCheckDataSourceCollection();
			foreach (JobQualityHistoryCheckSetDataSource set in sets)
				checks.AddRange(set.Checks);

			// The definition is read from a Reports folder beside the executable.
			rvHistory.LocalReport.ReportPath = Path.Combine(Application.StartupPath, Path.Combine("Reports", "HistoryCheckReport.rdlc"));
			// These parameter names, and the data source names "Sets" and "Checks" below, have to
			// match those declared in the report definition.
			rvHistory.LocalReport.SetParameters(new[] {
				new ReportParameter("Title", Translator.Run(ControlLabelPrefix + "REPORTTITLE" + ReportSuffix)),
				new ReportParameter("Header", Translator.Run(ControlLabelPrefix + "REPORTHEADER", new Translator.Argument("JOB", _job.Name))),
				new ReportParameter("JobNameLabel", Translator.Run(ControlLabelPrefix + "REPORTJOBNAME")),
				new ReportParameter("JobName", _job.Name),
				new ReportParameter("JobCustomerLabel", Translator.Run(ControlLabelPrefix + "REPORTJOBCUSTOMERNAME")),
				new ReportParameter("JobCustomerName", _job.Customer)
			});
			rvHistory.LocalReport.DataSources.Add(new ReportDataSource("Sets", sets));
			rvHistory.LocalReport.DataSources.Add(new ReportDataSource("Checks", checks));

			// Renders only after the path, parameters and data are all set.
			rvHistory.RefreshReport();
		}

		/// <summary>
		/// Key suffix of the report kind: none, "JOB" or "JOBITEM".
		/// </summary>
		private string ReportSuffix
		{
			// For example, JobItem gives the caption key TSIVIEWHISTORYCHECKREPORT_CAPTIONJOBITEM,
			// while Default uses TSIVIEWHISTORYCHECKREPORT_CAPTION.
			get { return _report == ReportType.Default ? string.Empty : _report.ToString().ToUpperInvariant(); }
		}

		public string Caption
		{
			get { return Translator.Run(ControlLabelPrefix + "CAPTION" + ReportSuffix, new Translator.Argument("JOB", _job.Name)); }
		}

		public IJob Job
		{
			get { return _job; }
		}

		public ReportType Report
		{
			get { return _report; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Hides the viewer's prompt, find and navigation extras and zooms to page width.
		/// </summary>
		private void InitializeComponent()
		{
			this.rvHistory = new Microsoft.Reporting.WinForms.ReportViewer();
			this.SuspendLayout();

			// rvHistory
			this.rvHistory.Dock = DockStyle.Fill;
			this.rvHistory.LocalReport.ReportPath = "";
			this.rvHistory.Location = new System.Drawing.Point(0, 0);
			this.rvHistory.Name = "rvHistory";
			this.rvHistory.ShowBackButton = false;
			this.rvHistory.ShowCredentialPrompts = false;
			this.rvHistory.ShowDocumentMapButton = false;
			this.rvHistory.ShowFindControls = false;
			this.rvHistory.ShowParameterPrompts = false;
			this.rvHistory.ShowPromptAreaButton = false;
			this.rvHistory.Size = new System.Drawing.Size(558, 384);
			this.rvHistory.TabIndex = 0;
			this.rvHistory.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;

			// ViewHistoryCheckReportControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.rvHistory);
			this.Name = "ViewHistoryCheckReportControl";
			this.Size = new System.Drawing.Size(558, 384);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
