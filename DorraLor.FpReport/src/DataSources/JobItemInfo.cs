using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Utilities;
using System.IO;


namespace DorraLor.FpReport.DataSources
{
    /// <summary>
    /// Collects per-item series, treatments, fittings, panels, glasses and variables as
    /// deduplicated lists and turns them into report strings; it also loads item pictures and
    /// drawings from the current job folders.
    /// </summary>
    public class JobItemInfo : JobItemData
    {
        /// <summary>
        /// Weight of the item's fittings; the design program's item data gives none, so it counts
        /// 0 in the item's total weight unless set.
        /// </summary>
        public double fitWeight;

        public JobItemInfo()
            : base()
        {
            //Sono nel costruttore di default
        }


        /// <summary>
        /// Copies every field of the source, list fields included, from jobItData; the collected
        /// series and treatment lists start empty.
        /// </summary>
        public JobItemInfo(JobItemData jobItData)
        {
            //Copio i dati di jobItData
            jobName = jobItData.jobName;            //nome del file .FPPRO del Job
            jobDescription = jobItData.jobDescription;    //descrizione Job
            item = jobItData.item;                    //n. Item
            label = jobItData.label;                  //label
            quantity = jobItData.quantity;            //n. pezzi dell'item
            length = jobItData.length;                //larghezza Item
            height = jobItData.height;                //altezza Item
            description = jobItData.description;      //Stringa formata colonna per colonna seprate dalla stringa $# - extractDescription(18) 
            internalTreatment = jobItData.internalTreatment;    //treatment interno
            externalTreatment = jobItData.externalTreatment;    //treatment esterno
            fitTreatment = jobItData.fitTreatment;        //treatment Fitting - es.Black
            panelTreatment = jobItData.panelTreatment;      //treatment Panel - in testata viene fatta una stringa di tutti i treatment separata da spazio
            glassTreatment = jobItData.glassTreatment;      //treatment Glass - in testata viene fatta una stringa di tutti i treatment separata da spazio
            cuttingTime = jobItData.cuttingTime;        //tempo taglio - Il tempo di Taglio, in Min/100 
            machiningTime = jobItData.machiningTime;      //tempo di lavorazione - Tempo di lavorazione profilo, in Min/100 
            mountingTime = jobItData.mountingTime;        //tempo di montaggio - Tempo di montaggio Item, in Min/100 
            placingTime = jobItData.placingTime;        //tempo di posa - Visualizza il Tempo di Posa del Profilo, in Min/100 
            CompositionTime = jobItData.CompositionTime;   //Tempo di Composizione - Visualizza il Tempo di Composizione dell'Item, in Min/100 
            area = jobItData.area;                    //superficie - Superficie dell'Item, in Mq/1000 con 2 decimali
            note = jobItData.note;                    //NOTE
            NameStr = jobItData.NameStr;              //Descrizione del profilo - Queste Due ci serve capire se la Y è del profilo o del panel/fitting - trovare un modo per differenziarlo Name->estrae solo la numerazione (340) senza 340BASE - con NameStr estrae 340BASE
            Computed = jobItData.Computed;            // E' il Codice solo con numerazione (340)
            DesignTime = jobItData.DesignTime;            //tempo di disegno - Tempo di disegno Item, in Min/100
            Weight = jobItData.Weight;                    //Peso del profilo senza VV - Forse ci conviene fare sommatora nel Footer del Profilo
            Perimeter = jobItData.Perimeter;          //Perimetro del profilo senza Base - Forse ci conviene fare sommatora nel Footer del Profilo
            Barrotillo = jobItData.Barrotillo;        //stringa del barrotillo se non c e voce vuota
            location = jobItData.location;            //Prima lettera stazione di produzione - torna stringa Es. F per FUNP - dipende da "Item Station" della singola option del top /item/option/station_name
            StyleWeightGlass = jobItData.StyleWeightGlass;    //Cerca proprietà glass - 0 = Assente //*1 = Presente  Il Peso butta dei numeri a caso. Associamo i numeri scansionando tutti i singoli parametri nel file FPPRO
            StyleWeightPanel = jobItData.StyleWeightPanel;    //Cerca proprietà panel
            StyleWeightProfile = jobItData.StyleWeightProfile;   //Cerca proprietà Profile
            OPTList = jobItData.OPTList;            //ITEM Options e Panel/glass/Fitting
            OPAList = jobItData.OPAList;           //ITEM OPA Options
            LSTList = jobItData.LSTList;                //Profiles
            LSAList = jobItData.LSAList;                //Profiles Done
            GLSList = jobItData.GLSList;              //Glasses
            PANList = jobItData.PANList;                //Panels
            FITList = jobItData.FITList;                //ITEM Fittings
            MACList = jobItData.MACList;                //ITEM Machinings
            VARList = jobItData.VARList;                //ITEM Variables
            external_view = jobItData.external_view;   //'0 - interna *1-esterna  
            alt_view_present = jobItData.alt_view_present;       //*0-ND 1-esiste
        }

