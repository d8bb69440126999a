/*
 * Builds the data for a customer offer of one job version. The base class is constructed first.
 * The constructor then loads from QueryHandler the job-wide summary, the item list in the
 * configured print order, the split-out accessories, panels and glass, the expenses and the
 * free-form typology prices. It writes bitmaps for each item from job-record XML files found in
 * the job folder. Last, it attaches the expense lists to each item and to the summary and computes
 * per-item and job-wide labor totals, which read the lists loaded before them.
 */
using System;
using System.Linq;
using DorraLor.FpPro.Dal_m.DataBaseModel;
using DorraLor.Core.FPPro;
using FppUtilities;
using System.IO;

namespace DorraLor.FpPro.Dal_m
{
	#region Classi 2.1
	public class DBOffertaCliente : DBCommessa
	{
		#region Costruttore
		/// <summary>
		/// Every query below takes the same job name and version id, so all loaded lists describe
		/// the same version.
		/// </summary>
		public DBOffertaCliente(string gCommessa, int gIdVersioneCommessa)
			: base(gCommessa, gIdVersioneCommessa)
		{
			//Gestione tabella "riepilogo_voce_commessa"
			#region Riepilogo
			RiepilogoVociCommessa = QueryHandler.getInfoVociCommessaRiepilogoVoce0(gCommessa, gIdVersioneCommessa);
			#endregion Riepilogo

			#region Gestione Immagine

			FullTempPathBitmap = GetFullTempPathBitmap();

			#endregion Gestione Immagine

			EuroTot = FPDbIni.Estimate.EuroTot;

			#region PrintOrder
			PrintOrder = DataBaseEnum.PrintOrder.OrderByVoce;
            try
            {
                // The stored setting is converted to an int and cast to the enum. If the
                // conversion throws, the catch below rethrows it, so the exception leaves the
                // constructor and no object is built.
                PrintOrder = (DataBaseEnum.PrintOrder)System.Convert.ToInt32(FPDbIni.Estimate.PrintOrder);
			}
			catch (Exception)
            {
                PrintOrder = DataBaseEnum.PrintOrder.OrderByVoce;
                throw;
            }

			// Only the two listed orders fill InfoVociCommessa; any other enum value leaves it as
			// it was before this point.
			switch (PrintOrder)
			{
				case DataBaseEnum.PrintOrder.OrderByVoce:
					InfoVociCommessa = QueryHandler.getInfoVociCommessaOrderedByVoce(gCommessa, gIdVersioneCommessa);
					break;
				case DataBaseEnum.PrintOrder.OrderByLabel:
					InfoVociCommessa = QueryHandler.getInfoVociCommessaOrderedByLabel(gCommessa, gIdVersioneCommessa);
					break;
			}
			#endregion PrintOrder

			#region Tabelle Dipendenti da InfoVociCommessa
			Accessori =
					QueryHandler.getCommesseElementiScorporati(gCommessa, gIdVersioneCommessa, DataBaseEnum.TipoElemento.Accessorio);
            Pannelli =
                    QueryHandler.getCommesseElementiScorporati(gCommessa, gIdVersioneCommessa, DataBaseEnum.TipoElemento.Pannello);
            Vetri =
                    QueryHandler.getCommesseElementiScorporati(gCommessa, gIdVersioneCommessa, DataBaseEnum.TipoElemento.Vetro);

            speseLavorazione = QueryHandler.getSpeseLavorazione(gCommessa, gIdVersioneCommessa);
			speseVarie = QueryHandler.getSpeseVarie(gCommessa, gIdVersioneCommessa);
			preventivoPrezziTipLibera = QueryHandler.getPreventivoPrezziTipologiaLibera(gCommessa, gIdVersioneCommessa);
			// The configuration is read from the first item's idconfigprev; with no items,
			// configPrev is not assigned.
			if(InfoVociCommessa.Count>0)
				configPrev = QueryHandler.getConfigPrevByID(InfoVociCommessa[0].idconfigprev);
			#endregion Tabelle Dipendenti da InfoVociCommessa
			#region Tabelle di XML
			// Runs before the loop below, which writes bitmaps.
			DeleteTempBitmapPath();       
			vociByVersione = QueryHandler.getVociCommessaByVersione(gCommessa, gIdVersioneCommessa);

            jobPath = System.IO.Path.Combine(FPProIni.System.JobPath, gCommessa);
			string jobRecordFileName = "";

			foreach (var voce in vociByVersione)
			{
				// For job C1 and voce 3 the name is C1_jobrecord_03.XML; an item with no such file
				// gets no bitmap written.
				jobRecordFileName = String.Format("{0}_jobrecord_{1}.XML", gCommessa, voce.ToString("00"));
				string fullJobRecordFileName = System.IO.Path.Combine(jobPath, jobRecordFileName);
				if (File.Exists(fullJobRecordFileName))
				{

                    //Scrive la bitmap partendo dal file di testo rintracciato nella cartella del job.
                    WriteBMPFromXML(fullJobRecordFileName,
						voce, "picture", "");

					//Scrive la bitmap partendo dal file di testo rintracciato nella cartella del job
					//Solo se la foto alternativa esiste
					//In caso contrario gestita la stampa convenzionale mediante bitmap 
					//copiata in cartellla temp e l'uso delle api del client xml
					WriteBMPFromXML(fullJobRecordFileName, 
						voce, "picture_alt_sight", "_alt_sight");
                }
			}

			// Entries with voce 0 belong to the whole job rather than to an item, so they go on
			// the summary.
			RiepilogoVociCommessa.SpeseVarieVoce = speseVarie.Where(x => x.voce == 0).ToList();
			RiepilogoVociCommessa.SpeseLavorazioneVoce = speseLavorazione.Where(x => x.voce == 0).ToList();
            
			#endregion Tabelle di XML
                                                                   
			#region Tabelle Calcolate
			// Sum of costonetto over all free-form typology rows of the version; 0 when the list
			// is empty.
			ImponibileTipLibereTotal = preventivoPrezziTipLibera.Sum(x => x.costonetto);

            decimal speseLavorazioneCommessaVociTotal = 0M;
            foreach (var item in InfoVociCommessa)
            {
				//Gestione Spese di lavorazione
				item.SpeseLavorazioneVoce = speseLavorazione.Where(x => x.voce == item.voce).ToList();

				//Gestione Spese
				item.SpeseVarieVoce = speseVarie.Where(x => x.voce == item.voce).ToList();

                //Gestione Dimensioni
                string[] values = item.itemdescription.Split(']');
                // The description is split on ']' and only the text after the last one is kept:
                // "[1000x2000]Finestra" gives "Finestra". With no ']' the split yields one piece
                // and itemDescriptionNoDim is left unchanged.
                if (values.Count() >= 2)
                {
                    item.itemDescriptionNoDim = values[values.Count() - 1];
                }

                // Each item's labor total goes into the running sum; the job-level share is added
                // only after the loop.
                item.SpeseLavorazioneVoceTotal = GetSpeseMO(item);
                speseLavorazioneCommessaVociTotal += item.SpeseLavorazioneVoceTotal;
                
                item.ImponibileSpeseVarieVoce = GetImponibile(item);
                //Per Calcolo Spese varie con nuove Proprietà di calcolo Imponibile
                SetPrezzoSpeseVarie(item);
            }

            //Per Calcolo Spese varie con nuove Proprietà di calcolo Imponibile
            SetPrezzoSpeseVarie(RiepilogoVociCommessa);
            SpeseLavorazioneCommessaOnly = GetSpeseMO(RiepilogoVociCommessa);

            // Grand labor total is items plus job-wide entries: items of 100 and 50 with 20 at job
            // level give 170.
            SpeseLavorazioneCommessaVociTotal = speseLavorazioneCommessaVociTotal + SpeseLavorazioneCommessaOnly;
			#endregion Tabelle Calcolate
		}
        #endregion Costruttore
	}
    #endregion Classi 2.1

}
