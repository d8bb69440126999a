/*
 * Starts the Windows Forms app with the job name and an optional debug flag from the command line,
 * then runs the main form. On exit it saves the settings and resets the job.
 */
#pragma warning disable CS1591

using System.Windows.Forms;
using System;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Forms;

namespace DorraLor.FpReport
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length >= 1)
			{
				CurrentJob.JobName = args[0];
				// Debug is set only with exactly two arguments and a second argument of exactly
				// "debug"; a third argument leaves it off.
				if (args.Length == 2 && args[1] == "debug")
				{
					CurrentJob.debug = true;
				}

			}
			else
			{
				MessageBox.Show("Commessa non trovata");
			}
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			
			//Forzo il richiamo al config per farlo aprire SOLO qui all'avvio
			string startPath = FPProIni.System.StartPath;
			Application.Run(new MainForm());
		}

		private static void Application_ApplicationExit(object sender, EventArgs e)
		{
			ConfigurationSettings.Save();
			CurrentJob.ResetJob();
		}
	}
}
