/*
 * Shows the quality checks of a single production phase in a tab. It hands the phase's checks to
 * the base view, accepts only checks linked to that phase, and gives new checks that phase. On
 * construction it subscribes to the shared event manager for phase accepted and deleted events,
 * and it unsubscribes on dispose. A matching accepted phase replaces the stored one and refreshes
 * the tab title. A matching deleted phase closes the tab.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorraLor.FPQuality.Components;

namespace DorraLor.FPQuality.Controls.Check
{
	public class ViewCheckByPhaseControl : ViewCheckControl
	{
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The shared manager holds delegates to this control, so they must be removed here.
			// Otherwise a disposed control would still receive phase events and stay reachable.
			if( disposing )
			{
				DorraLor.FPQuality.Events.EventsProxy proxy =
					DorraLor.FPQuality.Events.EventsProxy.Manager;
				proxy.PhaseAccepted -= new DorraLor.FPQuality.Events.JobQualityPhaseEventHandler(OnPhaseAccepted);
				proxy.PhaseDeleted -= new DorraLor.FPQuality.Events.JobQualityPhaseEventHandler(OnPhaseDeleted);
			}
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		private IContainer components = null;
		private DorraLor.DLKData.IJobQualityProductionPhase _phase = null;

		public DorraLor.DLKData.IJobQualityProductionPhase Phase
		{
			get
			{
				return _phase;
			}
		}

		/// <summary>
		/// phase must not be null, because phase.Checks is read before the constructor body runs.
		/// </summary>
		public ViewCheckByPhaseControl(TabStrip container, DorraLor.DLKData.DLKitDataSource dataSource, DorraLor.DLKData.IJobQualityProductionPhase phase)
			: base(container, dataSource, phase.Checks)
		{
			_phase = phase;

			DorraLor.FPQuality.Events.EventsProxy proxy =
				DorraLor.FPQuality.Events.EventsProxy.Manager;
			proxy.PhaseAccepted += new DorraLor.FPQuality.Events.JobQualityPhaseEventHandler(OnPhaseAccepted);
			proxy.PhaseDeleted += new DorraLor.FPQuality.Events.JobQualityPhaseEventHandler(OnPhaseDeleted);
		}
		void OnPhaseAccepted(object sender, DorraLor.FPQuality.Events.JobQualityPhaseEventArgs e)
		{
			// The event's instance replaces the stored one, so the caption is rebuilt from the
			// accepted phase's current name.
			if (e.Phase.Equals(_phase))
			{
				_phase = e.Phase;

				TabStripItem.Title = Caption;
			}
		}
		void OnPhaseDeleted(object sender, DorraLor.FPQuality.Events.JobQualityPhaseEventArgs e)
		{
			if (e.Phase.Equals(_phase))
				TabStrip.CloseTab(this);
		}

		public override string Caption
		{
			get
			{
                // If translation fails for any reason, the base caption is used instead.
                try
                {
                    return Translator.Run("TSIVIEWCHECK_PHASECAPTION", new Translator.Argument("PHASE", _phase.Name));
                }
                catch
                {
                }

                return base.Caption;
			}
		}

		protected override bool CheckToAccept(DorraLor.DLKData.IJobQualityProductionCheck check)
		{
			// Checks not linked to this control's phase are rejected.
			return check.HasPhase(_phase);
		}

		protected override DorraLor.DLKData.IJobQualityProductionCheck CreateNew()
		{
			DorraLor.DLKData.IJobQualityProductionCheck check =
				DataSource.CreateJobQualityCheck();
			// New checks are tied to this phase, so they pass CheckToAccept.
			check.Phase = _phase;
			return check;
		}
	}
}
