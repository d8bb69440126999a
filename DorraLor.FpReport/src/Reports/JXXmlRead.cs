/*
 * Reads a job XML file into report objects. readFpHeaderJX takes the attributes of the first
 * FP_HEADER element into an FpHeaderJX and keeps the job name in _JobName. readFpItemJX turns each
 * FP_ITEM into an FPItemJX and uses that job name to find a per-item job record file, whose
 * embedded picture WriteBMPFromXML writes under the folder from GetFullTempPathBitmap.
 * readFpHeaderJX must therefore run on the same instance before readFpItemJX, or the record path
 * is built with an empty job name. valorizzaHeaderStandard then joins an item's name lists into "
 * - " separated strings for a header.
 */
using C1.C1Report;
using DorraLor.Core.FPPro;
using FppLogManager;
using FppTranslator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace DorraLor.FpReport.Reports
{
    public class JXXmlRead
    {
        /// <summary>
        /// Written only by readFpHeaderJX and read by readFpItemJX to build the job record folder
        /// and file name; it stays empty until a header has been read.
        /// </summary>
        protected string _JobName = string.Empty;

        #region Constructor
        public JXXmlRead()
        {

        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Streams the file and stops at the first FP_HEADER element, so any later FP_HEADER is
        /// ignored. If none is found, the header keeps its constructor values except for the title,
        /// and _JobName is set from that unchanged JobName.
        /// </summary>
        public FpHeaderJX readFpHeaderJX(string fileXML)
        {
            XmlTextReader reader = null;
            try
            {
                FpHeaderJX header = new FpHeaderJX();
                reader = new XmlTextReader(fileXML);

                // Skipping whitespace nodes means each Read lands on markup or text, so the
                // element check below only ever sees real elements.
                reader.WhitespaceHandling = WhitespaceHandling.None;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "FP_HEADER")
                        {
                            // ReadFrom loads the whole element with its attributes and moves the
                            // reader past it; the loop is left by the break right after, so that
                            // new position is never used.
                            XElement element = XNode.ReadFrom(reader) as XElement;

                            // Each text attribute is copied as it stands, and a missing attribute
                            // becomes an empty string.
                            header.JobName = element.Attribute("JobName") != null ? element.Attribute("JobName").Value : string.Empty;
                            header.JobDescr = element.Attribute("JobDescr") != null ? element.Attribute("JobDescr").Value : string.Empty;
                            header.JobClientSite = element.Attribute("JobClientSite") != null ? element.Attribute("JobClientSite").Value : string.Empty;
                            header.LogoPers = element.Attribute("LogoPers") != null ? element.Attribute("LogoPers").Value : string.Empty;
                            header.Logo1 = element.Attribute("Logo1") != null ? element.Attribute("Logo1").Value : string.Empty;
                            header.Logo2 = element.Attribute("Logo2") != null ? element.Attribute("Logo2").Value : string.Empty;
                            header.Date = element.Attribute("Date") != null ? element.Attribute("Date").Value : string.Empty;
                            header.Time = element.Attribute("Time") != null ? element.Attribute("Time").Value : string.Empty;
                            // A missing numeric attribute gives 0, but a present non-numeric value
                            // such as "x" makes Convert.ToInt32 throw FormatException, which the
                            // catch below wraps; ItemsNum="3" gives 3.
                            header.ItemsNum = element.Attribute("ItemsNum") != null ? Convert.ToInt32(element.Attribute("ItemsNum").Value) : 0;
                            header.SightInt = element.Attribute("SightInt") != null ? Convert.ToInt32(element.Attribute("SightInt").Value) : 0;
                            header.RagSoc = element.Attribute("RagSoc") != null ? element.Attribute("RagSoc").Value : string.Empty;
                            header.Descr1 = element.Attribute("Descr1") != null ? element.Attribute("Descr1").Value : string.Empty;
                            header.Descr2 = element.Attribute("Descr2") != null ? element.Attribute("Descr2").Value : string.Empty;
                            header.AltreInfo = element.Attribute("AltreInfo") != null ? element.Attribute("AltreInfo").Value : string.Empty;

                            header.MomentoFig1 = element.Attribute("MomentoFig1") != null ? element.Attribute("MomentoFig1").Value : string.Empty;
                            header.MomentoFig2 = element.Attribute("MomentoFig2") != null ? element.Attribute("MomentoFig2").Value : string.Empty;
                            header.MomentoFig3 = element.Attribute("MomentoFig3") != null ? element.Attribute("MomentoFig3").Value : string.Empty;

                            header.DxfJx = element.Attribute("DxfJx") != null ? element.Attribute("DxfJx").Value : string.Empty;

                            header.DxfTrv = element.Attribute("DxfTrv") != null ? element.Attribute("DxfTrv").Value : string.Empty;
                            // The attribute names carry a Trv prefix (and PressioneVento below)
                            // that the header fields drop, so a rename in the XML must be matched
                            // here by hand.
                            header.CaricoVerticaleFig1 = element.Attribute("TrvCaricoVerticaleFig1") != null ? element.Attribute("TrvCaricoVerticaleFig1").Value : string.Empty;
                            header.CaricoVerticaleFig2 = element.Attribute("TrvCaricoVerticaleFig2") != null ? element.Attribute("TrvCaricoVerticaleFig2").Value : string.Empty;
                            header.CaricoVerticaleFig3 = element.Attribute("TrvCaricoVerticaleFig3") != null ? element.Attribute("TrvCaricoVerticaleFig3").Value : string.Empty;
                            header.CaricoVentoFig1 = element.Attribute("TrvCaricoVentoFig1") != null ? element.Attribute("TrvCaricoVentoFig1").Value : string.Empty;
                            header.CaricoVentoFig2 = element.Attribute("TrvCaricoVentoFig2") != null ? element.Attribute("TrvCaricoVentoFig2").Value : string.Empty;
                            header.CaricoVentoFig3 = element.Attribute("TrvCaricoVentoFig3") != null ? element.Attribute("TrvCaricoVentoFig3").Value : string.Empty;

                            header.AssiDXF = element.Attribute("AssiDXF") != null ? element.Attribute("AssiDXF").Value : string.Empty;

                            header.VentoFig1 = element.Attribute("PressioneVentoFig1") != null ? element.Attribute("PressioneVentoFig1").Value : string.Empty;

                            break;
                        }
                    }
                }

                // Picks the title key from the item count: ItemsNum 3 selects the whole-job key,
                // while 0 or 1, including a missing attribute or no FP_HEADER at all, selects the
                // current-structure key.
                if (header.ItemsNum > 1)
                    header.titoloStampa = FppTranslatorMsg.GetValue("STAMPA_INTERA_COMMESSA", string.Empty);
                else
                    header.titoloStampa = FppTranslatorMsg.GetValue("STAMPA_STRUTTURA_CORRENTE", string.Empty);

                // Saved for readFpItemJX, which places each job record in a folder named after the
                // job.
                _JobName = header.JobName;

                return header;

            }
            catch (Exception ex)
            {
                // The failure is logged, then raised again as a plain Exception holding only the
                // prefixed message; the original type and stack trace are not passed on as an
                // inner exception.
                FppLogManager.LogManager.WriteLogException("readFpHeaderJX - " + ex.Message);
                throw new Exception("readFpHeaderJX - " + ex.Message);
            }
            finally
            {
                // The reader stays null if its constructor threw, so the check avoids a second
                // exception inside finally; otherwise the file is closed on return, on break and
                // on error.
                if (reader != null)
                    reader.Close();
            }


        }

        /// <summary>
        /// Returns one FPItemJX per FP_ITEM element in document order, or an empty list when the
        /// file has none, and depends on _JobName set by an earlier readFpHeaderJX call.
        /// </summary>
        public List<FPItemJX> readFpItemJX(string fileXML)
        {
            XmlTextReader reader = null;

            try
            {
                // This first instance is replaced for every item found, so it is never added to
                // the list.
                FPItemJX itemJX = new FPItemJX();
                List<FPItemJX> lFPItemJX = new List<Reports.FPItemJX>();

                reader = new XmlTextReader(fileXML);
                // When ReadFrom leaves the reader on a whitespace or text node rather than an
                // element, the first test fails and Read() advances normally; the loop ends when
                // Read() returns false at the end of the document.
                while ((reader.NodeType == XmlNodeType.Element && reader.Name.Equals("FP_ITEM")) || reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("FP_ITEM"))
                        {
                            // Copies the subtree read by XNode.ReadFrom, which also moves the
                            // reader past the end of FP_ITEM. The loop condition then takes a
                            // following sibling item without another Read(), so nested FP_ITEM elements would not be
                            // visited as separate items.
                            XElement currentItem = new XElement(XNode.ReadFrom(reader) as XElement);

                            itemJX = new FPItemJX();
                            // JobItem is parsed as an integer because it later forms the two-digit
                            // suffix of the job record file name; a missing attribute gives 0.
                            itemJX.JobItem = currentItem.Attribute("JobItem") != null ? Convert.ToInt32(currentItem.Attribute("JobItem").Value) : 0;

                            itemJX.JobLabel = currentItem.Attribute("JobLabel") != null ? currentItem.Attribute("JobLabel").Value : string.Empty;

                            itemJX.Description = currentItem.Attribute("Description") != null ? currentItem.Attribute("Description").Value : string.Empty;
                            itemJX.Multiply = currentItem.Attribute("Multiply") != null ? Convert.ToInt32(currentItem.Attribute("Multiply").Value) : 0;
                            itemJX.Size = currentItem.Attribute("Size") != null ? currentItem.Attribute("Size").Value : string.Empty;
                            itemJX.SizeSingle = currentItem.Attribute("SizeSingle") != null ? currentItem.Attribute("SizeSingle").Value : string.Empty;
                            itemJX.SizeTotal = currentItem.Attribute("SizeTotal") != null ? currentItem.Attribute("SizeTotal").Value : string.Empty;

                            // Descendants walks every element at any depth below the item, so each
                            // list block below also matches its element when it sits deeper than a
                            // direct child. The separate if blocks test each element against every
                            // name, and at most one can match.
                            foreach (var currentChild in currentItem.Descendants())
                            {
                                #region FP_PROFILES
                                if (currentChild.Name.LocalName.Equals("FP_PROFILES"))
                                {
                                    // ItemsNum is taken from the attribute, not counted, so it can
                                    // differ from the number of names added to the list.
                                    itemJX.ProfilesItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_PROFILES_ITEM"))
                                        {
                                            // Each FP_PROFILES_ITEM appends its Name to Profiles,
                                            // with an empty string when Name is missing;
                                            // ProfilesItemName ends up holding only the last name
                                            // read.
                                            itemJX.ProfilesItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.Profiles.Add(itemJX.ProfilesItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_EXTERNAL_COLOR
                                if (currentChild.Name.LocalName.Equals("FP_EXTERNAL_COLOR"))
                                {
                                    // External, internal and fittings colors share the
                                    // FP_COLOR_ITEM child name and are told apart only by their
                                    // parent element. ColorItemName, used by all three blocks,
                                    // keeps whichever color name was read last.
                                    itemJX.ExternalColorItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                        {
                                            itemJX.ColorItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.ExternalColor.Add(itemJX.ColorItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_INTERNAL_COLOR
                                if (currentChild.Name.LocalName.Equals("FP_INTERNAL_COLOR"))
                                {
                                    itemJX.InternalColorItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                        {
                                            itemJX.ColorItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.InternalColor.Add(itemJX.ColorItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_FITTINGS_COLOR
                                if (currentChild.Name.LocalName.Equals("FP_FITTINGS_COLOR"))
                                {
                                    itemJX.FittingsColorItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                        {
                                            itemJX.ColorItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.FittingsColor.Add(itemJX.ColorItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_GLASSES
                                if (currentChild.Name.LocalName.Equals("FP_GLASSES"))
                                {
                                    // Same pattern as the other lists: the count comes from the
                                    // attribute, names are appended in document order, and the
                                    // shared name field keeps the last one.
                                    itemJX.GlassesItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_GLASSES_ITEM"))
                                        {
                                            itemJX.GlassesItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.Glasses.Add(itemJX.GlassesItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_PANELS
                                if (currentChild.Name.LocalName.Equals("FP_PANELS"))
                                {
                                    itemJX.PanelsItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                    foreach (var currentGrandChild in currentChild.Descendants())
                                    {
                                        if (currentGrandChild.Name.LocalName.Equals("FP_PANELS_ITEM"))
                                        {
                                            itemJX.PanelsItemName = currentGrandChild.Attribute("Name") != null ? currentGrandChild.Attribute("Name").Value : string.Empty;
                                            itemJX.Panels.Add(itemJX.PanelsItemName);
                                        }
                                    }
                                }
                                #endregion
                                #region FP_STATICMNT
                                if (currentChild.Name.LocalName.Equals("FP_STATICMNT"))
                                {
                                    // The flag is set whenever the element exists, even with no
                                    // attributes; the values are read only when it has attributes,
                                    // and otherwise they keep their FPItemJX defaults.
                                    itemJX.DoMntStaticCalc = true;
                                    if (currentChild.HasAttributes)
                                    {
                                        itemJX.PanelsItemsNum = currentChild.Attribute("ItemsNum") != null ? Convert.ToInt32(currentChild.Attribute("ItemsNum").Value) : 0;
                                        // Missing Jx, Q, ACoef and Wx become "0" while the other
                                        // missing values become empty, so code that parses these
                                        // four as numbers gets 0 rather than an empty string when
                                        // the attribute is absent.
                                        itemJX.JX_Jx = currentChild.Attribute("Jx") != null ? currentChild.Attribute("Jx").Value : "0";
                                        itemJX.JX_Q = currentChild.Attribute("Q") != null ? currentChild.Attribute("Q").Value : "0";
                                        itemJX.JX_F = currentChild.Attribute("F") != null ? currentChild.Attribute("F").Value : string.Empty;
                                        itemJX.JX_SCoef = currentChild.Attribute("SCoef") != null ? currentChild.Attribute("SCoef").Value : string.Empty;
                                        itemJX.JX_ACoef = currentChild.Attribute("ACoef") != null ? currentChild.Attribute("ACoef").Value : "0";
                                        itemJX.JX_Sigma = currentChild.Attribute("Sigma") != null ? currentChild.Attribute("Sigma").Value : string.Empty;
                                        itemJX.JX_E = currentChild.Attribute("E") != null ? currentChild.Attribute("E").Value : string.Empty;
                                        itemJX.JX_Wx = currentChild.Attribute("Wx") != null ? currentChild.Attribute("Wx").Value : "0";
                                        itemJX.JX_H = currentChild.Attribute("H") != null ? currentChild.Attribute("H").Value : string.Empty;
                                        itemJX.JX_M = currentChild.Attribute("M") != null ? currentChild.Attribute("M").Value : string.Empty;
                                        itemJX.JX_JxValueCalc = currentChild.Attribute("JxValueCalc") != null ? currentChild.Attribute("JxValueCalc").Value : string.Empty;
                                    }
                                }
                                #endregion
                                #region FP_STATICTRV
                                if (currentChild.Name.LocalName.Equals("FP_STATICTRV"))
                                {
                                    // As with FP_STATICMNT, the presence of the element alone
                                    // turns the transverse calculation on.
                                    itemJX.DoTrvStaticCalc = true;
                                    if (currentChild.HasAttributes)
                                    {
                                        itemJX.TRV_Jx = currentChild.Attribute("Jx") != null ? currentChild.Attribute("Jx").Value : string.Empty;
                                        itemJX.TRV_Jy = currentChild.Attribute("Jy") != null ? currentChild.Attribute("Jy").Value : string.Empty;
                                        itemJX.TRV_Q = currentChild.Attribute("Q") != null ? currentChild.Attribute("Q").Value : string.Empty;
                                        itemJX.TRV_FX = currentChild.Attribute("Fx") != null ? currentChild.Attribute("Fx").Value : string.Empty;
                                        itemJX.TRV_FY = currentChild.Attribute("Fy") != null ? currentChild.Attribute("Fy").Value : string.Empty;
                                        itemJX.TRV_SCoef = currentChild.Attribute("SCoef") != null ? currentChild.Attribute("SCoef").Value : string.Empty;
                                        itemJX.TRV_ACoef = currentChild.Attribute("ACoef") != null ? currentChild.Attribute("ACoef").Value : string.Empty;
                                        itemJX.TRV_Sigma = currentChild.Attribute("Sigma") != null ? currentChild.Attribute("Sigma").Value : string.Empty;
                                        itemJX.TRV_E = currentChild.Attribute("E") != null ? currentChild.Attribute("E").Value : string.Empty;
                                        // Among the transverse values only Wx falls back to "0";
                                        // TypeCalcMomTrv is stored under the shorter TRV_TypeCalc
                                        // name.
                                        itemJX.TRV_Wx = currentChild.Attribute("Wx") != null ? currentChild.Attribute("Wx").Value : "0";
                                        itemJX.TRV_Wy = currentChild.Attribute("Wy") != null ? currentChild.Attribute("Wy").Value : string.Empty;
                                        itemJX.TRV_L = currentChild.Attribute("L") != null ? currentChild.Attribute("L").Value : string.Empty;
                                        itemJX.TRV_H = currentChild.Attribute("H") != null ? currentChild.Attribute("H").Value : string.Empty;
                                        itemJX.TRV_LUP = currentChild.Attribute("LUp") != null ? currentChild.Attribute("LUp").Value : string.Empty;
                                        itemJX.TRV_HUP = currentChild.Attribute("HUp") != null ? currentChild.Attribute("HUp").Value : string.Empty;
                                        itemJX.TRV_P = currentChild.Attribute("P") != null ? currentChild.Attribute("P").Value : string.Empty;
                                        itemJX.TRV_A = currentChild.Attribute("A") != null ? currentChild.Attribute("A").Value : string.Empty;
                                        itemJX.TRV_JxValueCalc = currentChild.Attribute("JxValueCalc") != null ? currentChild.Attribute("JxValueCalc").Value : string.Empty;
                                        itemJX.TRV_JyValueCalc = currentChild.Attribute("JyValueCalc") != null ? currentChild.Attribute("JyValueCalc").Value : string.Empty;
                                        itemJX.TRV_TypeCalc = currentChild.Attribute("TypeCalcMomTrv") != null ? currentChild.Attribute("TypeCalcMomTrv").Value : string.Empty;
                                    }
                                }
                                #endregion

                                #region FP_STATICVENTO
                                if (currentChild.Name.LocalName.Equals("FP_STATICVENTO"))
                                {
                                    // The presence of the element alone turns the wind calculation
                                    // on; only AltSLM falls back to "0" when missing, and every
                                    // other wind value falls back to empty.
                                    itemJX.DoVentoStaticCalc = true;
                                    if (currentChild.HasAttributes)
                                    {
                                        itemJX.VENTO_Zona = currentChild.Attribute("Zona") != null ? currentChild.Attribute("Zona").Value : string.Empty;
                                        itemJX.VENTO_BitmapZona = currentChild.Attribute("BitmapZona") != null ? currentChild.Attribute("BitmapZona").Value : string.Empty;
                                        itemJX.VENTO_Rugosita = currentChild.Attribute("Rugosita") != null ? currentChild.Attribute("Rugosita").Value : string.Empty;
                                        itemJX.VENTO_RugositaDescr = currentChild.Attribute("RugositaDescr") != null ? currentChild.Attribute("RugositaDescr").Value : string.Empty;
                                        itemJX.VENTO_CatEsp = currentChild.Attribute("CatEsp") != null ? currentChild.Attribute("CatEsp").Value : string.Empty;
                                        itemJX.VENTO_Provincia = currentChild.Attribute("Provincia") != null ? currentChild.Attribute("Provincia").Value : string.Empty;
                                        itemJX.VENTO_Comune = currentChild.Attribute("Comune") != null ? currentChild.Attribute("Comune").Value : string.Empty;
                                        itemJX.VENTO_Forma = currentChild.Attribute("Forma") != null ? currentChild.Attribute("Forma").Value : string.Empty;
                                        itemJX.VENTO_DistMare = currentChild.Attribute("DistMare") != null ? currentChild.Attribute("DistMare").Value : string.Empty;
                                        itemJX.VENTO_AltSLM = currentChild.Attribute("AltSLM") != null ? currentChild.Attribute("AltSLM").Value : "0";
                                        itemJX.VENTO_CForma = currentChild.Attribute("CForma") != null ? currentChild.Attribute("CForma").Value : string.Empty;
                                        itemJX.VENTO_AltFuoriTerra = currentChild.Attribute("AltFuoriTerra") != null ? currentChild.Attribute("AltFuoriTerra").Value : string.Empty;
                                        itemJX.VENTO_CTopografia = currentChild.Attribute("CTopografia") != null ? currentChild.Attribute("CTopografia").Value : string.Empty;
                                        itemJX.VENTO_CDinamico = currentChild.Attribute("CDinamico") != null ? currentChild.Attribute("CDinamico").Value : string.Empty;
                                        itemJX.VENTO_QRef = currentChild.Attribute("QRef") != null ? currentChild.Attribute("QRef").Value : string.Empty;
                                        itemJX.VENTO_Ce = currentChild.Attribute("Ce") != null ? currentChild.Attribute("Ce").Value : string.Empty;
                                        itemJX.VENTO_Cp = currentChild.Attribute("Cp") != null ? currentChild.Attribute("Cp").Value : string.Empty;
                                        itemJX.VENTO_P = currentChild.Attribute("P") != null ? currentChild.Attribute("P").Value : string.Empty;
                                    }
                                }
                                #endregion
                            }

                            // With _JobName "J1" and JobItem 3 the name is "J1_jobrecord_03.XML"
                            // inside JobPath\J1. "00" only pads to at least two digits, so JobItem
                            // 123 gives "_123".
                            string jrName = string.Format("{0}_jobrecord_{1}.XML", _JobName, itemJX.JobItem.ToString("00"));
                            string jrPath = Path.Combine(FPProIni.System.JobPath, _JobName, jrName);
                            // When the job record file is absent, imageItem keeps its FPItemJX
                            // default and the item is still added.
                            if (File.Exists(jrPath))
                            {
                                // Looks for a "picture" element directly under the FP_JOBRECORD
                                // root of the job record.
                                itemJX.imageItem = WriteBMPFromXML(jrPath, itemJX.JobItem, "picture");
                            }

                            // The item is added only after all its descendants are processed, so
                            // the list holds complete items in document order.
                            lFPItemJX.Add(itemJX);
                        }
                    }
                }

                return lFPItemJX;

            }
            catch (Exception ex)
            {
                // Same handling as readFpHeaderJX: log, then raise a plain Exception whose message
                // carries the method name.
                FppLogManager.LogManager.WriteLogException("readFpItemJX " + ex.Message);
                throw new Exception("readFpItemJX " + ex.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Builds display strings from an item's lists, each joined with " - ". sightInt decides
        /// whether the inner and outer color strings take their own lists or each other's.
        /// </summary>
        public void valorizzaHeaderStandard(FPItemJX currentItemJX, int sightInt,out string serieProfili,out string coloreInterno,out string coloreEsterno,out string vetri,out string pannelli)
        {
            // The out values are set to empty first, so an empty list yields an empty string and
            // every out parameter is assigned before the method returns.
            serieProfili = string.Empty;
            coloreInterno = string.Empty;
            coloreEsterno = string.Empty;
            vetri = string.Empty;
            pannelli = string.Empty;
            try
            {
                int numRowsP = 0;
                int numRowsCInterno = 0;
                int numRowsCEsterno = 0;
                int numRowsG = 0;
                int numRows = 0;

                numRowsP = currentItemJX.Profiles.Count();
                numRows = 0;
                foreach (var p in currentItemJX.Profiles)
                {
                    numRows++;
                    serieProfili += p;
                    // The separator follows every entry but the last: ["A","B","C"] gives "A - B -
                    // C", and a single entry gives just "A".
                    if (numRows < numRowsP) serieProfili += " - ";
                }

                numRowsCEsterno = currentItemJX.ExternalColor.Count();
                numRowsCInterno = currentItemJX.InternalColor.Count();

                numRows = 0;
                // With sightInt 1 coloreEsterno joins the external colors. With any other value,
                // the first pass of this loop fills it with the internal colors instead. For
                // example, external ["Red"] and internal ["White","Oak"] with sightInt 0 give
                // coloreEsterno "White - Oak". If ExternalColor is empty this loop never runs, and
                // coloreEsterno stays empty even when internal colors exist.
                foreach (var cE in currentItemJX.ExternalColor)
                {
                    if (sightInt == 1)
                    {
                        numRows++;
                        coloreEsterno += cE;
                        if (numRows < numRowsCEsterno) coloreEsterno += " - ";
                    }
                    else
                    {
                        foreach (var cI in currentItemJX.InternalColor)
                        {
                            numRows++;
                            coloreEsterno += cI;
                            if (numRows < numRowsCInterno) coloreEsterno += " - ";
                        }
                        // The inner loop has already joined the whole internal list, so the outer
                        // loop stops after one pass rather than repeating it once per external
                        // color.
                        break;
                    }
                }

                numRows = 0;
                // Mirror of the loop above: with sightInt other than 1, coloreInterno takes the
                // external colors, "Red" in the example, and stays empty when InternalColor is
                // empty.
                foreach (var cI in currentItemJX.InternalColor)
                {
                    if (sightInt == 1)
                    {
                        numRows++;
                        coloreInterno += cI;
                        if (numRows < numRowsCInterno) coloreInterno += " - ";
                    }
                    else
                    {
                        foreach (var cE in currentItemJX.ExternalColor)
                        {
                            numRows++;
                            coloreInterno += cE;
                            if (numRows < numRowsCEsterno) coloreInterno += " - ";
                        }
                        break;
                    }
                }

                numRowsG = currentItemJX.Glasses.Count();
                numRows = 0;
                foreach (var g in currentItemJX.Glasses)
                {
                    numRows++;
                    vetri += g;
                    if (numRows < numRowsG) vetri += " - ";
                }

                // numRowsG is reused as the panel count; it is reset here, so the glass count does
                // not carry over.
                numRowsG = currentItemJX.Panels.Count();
                numRows = 0;
                foreach (var g in currentItemJX.Panels)
                {
                    numRows++;
                    pannelli += g;
                    if (numRows < numRowsG) pannelli += " - ";
                }
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("valorizzaHeaderStandard" + ex.Message);
                throw new Exception("valorizzaHeaderStandard" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the whole job record, takes the base64 text of /FP_JOBRECORD/{imgTag}, decodes it
        /// into a bitmap and writes it to a file in the temp bitmap folder. It returns that file's
        /// path, or an empty string when the element is missing.
        /// </summary>
        public string WriteBMPFromXML(string fileVoceName, int voce, string imgTag, string pathIfImgAltSight = "")
        {
            string pathReturn = string.Empty;

            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(fileVoceName);
                // imgTag becomes part of an absolute XPath, so the root element must be
                // FP_JOBRECORD and the tag must be its direct child.
                string strPath = string.Format("/FP_JOBRECORD/{0}", imgTag);

                XmlNode binaryNode = xml.DocumentElement.SelectSingleNode(strPath);

                if (binaryNode != null)
                {
                    // Convert.FromBase64String throws FormatException on text that is not valid
                    // base64, and Bitmap throws when the bytes are not a readable image; both fall
                    // through to the catch.
                    byte[] bytea = Convert.FromBase64String(binaryNode.InnerText);
                    // The stream stays open for as long as the bitmap exists, which a Bitmap built
                    // from a stream needs, and both are disposed once the file is saved.
                    using (MemoryStream ms = new MemoryStream(bytea))
                    using (var image = new System.Drawing.Bitmap(ms))
                    {
                        // voce 3 with no suffix gives "00000003.BMP", and the same voce with the
                        // same suffix overwrites the earlier file. Save(string) chooses the
                        // encoder from the image's own format, not from the .BMP extension.
                        pathReturn = Path.Combine(GetFullTempPathBitmap(), voce.ToString("00000000") + pathIfImgAltSight + ".BMP");
                        image.Save(pathReturn);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged with the file, tag and item number, and the method then
                // returns pathReturn as it stands rather than passing the error to the caller.
                string mex = string.Format("Error: {0} - Function: {1} - File: {2} - Tag: {3} - Item: {4}", ex.Message, "WriteBMPFromXML ", fileVoceName, imgTag, voce);
                FppLogManager.LogManager.WriteLogException(mex);
                new Exception(mex);
            }

            return pathReturn;
        }

        /// <summary>
        /// Returns TmpPath\bmp and creates it when missing; CreateDirectory does nothing if the
        /// folder already exists. On an IOException it returns StartPath\temp\bmp without creating
        /// it and logs at debug level. Other exception types, such as access denied, propagate to
        /// the caller.
        /// </summary>
        public string GetFullTempPathBitmap()
        {
            string path = string.Empty;
            try
            {
                path = Path.Combine(FPProIni.System.TmpPath, "bmp");
                Directory.CreateDirectory(path);
            }
            catch (IOException ex)
            {
                path = Path.Combine(FPProIni.System.StartPath, "temp\\bmp");
                FppLogManager.LogManager.WriteLogDebug("DatabaseModel - GetFullTempPathBitmap() " + ex.Message);
            }
            return path;
        }

        #endregion
    }
}