        //Classe per Profili
        private static string classLstProf = string.Empty;

        private static string classLsaProf = string.Empty;

        private static string _fitCategory = string.Empty;

        private string _barCode = "";

        public string BarCode
        {
            get { return _barCode; }
            internal set { _barCode = value; }
        }

        private List<string> _lstProfileSeries = new List<string>();

        private List<string> _lstProfilesTreatments = new List<string>();

        private List<string> _lstFittingsSeries = new List<string>();

        private List<string> _lstFittingsColors = new List<string>();

        private List<string> _lstPanelsSeries = new List<string>();

        private List<string> _lstVars = new List<string>();  

        private List<string> _lstGlassesSeries = new List<string>(); 

        public virtual string FullImage
        {
            get { return string.Empty; }
        }

        public System.Drawing.Image GetImage()
        {
            string path = FullImage;

            if (string.IsNullOrEmpty(path))
                return new System.Drawing.Bitmap(1, 1);

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            {
                return new System.Drawing.Bitmap(image);
            }
        }

        public System.Drawing.Image GetImage(int width, int height)
        {
            string path = FullImage;

            if (string.IsNullOrEmpty(path))
                return new System.Drawing.Bitmap(width, height);

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            {
                return new System.Drawing.Bitmap(image, width, height);
            }
        }

        public byte[] GetImageStream()
        {
            string path = FullImage;

            if (string.IsNullOrEmpty(path))
                return new byte[] { };

            return File.ReadAllBytes(path);
        }

        public byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format)
        {
            System.Drawing.Image image = GetImage();
            // The stream is closed before GetBuffer is read; the buffer stays readable after
            // closing.
            System.IO.MemoryStream imageStream = new System.IO.MemoryStream();

            try
            {
                image.Save(imageStream, format);
            }
            finally
            {
                imageStream.Close();
            }

            return imageStream.GetBuffer();
        }

        public System.Drawing.Image GetBitmap(bool mustUseAltSight = false)
        {
            string path = string.Empty;

            if (!mustUseAltSight)
                path = Path.Combine(CurrentJob.FullTempPathBitmap, string.Format("{0:D8}{1}", item, ".bmp"));
            else
                path = Path.Combine(CurrentJob.FullTempPathBitmap, string.Format("{0:D8}{1}{2}", item, "_alt", ".bmp"));

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            {
                return new System.Drawing.Bitmap(image);
            }
        }

        /// <summary>
        /// True: Il bitmap da visualizzare è quello Alt, false deve visualizzare quello interno o esterno
        /// </summary>
        /// <param name="currentRibBtnSightIntClicked">perchè è esterno FALSE o INTERNO TRUE</param>
        /// <param name="isPossibleSightAlt"></param>
        /// <returns></returns>
        public bool mustUseAltSight(bool currentRibBtnSightIntClicked, bool isPossibleSightAlt)
        {
            bool mustUseAltSight = false;

            if (isPossibleSightAlt)
            {
                // The alternate sight is used when the item's stored view and the clicked button
                // agree as 0/1, so an external item (1) with the internal button clicked (true, 1)
                // switches to the alt bitmap. With isPossibleSightAlt false the answer is always
                // false.
                if (Convert.ToInt16(external_view) == Convert.ToInt16(currentRibBtnSightIntClicked))
                    mustUseAltSight = true;
            }

            return mustUseAltSight;
        }

