using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.DataSources;
using Microsoft.Reporting.WinForms;

namespace DorraLor.FPQuality.Controls.Check {
	/// <summary>
	/// Summary description for ViewCheckPlanReportControl.
	/// </summary>
	public class ViewCheckPlanReportControl : TabStripControl {
		/// <summary>
		/// Prefisso per le chiavi di internazionalizzazione
		/// </summary>
		private const string ControlLabelPrefix = "TSIVIEWCHECKPLAN_";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Controls

		private ReportViewer rvJobPlan;

		#endregion Controls

		#region Fields

		/// <summary>
		/// Commessa di cui stiamo stampando il piano di controllo
		/// </summary>
		private IJob _job = null;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Costruttore di default
		/// </summary>
		/// <param name="container">TabStrip che contiene il controllo</param>
		/// <param name="dataSource">DataSource per la connessione a'dati</param>
		/// <param name="job">Commessa di cui stampare il piano di controllo</param>
		public ViewCheckPlanReportControl(
			TabStrip container,
			DLKitDataSource dataSource,
			IJob job
		) : base(container, dataSource) {
			InitializeComponent();

			// Impostiamo il controllo in modo che riempia il TabPage
			this.Dock = DockStyle.Fill;

			// Parametro per la visualizzazione dell'etichetta "STATO"
			ReportParameter rpShowLabelJobFinalStatusAtEndPhaseItem = null;
			// This holds one space plus 14 more, 15 in total, and is added after each outcome
			// label (positive, negative, solved, none).
			StringBuilder spaceFiller = new StringBuilder(" ");
			spaceFiller.Append(' ', 14);

			// Reimpostiamo le didascalie del form
			Translator.Run(ControlLabelPrefix, this, true);

			// Salviamo la commessa di cui stiamo stampando il piano di controllo
			_job = job;

			// Otteniamo l'elenco dei check mappati per la commessa
			JobQualityProductionCheckMappedDataSourceCollection cols = new JobQualityProductionCheckMappedDataSourceCollection(_job.GetQualityCheckMapped());

			#region Impostazione del parametro per la visualizzazione dell'etichetta "STATO"
			// If any mapped check belongs to a job item phase, the report hides the status label
			// at the end phase item. It shows the label only when no such check exists.
			bool atLeastOneFoundEndPhaseMappedChecks = false;

			foreach (JobQualityProductionCheckMappedDataSource jqpcmds in cols) {
				if (jqpcmds.IsJobItemPhase) {
					atLeastOneFoundEndPhaseMappedChecks = true;
					break;
				}
			}

			// ReportViewer parameters are strings, so the flag is passed as "True" or "False" and
			// the report must compare against that text.
			if (atLeastOneFoundEndPhaseMappedChecks)
				rpShowLabelJobFinalStatusAtEndPhaseItem = new ReportParameter("ShowLabelJobFinalStatusAtEndPhaseItem", false.ToString());
			else
				rpShowLabelJobFinalStatusAtEndPhaseItem = new ReportParameter("ShowLabelJobFinalStatusAtEndPhaseItem", true.ToString());
			#endregion Impostazione del parametro per la visualizzazione dell'etichetta "STATO"

			#region Impostazione dell'ordinamento dell'elenco dei controlli da stampare
			// The sort runs after the scan and before binding, so the report receives the checks
			// already ordered.
			cols.Sort();
			#endregion Impostazione dell'ordinamento dell'elenco dei controlli da stampare

			// Assegniamo i dati del definition nel file rdlc
			rvJobPlan.LocalReport.ReportPath = Path.Combine(Application.StartupPath, Path.Combine("Reports", "JobPlanReport.rdlc"));
			// Every name here must match a parameter declared in the report definition.
			// SetParameters throws for a name the report does not declare.
			rvJobPlan.LocalReport.SetParameters(new[] {
				new ReportParameter(
					"Title",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTTITLE")
				),
				new ReportParameter(
					"Header",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTHEADER", new Translator.Argument("JOB", _job.Name))
				),
				new ReportParameter(
					"JobNameLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTJOBNAME")
				),
				new ReportParameter(
					"JobDescriptionLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTJOBDESCRIPTION")
				),
				new ReportParameter(
					"JobName",
					_job.Name
				),
				new ReportParameter(
					"JobCustomerName",
					_job.Customer
				),
				new ReportParameter(
					"JobDescription",
					_job.Description
				),
				new ReportParameter(
					"SamplingLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTSAMPLINGLABEL")
				),
				new ReportParameter(
					"DateLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTDATELABEL")
				),
				new ReportParameter(
					"UserLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTUSERLABEL")
				),
				new ReportParameter(
					"PositiveLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTPOSITIVELABEL") + spaceFiller.ToString()
				),
				new ReportParameter(
					"NegativeLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTNEGATIVELABEL") + spaceFiller.ToString()
				),
				new ReportParameter(
					"SolvedLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTSOLVEDLABEL") + spaceFiller.ToString()
				),
				new ReportParameter(
					"NoneLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTNONELABEL") + spaceFiller.ToString()
				),
				new ReportParameter(
					"NonconformityLabel",
					Translator.Run("TSIVIEWCHECKPLAN_NONCONFORMITYLABEL")
				),
				new ReportParameter(
					"NonconformitySolutionLabel",
					Translator.Run("TSIVIEWCHECKPLAN_NONCONFORMITYSOLUTIONLABEL")
				),
				new ReportParameter(
					"JobCustomerLabel",
					Translator.Run("TSIVIEWCHECKPLAN_REPORTJOBCUSTOMERNAME")
				),
				new ReportParameter(
					"ExecutedByLabel",
					Translator.Run("TSIVIEWCHECKPLAN_CHECKEXECUTEDBYLABEL")
				),
				new ReportParameter(
					"SignatureLabel",
					Translator.Run("TSIVIEWCHECKPLAN_SIGNATURElABEL")
				),
				new ReportParameter(
					"JobFinalStatusLabel",
					Translator.Run("TSIVIEWCHECKPLAN_JOBFINALSTATUSLABEL")
				),
				rpShowLabelJobFinalStatusAtEndPhaseItem
			});
			
			// Assegniamo la sorgente dei dati per il corpo del report
			rvJobPlan.LocalReport.DataSources.Add(new ReportDataSource("Checks", cols));
			
			// Aggiorniamo il report
			rvJobPlan.RefreshReport();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Restituisce la didascalia del controllo
		/// </summary>
		/// <remarks>
		/// Nelle sottoclassi ridefinire per restituire la didascalia corretta
		/// </remarks>
		public string Caption {
			// This reads _job, which the constructor assigns, so the caption includes the job
			// name.
			get { return Translator.Run("TSIVIEWCHECKPLAN_CAPTION", new Translator.Argument("JOB", _job.Name)); }
		}

		/// <summary>
		/// Restituisce la commessa di cui stiamo stampando il piano di controllo
		/// </summary>
		public DorraLor.DLKData.IJob Job {
			get { return _job; }
		}

		#endregion Properties

		#region Methods

		#region BaseClass

		/// <summary>
		/// Rilascia le risorse impiegate
		/// </summary>
		/// <param name="disposing">true se si stanno rilasciando risorse gestite altrimenti false</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion BaseClass

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.rvJobPlan = new Microsoft.Reporting.WinForms.ReportViewer();
			this.SuspendLayout();

			// rvJobPlan
			this.rvJobPlan.Dock = DockStyle.Fill;
			this.rvJobPlan.LocalReport.ReportPath = "";
			this.rvJobPlan.Location = new System.Drawing.Point(0, 0);
			this.rvJobPlan.Name = "rvJobPlan";
			this.rvJobPlan.ShowBackButton = false;
			this.rvJobPlan.ShowCredentialPrompts = false;
			this.rvJobPlan.ShowDocumentMapButton = false;
			this.rvJobPlan.ShowFindControls = false;
			this.rvJobPlan.ShowParameterPrompts = false;
			this.rvJobPlan.ShowPromptAreaButton = false;
			this.rvJobPlan.Size = new System.Drawing.Size(558, 384);
			this.rvJobPlan.TabIndex = 0;
			this.rvJobPlan.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;

			// PrintJobPlanControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.rvJobPlan);
			this.Name = "PrintJobPlanControl";
			this.Size = new System.Drawing.Size(558, 384);
			this.ResumeLayout(false);
		}

		#endregion Designer generated code

		#endregion Methods
	}
}