        public string GetCurrentView(bool mustUseAltSight, string stringaVistaInterna, string stringaVistaEsterna)
        {
            string vistaEffettiva = string.Empty;

            //Profilo esterno
            if (external_view == 1)
            {
                // The alternate sight shows the opposite side of the stored view. An external_view
                // other than 0 or 1 matches neither branch and returns an empty string.
                if (mustUseAltSight)
                    vistaEffettiva = stringaVistaInterna;
                else
                    vistaEffettiva = stringaVistaEsterna;
            }

            //Profilo interno
            if (external_view == 0)
            {
                if (mustUseAltSight)
                    vistaEffettiva = stringaVistaEsterna;
                else
                    vistaEffettiva = stringaVistaInterna;
            }

            return vistaEffettiva;
        }

        public System.Drawing.Image GetDxfSect(string SectionFile)
        {

            string path = Path.Combine(CurrentJob.FullDxfPath, SectionFile);

            FppUtilities.DxfDocument dxf = new FppUtilities.DxfDocument();

            // Section drawings are rendered at a fixed 800x500 size from the file named by the
            // caller in the DXF folder.
            return dxf.CreateImageFromFile(path, new System.Drawing.Size(800, 500), true, false, false, 0.0, null, false);
        }

        public void DrawDxfDirectly(System.Drawing.Graphics graphics, int width, int height, string LayerFilters = null, double altezzaFont = 2.0, int lineWidth = 1, bool sectiontext = false, bool isMultilay=false, bool isInchFract=false, bool mustUseAltSight = false)
        {
            try
            {
                // The drawing file is the item number padded to three digits with a leading
                // underscore, so item 7 reads "_007.prn". The whole path is upper-cased before
                // use.
                string path = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", item, ".prn"));
                path = path.ToUpper();

                FppUtilities.DxfDocument dxf = new FppUtilities.DxfDocument();
                dxf.DrawDXFProfileDirectly(graphics, 0, 0,width , height , path, true, false, false, 0.0, LayerFilters, altezzaFont, false, lineWidth, sectiontext , isMultilay, isInchFract, mustUseAltSight);
            }
            catch(Exception ex)
            {
                // Drawing failures are only logged, so a report page still renders without the
                // drawing.
                LogUtils.WriteLogException("DrawDxfDirectly - " + ex.Message);
            }
        }

        public System.Drawing.Image GetDxf(string LayerFilters=null, bool mustUseAltSight = false)
        {
            // Same "_NNN.prn" naming as DrawDxfDirectly, but the path is not upper-cased here and
            // exceptions are not caught.
            string path = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", item, ".prn"));

            FppUtilities.DxfDocument dxf = new FppUtilities.DxfDocument();

            return dxf.CreateImageFromFile(path, new System.Drawing.Size(1000, 1000), true, false, false, 0.0, LayerFilters, mustUseAltSight);

        }
        public void GetDxfDirectly(string LayerFilters = null)
        {
            string path = Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", item, ".prn"));

            FppUtilities.DxfDocument dxf = new FppUtilities.DxfDocument();

            // The produced image is discarded; only the side effects of CreateImageFromFile
            // remain.
            dxf.CreateImageFromFile(path, new System.Drawing.Size(1000, 1000), true, false, false, 0.0, LayerFilters, false);

        }
        public byte[] GetImageStream(int width, int height)
        {
            System.Drawing.Image image = GetImage(width, height);
            System.IO.MemoryStream imageStream = new System.IO.MemoryStream();

            try
            {
                // The image is a new in-memory Bitmap made from the file, so it is saved as PNG.
                image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
            }
            finally
            {
                imageStream.Close();
            }

            return imageStream.GetBuffer();
        }

        public byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format, int width, int height)
        {
            System.Drawing.Image image = GetImage(width, height);
            System.IO.MemoryStream imageStream = new System.IO.MemoryStream();

            try
            {
                image.Save(imageStream, format);
            }
            finally 
            {
                imageStream.Close();
            }

            return imageStream.GetBuffer();
        }

        public void AddLst(FPProItemData lstItemData)
        {
            try
            {
                // An empty barcode falls back to the id, and the fallback is written back into the
                // caller's object, so later readers of lstItemData see the id as its barcode.
                if (string.IsNullOrEmpty(lstItemData.barCode))
                    lstItemData.barCode = lstItemData.id;

                if (string.IsNullOrEmpty(_barCode)  &&  !string.IsNullOrEmpty(lstItemData.barCode))
                {
                    // The first barcode seen fixes the item barcode: its first eight characters
                    // plus "0000", so "123456789012" gives "123456780000". A barcode shorter than
                    // eight characters throws here, the catch logs it, and the series and
                    // treatments of that row are not added.
                    _barCode = lstItemData.barCode.Substring(0, 8) + "0000";
                }

                AddProfileSerie(lstItemData.series);

                // External treatment is added before internal, and both only when their trimmed
                // name is not empty and not already listed. A null treatment or name throws and is
                // logged by the catch.
                if (!string.IsNullOrEmpty(lstItemData.externalTreatment.name.Trim()))//se esiste il trattamento esterno
                {
                    if (_lstProfilesTreatments.IndexOf(lstItemData.externalTreatment.name.Trim()) == -1)//se il Trattamento esterno NON è già nella lista
                        _lstProfilesTreatments.Add(lstItemData.externalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti esterni
                }
                //Inserisci internalTreatment oltre externalTreatment
                if (!string.IsNullOrEmpty(lstItemData.internalTreatment.name.Trim()))
                {
                    if (_lstProfilesTreatments.IndexOf(lstItemData.internalTreatment.name.Trim()) == -1)//se il Trattamento interno NON è già nella lista
                        _lstProfilesTreatments.Add(lstItemData.internalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti interni
                }
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddLst - " + ex.Message);
            }
        }

        public void AddOpt(FPProItemData optItemData)
        {
            try
            {
                AddProfileSerie(optItemData.series);

                // Same treatment rules as AddLst, but option rows never touch the barcode.
                if (!string.IsNullOrEmpty(optItemData.externalTreatment.name.Trim()))//se esiste il trattamento esterno
                {
                    if (_lstProfilesTreatments.IndexOf(optItemData.externalTreatment.name.Trim()) == -1)//se il Trattamento esterno NON è già nella lista
                        _lstProfilesTreatments.Add(optItemData.externalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti esterni
                }
                //Inserisci internalTreatment oltre externalTreatment
                if (!string.IsNullOrEmpty(optItemData.internalTreatment.name.Trim()))
                {
                    if (_lstProfilesTreatments.IndexOf(optItemData.internalTreatment.name.Trim()) == -1)//se il Trattamento interno NON è già nella lista
                        _lstProfilesTreatments.Add(optItemData.internalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti profilo
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("AddOpt - " + ex.Message);
            }
        }

        //per il profilo Machining
        public void AddLstMac(FPProItemData lstItemData)
        {
            try
            {
                if (string.IsNullOrEmpty(lstItemData.barCode))
                    lstItemData.barCode = lstItemData.id;

                if (string.IsNullOrEmpty(_barCode))
                {
                    // Unlike AddLst, this runs even when the row's barcode and id are both empty;
                    // a barcode shorter than eight characters throws, is logged, and the rest of
                    // this row is skipped.
                    _barCode = lstItemData.barCode.Substring(0, 8) + "0000";
                }

                AddProfileSerie(lstItemData.series);

                if (!string.IsNullOrEmpty(lstItemData.externalTreatment.name.Trim()))//se esiste il trattamento esterno
                {
                    if (_lstProfilesTreatments.IndexOf(lstItemData.externalTreatment.name.Trim()) == -1)//se il Trattamento esterno NON è già nella lista
                        _lstProfilesTreatments.Add(lstItemData.externalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti esterni
                }
                if (!string.IsNullOrEmpty(lstItemData.internalTreatment.name.Trim()))//Inserisci internalTreatment oltre externalTreatment
                {
                    if (_lstProfilesTreatments.IndexOf(lstItemData.internalTreatment.name.Trim()) == -1)//se il Trattamento interno NON è già nella lista
                        _lstProfilesTreatments.Add(lstItemData.internalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti profilo
                }
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddLstMac - " + ex.Message);
            }
        }

        //per identificare il profilo
        private static bool FindLstClassIndex(FPProItemData lst)
        {
            // The comparison uses the static class filter shared by every instance.
            if (lst.classType == classLstProf)
                return true;
            else
                return false;
        }

        //per identificare il profilo
        private static bool FindOptClassIndex(FPProItemData opt)
        {
            if (opt.classType == classLstProf)
                return true;
            else
                return false;  
        }

        //per identificare il profilo
        private static bool FindLstMacClassIndex(FPProItemData lst)
        {
            if (lst.classe == classLstProf)
                return true;
            else
                return false;
        }

        //per identificare il profilo
        private static bool FindLsaClassIndex(FPProItemData lsa)
        {
            if (lsa.classType == classLsaProf)
                return true;
            else
                return false;
        }

        public void AddLsaItemData(FPProItemData lsaItemData)
        {
            try
            {
                if (string.IsNullOrEmpty(lsaItemData.barCode))
                    lsaItemData.barCode = lsaItemData.id;

                if (string.IsNullOrEmpty(_barCode)  &&  !string.IsNullOrEmpty(lsaItemData.barCode))
                {
                    // Same rule as AddLst: the first eight characters plus "0000", set only while
                    // no barcode is stored yet, so whichever of AddLst, AddLstMac or
                    // AddLsaItemData runs first fixes it.
                    _barCode = lsaItemData.barCode.Substring(0,8) + "0000";
                }

                AddProfileSerie(lsaItemData.series);

                if (!string.IsNullOrEmpty(lsaItemData.externalTreatment.name.Trim()))//se esiste il trattamento esterno
                {
                    if (_lstProfilesTreatments.IndexOf(lsaItemData.externalTreatment.name.Trim()) == -1)//se il Trattamento esterno NON è già nella lista
                        _lstProfilesTreatments.Add(lsaItemData.externalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti esterni
                }
                if (!string.IsNullOrEmpty(lsaItemData.internalTreatment.name.Trim()))
                {
                     //Inserisci internalTreatment oltre externalTreatment
                    if (_lstProfilesTreatments.IndexOf(lsaItemData.internalTreatment.name.Trim()) == -1)//se il Trattamento interno NON è già nella lista
                        _lstProfilesTreatments.Add(lsaItemData.internalTreatment.name.Trim());//l'aggiungo alla lista dei Trattamenti interni
                }
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddLsaItemData - " + ex.Message);
            }
        }

        public void AddProfileSerie(string serie)
        {
            try
            {
                // Series are kept unique by exact, case-sensitive match; an empty or null serie is
                // also stored once.
                if (_lstProfileSeries.IndexOf(serie) == -1)
                    _lstProfileSeries.Add(serie);
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("AddProfileSerie - " + ex.Message);
            }
        }
        
        public void AddPanelsSerie(string serie)
        {
            if (_lstPanelsSeries.IndexOf(serie) == -1)
                _lstPanelsSeries.Add(serie);
        }

        public void AddFittingSerie(string serie)
        {
            if (_lstFittingsSeries.IndexOf(serie) == -1)
                _lstFittingsSeries.Add(serie);
        }

        public void AddFittingColor(string color)
        {
            if (_lstFittingsColors.IndexOf(color) == -1)
                _lstFittingsColors.Add(color);
        }

        public void AddProfileTreatment(string treatment)
        {
            if (_lstProfilesTreatments.IndexOf(treatment) == -1)
                _lstProfilesTreatments.Add(treatment);
        }

        public void AddFitting(FPProItemData fitItemData)
        {
            try
            {
                AddFittingSerie(fitItemData.series);
                // Colors are stored as "color - description - name" and deduplicated on the whole
                // string, so the same color with a different description counts as separate.
                string color = fitItemData.treatment.color + " - " + fitItemData.treatment.description + " - " + fitItemData.treatment.name;
                AddFittingColor(color);
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddFitting - " + ex.Message);
            }
        }

        //per Fitting
        private static bool FindFittCategoryIndex(FPProItemData fit)
        {
            // Compares against the static category shared by every instance.
            if (fit.category == _fitCategory)
                return true;
            else
                return false;
        }

        public void AddPanel(FPProItemData panItemData)
        {
            try 
	        {	        
		        AddPanelsSerie(panItemData.series);
	        }
	        catch (Exception ex)
	        {
                LogUtils.WriteLogException("AddPanel - " + ex.Message);
	        }
        }

        public void AddLstVar(VarItemData varItemData)
        {
            //Var di profilo potrebbero essere aggiunte prima di quelle di item o job
            try
            {
                string varNome = varItemData.varName;
                string strVarNoExt = varNome;
                // Anything from the first "@" on is dropped from the name, so "H@EXT" shows as
                // "H". An "@" in first position is kept, since only indexes above zero cut.
                int indiceExt = varNome.IndexOf("@");
                if (indiceExt > 0)
                {
                    strVarNoExt = varNome.Substring(0, indiceExt);
                }

                // Entries are added without a duplicate check, unlike the series lists, so the
                // same variable added twice appears twice.
                if(string.IsNullOrEmpty(varItemData.varDescription))
                    _lstVars.Add(strVarNoExt + "=" + varItemData.varValue);
                else
                    _lstVars.Add(varItemData.varDescription + ": " + strVarNoExt + "=" + varItemData.varValue);
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddLstVar - " + ex.Message);
            }
        }

        public void AddGlass(FPProItemData GlsItemData)
        {
            try
            {
                AddGlassSerie(GlsItemData.series);
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("AddGlass - " + ex.Message);
            }
        }

        public void AddGlassSerie(string serie)
        {
            if (_lstGlassesSeries.IndexOf(serie) == -1)
                _lstGlassesSeries.Add(serie);
        }


        /// <summary>
        /// Metodo per restituire la stringa finale formattata delle Series del profilo
        /// </summary>
        /// <param name="sep">Separatore</param>
        /// <returns>Stringa in cui sono state inserite le Series</returns>
        public string GetFilteredProfileSeries(char sep)
        {
            string filteredProfileSeries = string.Empty;

            if (_lstProfileSeries.Count > 0)
            {
                filteredProfileSeries = _lstProfileSeries[0];
                for (int i = 1; i < _lstProfileSeries.Count; i++)
                {
                    // Series keep their first-seen order and are joined as "A / B / C"; an empty
                    // list gives an empty string.
                    filteredProfileSeries = string.Format("{0} {1} {2}", filteredProfileSeries, sep, _lstProfileSeries[i]);
                }
            }
            return filteredProfileSeries;
        }

        public string GetFilteredProfileSeries()
        {
            return GetFilteredProfileSeries('/');
        }

        /// <summary>
        /// Metodo per restituire la stringa finale formattata dei trattamenti del profilo
        /// </summary>
        /// <param name="sep">Separatore</param>
        /// <returns>Stringa in cui sono stati inseriti i treatment</returns>
        public string GetFilteredProfileTreatements(char sep)
        {
            string filteredProfileTreatments = string.Empty;

            try
            {
                if (_lstProfilesTreatments.Count > 0)
                {
                    filteredProfileTreatments = _lstProfilesTreatments[0];
                    for (int i = 1; i < _lstProfilesTreatments.Count; i++)
                    {
                        // Treatments keep insertion order, so external ones from the first row
                        // come before its internal one.
                        filteredProfileTreatments = string.Format("{0} {1} {2}", filteredProfileTreatments, sep, _lstProfilesTreatments[i]);
                    }
                }
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("GetFilteredProfileTreatements - " + ex.Message);
            }

            return filteredProfileTreatments;
        }

        public string GetFilteredProfileTreatements()
        {
            return GetFilteredProfileTreatements('/');
        }

        /// <summary>
        /// Metodo per restituire la stringa finale formattata delle Series dei fittings
        /// </summary>
        /// <param name="sep">Separatore</param>
        /// <returns>Stringa in cui sono state inserite le serie dei fittings</returns>
        public string GetFilteredFittingsSeries(char sep)
        {
            string filteredFittingsSeries = string.Empty;

            try
            {
                if (_lstFittingsSeries.Count > 0)
                {
                    filteredFittingsSeries = _lstFittingsSeries[0];
                    for (int i = 1; i < _lstFittingsSeries.Count; i++)
                    {
                        filteredFittingsSeries = string.Format("{0} {1} {2}", filteredFittingsSeries, sep, _lstFittingsSeries[i]);
                    }
                }
            }
            catch(Exception ex)
            {
                LogUtils.WriteLogException("GetFilteredFittingsSeries - " + ex.Message);
            }

            return filteredFittingsSeries;
        }

        public string GetFilteredFittingsSeries()
        {
            return GetFilteredFittingsSeries('/');
        }

        public string GetFilteredFittingsColors(char sep)
        {
            string filteredFittingsColors = string.Empty;

            try
            {
                if (_lstFittingsColors.Count > 0)
                {
                    filteredFittingsColors = _lstFittingsColors[0];
                    for (int i = 1; i < _lstFittingsColors.Count; i++)
                    {
                        // Each entry is already "color - description - name", so the separator
                        // should stand out from " - " inside entries.
                        filteredFittingsColors = string.Format("{0} {1} {2}", filteredFittingsColors, sep, _lstFittingsColors[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("GetFilteredFittingsColors - " + ex.Message);
            }

            return filteredFittingsColors;
        }

        public string GetFilteredFittingsColors()
        {
            return GetFilteredFittingsColors('/');
        }  

        /// <summary>
        /// Metodo per restituire la stringa finale formattata delle Series dei panels
        /// </summary>
        /// <param name="sep">Separatore</param>
        /// <returns>Stringa in cui sono stati inseriti le serie dei panels</returns>
        public string GetFilteredPanelsSeries(char sep)
        {
            string filteredPanelsSeries = string.Empty;

            try
            {
                if (_lstPanelsSeries.Count > 0)
                {
                    filteredPanelsSeries = _lstPanelsSeries[0];
                    for (int i = 1; i < _lstPanelsSeries.Count; i++)
                    {
                        filteredPanelsSeries = string.Format("{0} {1} {2}", filteredPanelsSeries, sep, _lstPanelsSeries[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("GetFilteredPanelsSeries - " + ex.Message);
            }

            return filteredPanelsSeries;
        }

        public string GetFilteredPanelsSeries()
        {
            return GetFilteredPanelsSeries('/');
        }

        public string GetFilteredVar(char sep)
        {
            string filteredVars = string.Empty;
            var dizVar = new Dictionary<string, string>();

            // With no variables in the job the result is empty even if this item collected some.
            if (CurrentJob.VARItems.Count > 0)
            {
                if (_lstVars.Count > 0)
                {
                    filteredVars = string.Empty;

                    for (int i = 0; i < _lstVars.Count; i++)
                    {
                        // Entries containing "$$EXT$$" are left out of the text; the separator
                        // goes only between kept entries, so skipped ones leave no doubled
                        // separator.
                        if (!_lstVars[i].Contains("$$EXT$$"))
                        {
                            if (string.IsNullOrEmpty(filteredVars))
                                filteredVars = _lstVars[i];
                            else
                                filteredVars = string.Format("{0} {1} {2}", filteredVars, sep, _lstVars[i]);
                        }
                    }
                }
            }
            return filteredVars;
        }

        public string GetFilteredVars()
        {
            // Variables are joined with a single space as the separator, giving "A=1   B=2" with
            // the spaces that surround it.
            return GetFilteredVar(' ');
        }

        /// <summary>
        /// Metodo per restituire la stringa finale formattata delle Series dei glasses
        /// </summary>
        /// <param name="sep">Separatore</param>
        /// <returns>Stringa in cui sono stati inseriti le serie dei glasses</returns>
        public string GetFilteredGlassesSeries(char sep)
        {
            string filteredGlassesSeries = string.Empty;

            if (_lstGlassesSeries.Count > 0)
            {
                filteredGlassesSeries = _lstGlassesSeries[0];
                for (int i = 1; i < _lstGlassesSeries.Count; i++)
                {
                    filteredGlassesSeries = string.Format("{0} {1} {2}", filteredGlassesSeries, sep, _lstGlassesSeries[i]);
                }
            }

            return filteredGlassesSeries;
        }

        /// <summary>
        /// Metodo Creato per restituire tutti i Code Glass da GLSItems in base all'Item corrente escludendo i duplicati e i doppioni
        /// </summary>
        /// <returns></returns>
        public string GetFilteredGlassesCode()
        {
            string filteredGlassesCode = "";
            var dizGlass = new Dictionary<string, string>();

            // Only glass rows of this item are listed. The key is code plus treatment, so a
            // repeated pair makes Add throw before the text is appended, which is how duplicates
            // are skipped.
            for (int i = 0; i < CurrentJob.GLSItems.Count; i++)
            {
                try
                {
                    if (CurrentJob.GLSItems.ElementAt(i).item == item)
                    {
                        // A treatment description wins over its name; with neither, the bare code
                        // is listed, e.g. "G4(Low-E) G6 ". Every entry ends with a space.
                        if (CurrentJob.GLSItems.ElementAt(i).treatment.description != "")
                        {
                            dizGlass.Add(CurrentJob.GLSItems.ElementAt(i).code + CurrentJob.GLSItems.ElementAt(i).treatment.description.ToString(), CurrentJob.GLSItems.ElementAt(i).code + "(" + CurrentJob.GLSItems.ElementAt(i).treatment.description.ToString() + ") ");
                            filteredGlassesCode = filteredGlassesCode + CurrentJob.GLSItems.ElementAt(i).code + "(" + CurrentJob.GLSItems.ElementAt(i).treatment.description.ToString() + ") ";
                        }
                        else if (CurrentJob.GLSItems.ElementAt(i).treatment.name != "")
                        {
                            dizGlass.Add(CurrentJob.GLSItems.ElementAt(i).code + CurrentJob.GLSItems.ElementAt(i).treatment.name.ToString(), CurrentJob.GLSItems.ElementAt(i).code + "(" + CurrentJob.GLSItems.ElementAt(i).treatment.name.ToString() + ") ");
                            filteredGlassesCode = filteredGlassesCode + CurrentJob.GLSItems.ElementAt(i).code + "(" + CurrentJob.GLSItems.ElementAt(i).treatment.name.ToString() + ") ";
                        }
                        else
                        {
                            dizGlass.Add(CurrentJob.GLSItems.ElementAt(i).code, CurrentJob.GLSItems.ElementAt(i).code);
                            filteredGlassesCode = filteredGlassesCode + CurrentJob.GLSItems.ElementAt(i).code + " ";
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    // Duplicate keys land here and are skipped; the message text does not name the
                    // real key.
                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                }
            }
            return filteredGlassesCode;
        }

        /// <summary>
        /// Metodo Creato per restituire tutti i Code Panel da PANItems in base all'Item corrente escludendo i duplicati e i doppioni
        /// </summary>
        /// <returns></returns>
        public string GetFilteredPanelsCode()
        {
            string filteredPanelsCode = "";
            var dizPanel = new Dictionary<string, string>();

            // Same rules as GetFilteredGlassesCode: this item's panel rows only, description
            // before name, and a repeated code and treatment pair dropped through the throw on
            // Add.
            for (int i = 0; i < CurrentJob.PANItems.Count; i++)
            {
                try
                {
                    if (CurrentJob.PANItems.ElementAt(i).item == item)
                    {
                        if (CurrentJob.PANItems.ElementAt(i).treatment.description != "")
                        {
                            dizPanel.Add(CurrentJob.PANItems.ElementAt(i).code + CurrentJob.PANItems.ElementAt(i).treatment.description.ToString(), CurrentJob.PANItems.ElementAt(i).code + "(" + CurrentJob.PANItems.ElementAt(i).treatment.description.ToString() + ") ");
                            filteredPanelsCode = filteredPanelsCode + CurrentJob.PANItems.ElementAt(i).code + "(" + CurrentJob.PANItems.ElementAt(i).treatment.description.ToString() + ") ";
                        }
                        else if (CurrentJob.PANItems.ElementAt(i).treatment.name != "")
                        {
                            dizPanel.Add(CurrentJob.PANItems.ElementAt(i).code + CurrentJob.PANItems.ElementAt(i).treatment.name.ToString(), CurrentJob.PANItems.ElementAt(i).code + "(" + CurrentJob.PANItems.ElementAt(i).treatment.name.ToString() + ") ");
                            filteredPanelsCode = filteredPanelsCode + CurrentJob.PANItems.ElementAt(i).code + "(" + CurrentJob.PANItems.ElementAt(i).treatment.name.ToString() + ") ";
                        }
                        else
                        {
                            dizPanel.Add(CurrentJob.PANItems.ElementAt(i).code, CurrentJob.PANItems.ElementAt(i).code);
                            filteredPanelsCode = filteredPanelsCode + CurrentJob.PANItems.ElementAt(i).code + " ";
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    Console.WriteLine("An element with Key = \"txt\" already exists.");
                }
            }
            return filteredPanelsCode;
        }

        public string GetFilteredGlassesSeries()
        {
            return GetFilteredGlassesSeries('/');
        }
        
       

        public string GetFilteredGlassesCodeTreat()
        {
            return GetFilteredGlassesCode();
        }

        public string GetFilteredPanelsCodeTreat()
        {
            return GetFilteredPanelsCode();
        }
    }
}
