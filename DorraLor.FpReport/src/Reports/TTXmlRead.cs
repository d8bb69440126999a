/*
 * Turns the XML of an offer into report data and builds the thermal-transmittance text that goes
 * into the report. readFpHeaderTT reads the first FP_HEADER element into an FpHeaderTT.
 * readFpItemTT reads every FP_ITEM into an FPItemTT, including its lists of profiles, colours,
 * glasses and panels, its thermal values, its profile combinations and an optional embedded
 * picture. The valorizza* methods and addTelaioIncassatoInfo format those items as header strings
 * and table titles. ReplaceTagsRtfFile fills bracketed tags in an RTF template. That last method
 * changes the item it is given, so the formatting methods that parse TT_Uwm need to run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Drawing;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of files and items. Every method works
    /// only on its arguments and on the translator, log and path services it calls.
    /// </summary>
    public class TTXmlRead
    {
        #region Public methods

        /// <summary>
        /// Reads only the first FP_HEADER element found in the file and returns its attributes. A
        /// missing text attribute becomes an empty string and a missing numeric attribute becomes
        /// 0. If the file has no FP_HEADER, a freshly constructed FpHeaderTT is returned unchanged.
        /// </summary>
        public FpHeaderTT readFpHeaderTT(string fileXML)
        {
            // Legge le strutture nel file xml dell'offerta e le elenca con i dati presenti
            XmlTextReader reader = null;
            try
            {
                FpHeaderTT offData = new FpHeaderTT();
                // The reader opens the file by path and streams it, so the file is read only as
                // far as the first header.
                reader = new XmlTextReader(fileXML);
                // Whitespace nodes are skipped, so Read only stops on real nodes while the loop
                // looks for the header element.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                while (reader.Read())
                {
                    // Matches by exact qualified name. A prefixed element such as ns:FP_HEADER
                    // would not match.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "FP_HEADER")
                    {
                        // ReadFrom consumes the whole header subtree and moves the reader past it.
                        // The loop breaks right after, so that position is never used.
                        XElement itemHeader = XNode.ReadFrom(reader) as XElement;

                        // Each attribute is looked up twice: once to test for null and once to
                        // take its value. Absent attributes fall back to String.Empty.
                        offData.AltreInfo             = itemHeader.Attribute("AltreInfo") != null ? itemHeader.Attribute("AltreInfo").Value : String.Empty;
                        offData.Date                  = itemHeader.Attribute("Date") != null ? itemHeader.Attribute("Date").Value : String.Empty;
                        offData.Descr1                = itemHeader.Attribute("Descr1") != null ? itemHeader.Attribute("Descr1").Value : String.Empty;
                        offData.Descr2                = itemHeader.Attribute("Descr2") != null ? itemHeader.Attribute("Descr2").Value : String.Empty;
                        // Numeric attributes go through Convert.ToInt32. A present but non-integer
                        // value such as "3.5" or "" throws a FormatException, which reaches the
                        // caller through the rethrow below.
                        offData.ItemsNum              = itemHeader.Attribute("ItemsNum") != null ? Convert.ToInt32(itemHeader.Attribute("ItemsNum").Value) : 0;
                        offData.JobClientSite         = itemHeader.Attribute("JobClientSite") != null ? itemHeader.Attribute("JobClientSite").Value : String.Empty;
                        offData.JobDescr              = itemHeader.Attribute("JobDescr") != null ? itemHeader.Attribute("JobDescr").Value : String.Empty;
                        offData.JobName               = itemHeader.Attribute("JobName") != null ? itemHeader.Attribute("JobName").Value : String.Empty;
                        offData.LogoPers              = itemHeader.Attribute("LogoPers") != null ? itemHeader.Attribute("LogoPers").Value : String.Empty;
                        offData.Logo1                 = itemHeader.Attribute("Logo1") != null ? itemHeader.Attribute("Logo1").Value : String.Empty;
                        offData.Logo2                 = itemHeader.Attribute("Logo2") != null ? itemHeader.Attribute("Logo2").Value : String.Empty;
                        offData.NumStruttureTotale    = itemHeader.Attribute("NumStruttureTotale") != null ? Convert.ToInt32(itemHeader.Attribute("NumStruttureTotale").Value) : 0;
                        offData.PrintFontName         = itemHeader.Attribute("PrintFontName") != null ? itemHeader.Attribute("PrintFontName").Value : String.Empty;
                        offData.PrintFontSize         = itemHeader.Attribute("PrintFontSize") != null ? Convert.ToInt32(itemHeader.Attribute("PrintFontSize").Value) : 0;
                        offData.RagSoc                = itemHeader.Attribute("RagSoc") != null ? itemHeader.Attribute("RagSoc").Value : String.Empty;
                        offData.SightInt              = itemHeader.Attribute("SightInt") != null ? Convert.ToInt32(itemHeader.Attribute("SightInt").Value) : 0;
                        offData.Time                  = itemHeader.Attribute("Time") != null ? itemHeader.Attribute("Time").Value : String.Empty;
                        offData.UwAverage             = itemHeader.Attribute("UwAverage") != null ? itemHeader.Attribute("UwAverage").Value : String.Empty;

                        // Stops at the first header, so any later FP_HEADER elements are ignored.
                        break;
                    }
                }

                return offData;
            }
            catch (Exception)
            {
                // Rethrows with the original exception type and stack intact. The finally block
                // still closes the reader.
                throw;
            }
            finally
            {
                // The reader stays null if the constructor threw, so the null check keeps Close
                // from failing in that case.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Builds one FPItemTT for each FP_ITEM element, in document order. For each item it walks
        /// all descendants and picks out the known section elements. Any parse or I/O failure is
        /// logged and rethrown as a plain Exception whose message starts with "TTUtils.cs -
        /// readFpItemTT ".
        /// </summary>
        public List<FPItemTT> readFpItemTT(string fileXML)
        {
            // Legge gli items nel file xml dell'offerta e le elenca con i dati presenti
            XmlTextReader reader = null;
            try
            {
                // A placeholder only. A new TTProfComb is created for each FP_TTPROFCOMB before it
                // is filled.
                TTProfComb mTTProfComb  = new TTProfComb();
                FPItemTT currentItem    = new FPItemTT();
                // The list that is returned. It is empty when the file has no FP_ITEM elements.
                List<FPItemTT> itemsInf = new List<FPItemTT>();
                // Unlike readFpHeaderTT, whitespace handling keeps its default here, so whitespace
                // nodes between items are visited and skipped by the loop.
                reader = new XmlTextReader(fileXML);
                // After ReadFrom the reader already sits on the node that follows the consumed
                // item. If that node is another FP_ITEM, the short-circuit skips Read(), so an
                // item directly after another is not passed over. For any other node, Read()
                // advances as usual.
                while (((reader.NodeType == XmlNodeType.Element) && reader.Name.Equals("FP_ITEM")) || reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && (reader.Name.Equals("FP_ITEM")))
                    {
                        // ReadFrom consumes the item's subtree. Wrapping it in new XElement builds
                        // a separate copy that the rest of the loop body works on.
                        XElement itemInfXml = new XElement(XNode.ReadFrom(reader) as XElement);

                        // A fresh item for each FP_ITEM, so lists and fields never carry over from
                        // the previous item.
                        currentItem = new FPItemTT();

                        // JobItem is also used below to name the picture file, so it should be a
                        // non-negative integer.
                        currentItem.JobItem         = itemInfXml.Attribute("JobItem") != null ? Convert.ToInt32(itemInfXml.Attribute("JobItem").Value) : 0;
                        currentItem.JobLabel        = itemInfXml.Attribute("JobLabel") != null ? itemInfXml.Attribute("JobLabel").Value : String.Empty;
                        currentItem.Description     = itemInfXml.Attribute("Description") != null ? itemInfXml.Attribute("Description").Value : String.Empty;
                        currentItem.Multiply        = itemInfXml.Attribute("Multiply") != null ? Convert.ToInt32(itemInfXml.Attribute("Multiply").Value) : 0;
                        currentItem.Size            = itemInfXml.Attribute("Size") != null ? itemInfXml.Attribute("Size").Value : String.Empty;
                        currentItem.SizeSingle      = itemInfXml.Attribute("SizeSingle") != null ? itemInfXml.Attribute("SizeSingle").Value : String.Empty;
                        currentItem.SizeTotal       = itemInfXml.Attribute("SizeTotal") != null ? itemInfXml.Attribute("SizeTotal").Value : String.Empty;

                        // Descendants() visits every nested level, not just direct children. A
                        // section element is handled wherever it sits inside the item, and once
                        // for each time it occurs.
                        foreach (XElement el in itemInfXml.Descendants())
                        {
                            // Profili
                            if (el.Name.LocalName.Equals("FP_PROFILES"))
                            {
                                // ItemsNum is stored as the file states it and is not compared
                                // with the number of FP_PROFILES_ITEM entries actually found.
                                currentItem.ProfilesItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                // Again every nested level is visited, so a profile entry found at
                                // any depth under FP_PROFILES is collected.
                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_PROFILES_ITEM"))
                                    {
                                        // ProfilesItemsName is overwritten for each entry and ends
                                        // up holding the last name. The full ordered list is kept
                                        // in Profiles.
                                        currentItem.ProfilesItemsName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        // Entries are added in document order. An entry with no
                                        // Name attribute adds an empty string, which still counts
                                        // when the names are joined later.
                                        currentItem.Profiles.Add(currentItem.ProfilesItemsName);
                                    }
                                }
                            }

                            // Colore esterno
                            if (el.Name.LocalName.Equals("FP_EXTERNAL_COLOR"))
                            {
                                // External, internal and fittings colours all use FP_COLOR_ITEM
                                // children. Each block reads only the colour items under its own
                                // section element, so the three lists stay apart.
                                currentItem.ExternalColorItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                    {
                                        // ColorItemName is shared by all three colour sections.
                                        // After parsing it holds whichever colour entry was read
                                        // last.
                                        currentItem.ColorItemName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        currentItem.ExternalColor.Add(currentItem.ColorItemName);
                                    }
                                }
                            }

                            // Colore interno
                            if (el.Name.LocalName.Equals("FP_INTERNAL_COLOR"))
                            {
                                // Same pattern as the external colours, filling InternalColor in
                                // document order.
                                currentItem.InternalColorItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;
                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                    {
                                        currentItem.ColorItemName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        currentItem.InternalColor.Add(currentItem.ColorItemName);
                                    }
                                }
                            }

                            // Colore accessori
                            if (el.Name.LocalName.Equals("FP_FITTINGS_COLOR"))
                            {
                                // Fittings colours fill FittingsColor the same way.
                                // valorizzaHeaderStandard does not use this list.
                                currentItem.FittingsColorItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_COLOR_ITEM"))
                                    {
                                        currentItem.ColorItemName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        currentItem.FittingsColor.Add(currentItem.ColorItemName);
                                    }
                                }
                            }

                            // Vetri
                            if (el.Name.LocalName.Equals("FP_GLASSES"))
                            {
                                // Glass names go into Glasses in document order. GlassesItemName
                                // keeps the last one read.
                                currentItem.GlassesItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_GLASSES_ITEM"))
                                    {
                                        currentItem.GlassesItemName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        currentItem.Glasses.Add(currentItem.GlassesItemName);
                                    }
                                }
                            }

                            // Pannelli
                            if (el.Name.LocalName.Equals("FP_PANELS"))
                            {
                                // Panel names go into Panels in document order. PanelsItemName
                                // keeps the last one read.
                                currentItem.PanelsItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                foreach (XElement el1 in el.Descendants())
                                {
                                    if (el1.Name.LocalName.Equals("FP_PANELS_ITEM"))
                                    {
                                        currentItem.PanelsItemName = el1.Attribute("Name") != null ? el1.Attribute("Name").Value : String.Empty;
                                        currentItem.Panels.Add(currentItem.PanelsItemName);
                                    }
                                }
                            }

                            // Trasmittanza termica
                            if (el.Name.LocalName.Equals("FP_THERMALTRANSMITTANCE"))
                            {
                                currentItem.PanelsItemsNum = el.Attribute("ItemsNum") != null ? Convert.ToInt32(el.Attribute("ItemsNum").Value) : 0;

                                currentItem.TT_Uw           = el.Attribute("Uw") != null ? el.Attribute("Uw").Value : "0";
                                currentItem.TT_Ag           = el.Attribute("Ag") != null ? el.Attribute("Ag").Value : "0";
                                currentItem.TT_Ap           = el.Attribute("Ap") != null ? el.Attribute("Ap").Value : String.Empty;
                                currentItem.TT_Af           = el.Attribute("Af") != null ? el.Attribute("Af").Value : String.Empty;
                                currentItem.TT_Lg           = el.Attribute("Lg") != null ? el.Attribute("Lg").Value : "0";
                                currentItem.TT_Lp           = el.Attribute("Lp") != null ? el.Attribute("Lp").Value : String.Empty;
                                currentItem.TT_UgM          = el.Attribute("UgM") != null ? el.Attribute("UgM").Value : String.Empty;
                                currentItem.TT_UpM          = el.Attribute("UpM") != null ? el.Attribute("UpM").Value : String.Empty;
                                currentItem.TT_UfM          = el.Attribute("UfM") != null ? el.Attribute("UfM").Value : String.Empty;
                                currentItem.TT_PSIgM        = el.Attribute("PSIgM") != null ? el.Attribute("PSIgM").Value : String.Empty;
                                currentItem.TT_PSIpM        = el.Attribute("PSIpM") != null ? el.Attribute("PSIpM").Value : String.Empty;
                                currentItem.TT_GlassesNum   = el.Attribute("GlassesNum") != null ? el.Attribute("GlassesNum").Value : String.Empty;
                                currentItem.TT_PanelsNum    = el.Attribute("PanelsNum") != null ? el.Attribute("PanelsNum").Value : String.Empty; 
                                currentItem.TT_Numerator    = el.Attribute("Numerator") != null ? el.Attribute("Numerator").Value : String.Empty;
                                currentItem.TT_Denominator  = el.Attribute("Denominator") != null ? el.Attribute("Denominator").Value : String.Empty;

                                // UgCustom and PSIgCustom are read by ReplaceTagsRtfFile, which
                                // uses a custom value only when both it and its area or length are
                                // non-zero.
                                currentItem.TT_UgCustom     = el.Attribute("UgCustom") != null ? el.Attribute("UgCustom").Value : "0";
                                currentItem.TT_PSIgCustom   = el.Attribute("PSIgCustom") != null ? el.Attribute("PSIgCustom").Value : "0";

                                currentItem.TT_UpHLouvres   = el.Attribute("UpHLouvres") != null ? el.Attribute("UpHLouvres").Value : String.Empty;
                                currentItem.TT_UpVLouvres   = el.Attribute("UpVLouvres") != null ? el.Attribute("UpVLouvres").Value : String.Empty;
                                currentItem.TT_UpCasson     = el.Attribute("UpCasson") != null ? el.Attribute("UpCasson").Value : String.Empty;
                                currentItem.TT_PSIpHLouvres = el.Attribute("PSIpHLouvres") != null ? el.Attribute("PSIpHLouvres").Value : String.Empty;
                                currentItem.TT_PSIpVLouvres = el.Attribute("PSIpVLouvres") != null ? el.Attribute("PSIpVLouvres").Value : String.Empty;
                                currentItem.TT_Rsh          = el.Attribute("Rsh") != null ? el.Attribute("Rsh").Value : String.Empty;
                                currentItem.TT_Tw           = el.Attribute("Tw") != null ? el.Attribute("Tw").Value : String.Empty;
                                currentItem.TT_Tws          = el.Attribute("Tws") != null ? el.Attribute("Tws").Value : String.Empty;
                                currentItem.TT_Uws          = el.Attribute("Uws") != null ? el.Attribute("Uws").Value : String.Empty;
                                // DeltaR and Uwm decide which branch the valorizza*ValoreFinale
                                // methods take. Uwm "0" together with DeltaR above 0 means the
                                // DeltaR-only text.
                                currentItem.TT_DeltaR       = el.Attribute("DeltaR") != null ? el.Attribute("DeltaR").Value : "0";
                                currentItem.TT_Uwm          = el.Attribute("Uwm") != null ? el.Attribute("Uwm").Value : "0";
                                currentItem.TT_Variant      = el.Attribute("Variant") != null ? el.Attribute("Variant").Value : String.Empty;

                                // Truncation runs before the "<EMPTY>" test. The marker is only 7
                                // characters long, so cutting to 40 never changes it. A
                                // 50-character variant keeps its first 40 characters.
                                if (currentItem.TT_Variant.Length > 40)
                                {
                                    currentItem.TT_Variant = currentItem.TT_Variant.Substring(0, 40);
                                }

                                // "<EMPTY>" becomes an empty string, so the formatting methods,
                                // which test Length > 0, treat it as no variant at all.
                                if (currentItem.TT_Variant.Equals("<EMPTY>"))
                                {
                                    currentItem.TT_Variant = "";
                                }

                                // The facade variant follows the same two rules: at most 40
                                // characters, and "<EMPTY>" becomes empty.
                                currentItem.TT_VariantFacade = el.Attribute("VariantFacade") != null ? el.Attribute("VariantFacade").Value : String.Empty;

                                if (currentItem.TT_VariantFacade.Length > 40)
                                {
                                    currentItem.TT_VariantFacade = currentItem.TT_VariantFacade.Substring(0, 40);
                                }

                                if (currentItem.TT_VariantFacade.Equals("<EMPTY>"))
                                {
                                    currentItem.TT_VariantFacade = "";
                                }

                                currentItem.TT_FSgTOT           = el.Attribute("FSgTOT") != null ? el.Attribute("FSgTOT").Value : String.Empty;
                                currentItem.TT_PSImf            = el.Attribute("PSImf") != null ? el.Attribute("PSImf").Value : String.Empty;
                                currentItem.TT_PSItf            = el.Attribute("PSItf") != null ? el.Attribute("PSItf").Value : String.Empty;
                                currentItem.TT_ScrewsDeltaU     = el.Attribute("ScrewsDeltaU") != null ? el.Attribute("ScrewsDeltaU").Value : String.Empty;
                                currentItem.TT_Am               = el.Attribute("Am") != null ? el.Attribute("Am").Value : String.Empty;
                                currentItem.TT_At               = el.Attribute("At") != null ? el.Attribute("At").Value : String.Empty;
                                currentItem.TT_Lmg              = el.Attribute("Lmg") != null ? el.Attribute("Lmg").Value : String.Empty;
                                currentItem.TT_Ltg              = el.Attribute("Ltg") != null ? el.Attribute("Ltg").Value : String.Empty;
                                currentItem.TT_Lmf              = el.Attribute("Lmf") != null ? el.Attribute("Lmf").Value : String.Empty;
                                currentItem.TT_Ltf              = el.Attribute("Ltf") != null ? el.Attribute("Ltf").Value : String.Empty;
  
                                currentItem.TT_UmM              = el.Attribute("UmM") != null ? el.Attribute("UmM").Value : String.Empty;
                                currentItem.TT_UtM              = el.Attribute("UtM") != null ? el.Attribute("UtM").Value : String.Empty;
                                currentItem.TT_PSImgM           = el.Attribute("PSImgM") != null ? el.Attribute("PSImgM").Value : String.Empty;
                                currentItem.TT_PSItgM           = el.Attribute("PSItgM") != null ? el.Attribute("PSItgM").Value : String.Empty;

                                currentItem.TT_FacadeType           = el.Attribute("FacadeType") != null ? el.Attribute("FacadeType").Value : String.Empty;

                                // A non-empty FacadeType switches the formatting methods to facade
                                // output (unit Ucw, quoted "none" placeholders). Only its first 10
                                // characters are kept.
                                if (currentItem.TT_FacadeType.Length > 10)
                                {
                                    currentItem.TT_FacadeType = currentItem.TT_FacadeType.Substring(0, 10);
                                }

                                // CalcDimStd and the two embedded-frame flags are integers where
                                // any non-zero value means set. Together they drive the "*"
                                // footnote built by addTelaioIncassatoInfo.
                                currentItem.TT_CalcDimStd = el.Attribute("CalcDimStd") != null ? Convert.ToInt32(el.Attribute("CalcDimStd").Value) : 0;
                                // The reference sizes are parsed with the invariant culture, so
                                // "0.50" means 0.5 whatever the machine's locale is.
                                currentItem.TT_DimStdL = el.Attribute("DimStdL") != null ? Convert.ToDouble(el.Attribute("DimStdL").Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00;
                                currentItem.TT_DimStdH = el.Attribute("DimStdH") != null ? Convert.ToDouble(el.Attribute("DimStdH").Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00;

                                // Non-zero means the frame is embedded vertically or horizontally.
                                // Both flags can be set at once.
                                currentItem.TT_TelaioIncassatoVerticale = el.Attribute("TelaioIncassatoVerticale") != null ? Convert.ToInt32(el.Attribute("TelaioIncassatoVerticale").Value) : 0;
                                currentItem.TT_TelaioIncassatoOrizzontale = el.Attribute("TelaioIncassatoOrizzontale") != null ? Convert.ToInt32(el.Attribute("TelaioIncassatoOrizzontale").Value) : 0;

                                // gestione della definizione del valore uw = 0 
                                if (Convert.ToDouble(currentItem.TT_Uw) <= 0)
                                {
                                    // Runs when Uw parses (with the current culture) to zero or
                                    // less. It comes after every scalar TT value is assigned, so
                                    // anything ClearTTValue resets is not set again. The profile
                                    // combinations read below are still added afterwards.
                                    currentItem.ClearTTValue();
                                }

                                // Looks for the profile-combination list at any depth under the
                                // thermal-transmittance element.
                                foreach (XElement el2 in el.Descendants())
                                {
                                    // Elenco delle serie del profilo 
                                    if (el2.Name.LocalName.Equals("FP_TTPROFILESLIST"))
                                    {
                                        // Each FP_TTPROFCOMB nested anywhere under the list
                                        // becomes one entry in ATTProfComb.
                                        foreach (XElement el3 in el2.Descendants())
                                        {
                                            if (el3.Name.LocalName.Equals("FP_TTPROFCOMB"))
                                            {
                                                // A new object for each combination, so each list
                                                // entry is a separate instance and not one object
                                                // changed again and again.
                                                mTTProfComb = new TTProfComb();

                                                // Uf, mFormula and qFormula are parsed with the
                                                // invariant culture, so a decimal point is always
                                                // expected.
                                                mTTProfComb.Uf                         = el3.Attribute("Uf") != null ? Convert.ToDouble(el3.Attribute("Uf").Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00;
                                                // BStdSerie must be an integer text: "1" gives true
                                                // and "0" gives false. A value such as "true" makes
                                                // Convert.ToInt16 throw.
                                                mTTProfComb.BStandardSerie             = el3.Attribute("BStdSerie") != null ? Convert.ToBoolean(Convert.ToInt16(el3.Attribute("BStdSerie").Value)) : false;
                                                mTTProfComb.BinarioScorrevole          = el3.Attribute("BinarioScorrevole") != null ? Convert.ToInt32(el3.Attribute("BinarioScorrevole").Value) : 0;
                                                mTTProfComb.mFormula                   = el3.Attribute("mFormula") != null ? Convert.ToDouble(el3.Attribute("mFormula").Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00;
                                                mTTProfComb.qFormula                   = el3.Attribute("qFormula") != null ? Convert.ToDouble(el3.Attribute("qFormula").Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 0.00;

                                                // Every element under the combination is sorted by
                                                // its local name. A name containing SERIE goes to
                                                // ASerie. Otherwise a name containing CODE goes to
                                                // ACode. A name containing both goes only to ASerie,
                                                // and other names are ignored.
                                                foreach (XElement el4 in el3.Descendants())
                                                {
                                                    if (el4.Name.LocalName.Contains("SERIE"))
                                                    {
                                                        // Takes the element's text content, including the
                                                        // text of any nested children.
                                                        mTTProfComb.ASerie.Add(el4.Value.ToString());
                                                    }
                                                    else if (el4.Name.LocalName.Contains("CODE"))
                                                    {
                                                        mTTProfComb.ACode.Add(el4.Value.ToString());
                                                    }
                                                }

                                                // Combinations are appended in document order, after
                                                // the thermal values of the same element are set.
                                                currentItem.ATTProfComb.Add(mTTProfComb);
                                            }
                                        }
                                    }
                                }
                            }
                            // The picture is base64 text inside FP_PICTURE. It is decoded, loaded
                            // as a bitmap and written to a temp folder, and only the resulting
                            // path is stored on the item.
                            if (el.Name.LocalName.Equals("FP_PICTURE") && (el != null))
                            {
                                // Called once for each picture. It makes sure the folder exists,
                                // or falls back to a path under the start folder.
                                String imageTempPath = GetFullTempPathBitmap();
                                // Invalid base64 throws a FormatException here, which fails the
                                // whole read through the catch below.
                                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(el.Value)))
                                {
                                    // The stream is disposed only after the bitmap, because the
                                    // using blocks are nested. GDI+ needs the source stream to
                                    // stay open for the bitmap's lifetime.
                                    using (Bitmap objBitmap = new Bitmap(ms))
                                    {
                                        // The file name is JobItem padded to eight digits. For
                                        // example, JobItem 42 gives "00000042.BMP". Two items with
                                        // the same JobItem write to the same file.
                                        currentItem.imageItem = Path.Combine(imageTempPath, currentItem.JobItem.ToString("00000000") + @".BMP");
                                        // Save overwrites any existing file at that path.
                                        objBitmap.Save(currentItem.imageItem);
                                    }
                                }
                            }
                        }

                        // The item is added only after all its sections are processed. A failure
                        // partway through loses the whole result, because the exception leaves the
                        // method.
                        itemsInf.Add(currentItem);
                    }
                }

                return itemsInf;
            }
            catch (Exception ex)
            {
                // Logs the message first, then throws a new Exception with the same prefixed text.
                // The original exception type is not kept in what the caller receives.
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - readFpItemTT " + ex.Message);
                throw new Exception("TTUtils.cs - readFpItemTT " + ex.Message);
            }
            finally
            {
                // The reader is closed on success and on failure. It stays null only if
                // construction failed.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Returns true only when Uwm parses to 0 and DeltaR parses to more than 0. In that case
        /// the text shows DeltaR and gTOT with an empty unit. In every other case both strings stay
        /// empty and both flags stay false.
        /// </summary>
        public bool valorizzaHeaderStandardValoreFinale(FPItemTT currentItemTT, out string valoreFinale, out string valoreFinaleUM, out bool bComputeOnlyDeltaR)
        {
            // Defaults to false, which is the answer for every case except DeltaR-only.
            bool bComputeHeaderStandardValoreFinale = false;
            // The out parameters are set before the try so they have values on every path,
            // including the one that returns false.
            valoreFinale        = String.Empty;
            valoreFinaleUM      = String.Empty;
            bComputeOnlyDeltaR  = false;

            try
            {
                // Both values are parsed with the current culture. A value that is not numeric
                // throws and is rethrown by the catch.
                if ((Convert.ToDouble(currentItemTT.TT_Uwm) == 0) && (Convert.ToDouble(currentItemTT.TT_DeltaR) > 0))
                {
                    bComputeHeaderStandardValoreFinale = true;
                    bComputeOnlyDeltaR = true;

                    // Example: DeltaR "0.12" and FSgTOT "0.35" give "DeltaR = 0.12    gTOT =
                    // 0.35". The label here is "gTOT", unlike the lowercase "gtot" in
                    // valorizzaHeaderResocontoValoreFinale.
                    valoreFinale = String.Format("{0} = {1}    {2} = {3}", "DeltaR", currentItemTT.TT_DeltaR,
                                                                             "gTOT", currentItemTT.TT_FSgTOT);
                    // A DeltaR-only result carries no unit.
                    valoreFinaleUM = "";
                }
            }
            catch (Exception ex)
            {
                // Logs the message and rethrows it as a plain Exception with the method name
                // prefixed.
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - valorizzaHeaderStandardValoreFinale " + ex.Message);
                throw new Exception("TTUtils.cs - valorizzaHeaderStandardValoreFinale " + ex.Message);
            }

            // The caller uses this flag to know whether valoreFinale holds text to show.
            return bComputeHeaderStandardValoreFinale;
        }

        /// <summary>
        /// Builds the final-value line of the summary header in one of three forms. When Uwm is 0
        /// and DeltaR is not above 0, it shows Uw with unit Uw for windows or Ucw for facades. When
        /// Uwm is 0 and DeltaR is above 0, it shows only DeltaR and gtot. When Uwm is non-zero, it
        /// shows Uwm with DeltaR and gTOT. In every case a space and the embedded-frame footnote
        /// from addTelaioIncassatoInfo are added at the end, even when that footnote is empty.
        /// </summary>
        public void valorizzaHeaderResocontoValoreFinale(FPItemTT currentItemTT, out String valoreFinale, out String valoreFinaleUM, out bool bComputeOnlyDeltaR)
        {
            try
            {
                // Assigned first inside the try so the out parameter is set before any parsing can
                // throw.
                bComputeOnlyDeltaR = false;

                // Same test as valorizzaHeaderStandardValoreFinale: Uwm equal to 0 and DeltaR
                // above 0.
                if ((Convert.ToDouble(currentItemTT.TT_Uwm) == 0) && (Convert.ToDouble(currentItemTT.TT_DeltaR) > 0))
                {
                    bComputeOnlyDeltaR = true;
                }

                // Starts empty. Every branch below overwrites it before the footnote is appended.
                valoreFinale = String.Empty;

                // Uwm is 0 and not DeltaR-only, so DeltaR is 0 or below. The value shown is then
                // Uw, not Uwm.
                if ((Convert.ToDouble(currentItemTT.TT_Uwm) == 0) && (bComputeOnlyDeltaR == false))
                {
                    // An empty FacadeType means a window. The variant text lists only the variants
                    // that exist, and the unit is Uw.
                    if (currentItemTT.TT_FacadeType.Length == 0)
                    {
                        // Variants count as present when their text is non-empty. "<EMPTY>" was
                        // already cleared while reading.
                        if ((currentItemTT.TT_Variant.Length > 0) || (currentItemTT.TT_VariantFacade.Length > 0))
                        {
                            String valoreFinaleVariant = String.Empty;

                            // Profilo
                            if ((currentItemTT.TT_Variant.Length > 0) && (currentItemTT.TT_VariantFacade.Length > 0))
                            {
                                // Example: Uw "1.3", Variant "A" and VariantFacade "B" give "1.3
                                // [<VARIANTE> = A + B]". The VARIANTE text comes from the
                                // translator.
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2} + {3}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant, currentItemTT.TT_VariantFacade);
                            }
                            else if (currentItemTT.TT_Variant.Length > 0)
                            {
                                // Only the profile variant exists: "1.3   [<VARIANTE> = A]", with
                                // no placeholder for the missing facade variant.
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant);
                            }
                            else if (currentItemTT.TT_VariantFacade.Length > 0)
                            {
                                // Only the facade variant exists. It is shown alone in the same
                                // bracket form.
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_VariantFacade);
                            }

                            // Formatting with "{0}" copies the assembled text unchanged.
                            valoreFinale = String.Format("{0}", valoreFinaleVariant);
                            // The unit is the enum member's name, so it reads "Uw".
                            valoreFinaleUM = TTUMType.Uw.ToString();
                        }
                        else
                        {
                            // No variants, so the text is just the Uw string as read, for example
                            // "1.3".
                            valoreFinale = String.Format("{0}", currentItemTT.TT_Uw);
                            valoreFinaleUM = TTUMType.Uw.ToString();
                        }
                    }
                    else
                    {
                        // Facade case. Whenever only one variant exists, the other side of the "+"
                        // is filled with the translated ID_NESSUNA text.
                        if ((currentItemTT.TT_Variant.Length > 0) || (currentItemTT.TT_VariantFacade.Length > 0))
                        {
                            // Facciata
                            String valoreFinaleVariant = String.Empty;

                            // Profilo
                            if ((currentItemTT.TT_Variant.Length > 0) && (currentItemTT.TT_VariantFacade.Length > 0))
                            {
                                // Both variants exist, so the output matches the window case. Only
                                // the unit differs.
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2} + {3}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant, currentItemTT.TT_VariantFacade);
                            }
                            else if (currentItemTT.TT_Variant.Length > 0)
                            {
                                // Example: Variant "A" and no facade variant give "1.3
                                // [<VARIANTE> = A + <ID_NESSUNA>]".
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2} + {3}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant, FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", ""));
                            }
                            else if (currentItemTT.TT_VariantFacade.Length > 0)
                            {
                                // The mirror case: "1.3   [<VARIANTE> = <ID_NESSUNA> + B]".
                                valoreFinaleVariant = String.Format("{0}   [{1} = {2} + {3}]", currentItemTT.TT_Uw, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", ""), currentItemTT.TT_VariantFacade);
                            }

                            valoreFinale = String.Format("{0}", valoreFinaleVariant);
                            // Facade values are reported with unit "Ucw".
                            valoreFinaleUM = TTUMType.Ucw.ToString();
                        }
                        else
                        {
                            valoreFinale = String.Format("{0}", currentItemTT.TT_Uw);
                            // Facade with no variants: the bare Uw value with unit Ucw.
                            valoreFinaleUM = TTUMType.Ucw.ToString();
                        }
                    }
                }
                else if (bComputeOnlyDeltaR == true)
                {
                    // The DeltaR-only form. The label here is lowercase "gtot", while the other
                    // methods write "gTOT".
                    valoreFinale = String.Format("{0} = {1}    {2} = {3}", "DeltaR", currentItemTT.TT_DeltaR, 
                                                                             "gtot", currentItemTT.TT_FSgTOT);
                    // A DeltaR-only result carries no unit.
                    valoreFinaleUM = "";
                }
                else
                {
                    // Uwm is non-zero. The value shown is Uwm, always followed by the DeltaR and
                    // gTOT values in parentheses.
                    if ((currentItemTT.TT_Variant.Length > 0) || (currentItemTT.TT_VariantFacade.Length > 0))
                    {
                        String valoreFinaleVariant = String.Empty;

                        // Profilo
                        if ((currentItemTT.TT_Variant.Length > 0) && (currentItemTT.TT_VariantFacade.Length > 0))
                        {
                            // Example: Uwm "1.1", Variant "A", VariantFacade "B", DeltaR "0.1" and
                            // FSgTOT "0.4" give "1.1    [<VARIANTE> = A + B]    (DeltaR = 0.1)
                            // (gTOT = 0.4)".
                            valoreFinaleVariant = String.Format("{0}    [{1} = {2} + {3}]    ({4} = {5})    ({6} = {7})", currentItemTT.TT_Uwm, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant, currentItemTT.TT_VariantFacade,
                                                                                                                                         "DeltaR", currentItemTT.TT_DeltaR,
                                                                                                                                         "gTOT", currentItemTT.TT_FSgTOT);
                        }
                        else if (currentItemTT.TT_Variant.Length > 0)
                        {
                            // A window shows the single variant alone. A facade adds the quoted
                            // "none" text for the missing facade variant.
                            if (currentItemTT.TT_FacadeType.Length == 0)
                            {
                                // Window with only the profile variant: "1.1    [<VARIANTE> = A]
                                // (DeltaR = 0.1)    (gTOT = 0.4)".
                                valoreFinaleVariant = String.Format("{0}    [{1} = {2}]    ({3} = {4})    ({5} = {6})", currentItemTT.TT_Uwm, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant,
                                                                                                                                                        "DeltaR", currentItemTT.TT_DeltaR,
                                                                                                                                                        "gTOT", currentItemTT.TT_FSgTOT);
                            }
                            else
                            {
                                // Facade with only the profile variant. The placeholder is wrapped
                                // in single quotes, unlike the unquoted placeholders used in the
                                // Uw branch.
                                valoreFinaleVariant = String.Format("{0}    [{1} = {2} + '{3}']    ({4} = {5})    ({6} = {7})", currentItemTT.TT_Uwm, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_Variant, FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", ""),
                                                                                                                                                         "DeltaR", currentItemTT.TT_DeltaR,
                                                                                                                                                         "gTOT", currentItemTT.TT_FSgTOT);
                            }
                        }
                        else if (currentItemTT.TT_VariantFacade.Length > 0)
                        {
                            // The mirror case for a facade variant only. A window again shows the
                            // variant alone.
                            if (currentItemTT.TT_FacadeType.Length == 0)
                            {
                                valoreFinaleVariant = String.Format("{0}    [{1} = {2}]    ({3} = {4})    ({5} = {6})", currentItemTT.TT_Uwm, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), currentItemTT.TT_VariantFacade,
                                                                                                                                                        "DeltaR", currentItemTT.TT_DeltaR,
                                                                                                                                                        "gTOT", currentItemTT.TT_FSgTOT);
                            }
                            else
                            {
                                // Facade with only the facade variant. The quoted placeholder
                                // stands in front of the "+".
                                valoreFinaleVariant = String.Format("{0}    [{1} = '{2}' + {3}]    ({4} = {5})    ({6} = {7})", currentItemTT.TT_Uwm, FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", ""), FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", ""), currentItemTT.TT_VariantFacade,
                                                                                                                                                         "DeltaR", currentItemTT.TT_DeltaR,
                                                                                                                                                         "gTOT", currentItemTT.TT_FSgTOT);
                            }

                        }

                        // Copies the assembled variant text unchanged.
                        valoreFinale = String.Format("{0}", valoreFinaleVariant);
                        // Every Uwm result uses unit "Uwm", for windows and facades alike.
                        valoreFinaleUM = TTUMType.Uwm.ToString();
                    }
                    else
                    {
                        // Example with no variants: Uwm "1.1" gives "1.1    (DeltaR = 0.1)
                        // (gTOT = 0.4)" with unit Uwm.
                        valoreFinale = String.Format("{0}    ({1} = {2})    ({3} = {4})", currentItemTT.TT_Uwm, "DeltaR", currentItemTT.TT_DeltaR, "gTOT", currentItemTT.TT_FSgTOT);
                        valoreFinaleUM = TTUMType.Uwm.ToString();
                    }
                }

                // ****** 29.03.2022 Aggiunta Stringa ******
                // "(*) CALCOLO EFFETTUATO CON DIMENSIONI DI RIFERIMENTO (0.50 x 0.50): o + TELAIO INCASSATO (VERTICALE o ORIZZONTALE)"

                valoreFinale = valoreFinale + " " + addTelaioIncassatoInfo(currentItemTT);
            }
            catch (Exception ex)
            {
                // The log and exception messages have no space between the method name and the
                // original message.
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - valorizzaHeaderResocontoValoreFinale" + ex.Message);
                throw new Exception("TTUtils.cs - valorizzaHeaderResocontoValoreFinale" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the footnote that explains values marked with "*". It returns an empty string
        /// when CalcDimStd and both embedded-frame flags are all 0. Otherwise it returns "* "
        /// followed by the reference-size text, the embedded-frame text, or both.
        /// </summary>
        public string addTelaioIncassatoInfo(FPItemTT currentItemTT)
        {
            // Stays empty when none of the three flags is set, and that empty string is what gets
            // returned.
            string sStringa = string.Empty;

            try
            {
                // Any non-zero value counts as set. The values themselves are never shown.
                if ((currentItemTT.TT_CalcDimStd != 0) || (currentItemTT.TT_TelaioIncassatoVerticale != 0) || (currentItemTT.TT_TelaioIncassatoOrizzontale != 0))
                {
                    string sCalcoloEffettuato = string.Empty;
                    string sStrAgg = string.Empty;

                    // CALCOLO EFFETTUATO CON DIMENSIONI DI RIFERIMENTO (0.50 x 0.50)
                    if (currentItemTT.TT_CalcDimStd != 0)
                    {
                        // The sizes are doubles formatted with the current culture. Example: 0.5
                        // and 0.5 give "<CALCOLO...> (0.5 x 0.5)", and on a comma-decimal locale
                        // "0,5" is written.
                        sCalcoloEffettuato = string.Format("{0} ({1} x {2})", FppTranslator.FppTranslatorMsg.GetValue("CALCOLO_EFFETTU_CON_DIMENSI_DI_RIFERIM", ""), currentItemTT.TT_DimStdL, currentItemTT.TT_DimStdH);

                        // With a reference size, the embedded-frame text is added after a " + ".
                        // Both directions are listed when both flags are set.
                        if ((currentItemTT.TT_TelaioIncassatoVerticale != 0) && (currentItemTT.TT_TelaioIncassatoOrizzontale != 0))
                        {
                            // Example: both flags set give " + <TELAIO_INCASSATO> (<VERTICALE_3> +
                            // <ORIZZONTALE_3>)". All the labels come from the translator.
                            sStrAgg = string.Format(" + {0} ({1} + {2})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("VERTICALE_3", ""), FppTranslator.FppTranslatorMsg.GetValue("ORIZZONTALE_3", ""));
                        }
                        else if (currentItemTT.TT_TelaioIncassatoVerticale != 0)
                        {
                            sStrAgg = string.Format(" + {0} ({1})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("VERTICALE_3", ""));
                        }
                        else if (currentItemTT.TT_TelaioIncassatoOrizzontale != 0)
                        {
                            sStrAgg = string.Format(" + {0} ({1})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("ORIZZONTALE_3", ""));
                        }

                        // sStrAgg stays empty when neither frame flag is set, so in that case the
                        // reference-size text stands alone.
                        sCalcoloEffettuato += sStrAgg;
                    }
                    // TELAIO INCASSATO (VERTICALE + ORIZZONTALE)
                    // TELAIO INCASSATO (VERTICALE)
                    // TELAIO INCASSATO (ORIZZONTALE)
                    else
                    {
                        // Without a reference size, the footnote is only the embedded-frame text,
                        // without the leading " + ".
                        if ((currentItemTT.TT_TelaioIncassatoVerticale != 0) && (currentItemTT.TT_TelaioIncassatoOrizzontale != 0))
                        {
                            sCalcoloEffettuato = string.Format("{0} ({1} + {2})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("VERTICALE_3", ""), FppTranslator.FppTranslatorMsg.GetValue("ORIZZONTALE_3", ""));
                        }
                        else if (currentItemTT.TT_TelaioIncassatoVerticale != 0)
                        {
                            sCalcoloEffettuato = string.Format("{0} ({1})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("VERTICALE_3", ""));
                        }
                        else if (currentItemTT.TT_TelaioIncassatoOrizzontale != 0)
                        {
                            sCalcoloEffettuato = string.Format("{0} ({1})", FppTranslator.FppTranslatorMsg.GetValue("TELAIO_INCASSATO", ""), FppTranslator.FppTranslatorMsg.GetValue("ORIZZONTALE_3", ""));
                        }
                    }

                    // Example: only the vertical flag set gives "* <TELAIO_INCASSATO>
                    // (<VERTICALE_3>)". The leading "* " matches the "*" that ReplaceTagsRtfFile
                    // appends to Uw, Uws and Uwm when CalcDimStd is set.
                    sStringa = sStringa + "* " + sCalcoloEffettuato;
                }

                // Returned from inside the try, so a translator failure goes through the catch, is
                // logged and is rethrown.
                return sStringa;
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows it as a plain Exception with the method name
                // prefixed.
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - addTelaioIncassatoInfo" + ex.Message);
                throw new Exception("TTUtils.cs - addTelaioIncassatoInfo" + ex.Message);
            }
        }

        /// <summary>
        /// Joins the item's name lists into display strings separated by " - ": profile series,
        /// exterior and interior colours, glasses and panels. sightInt decides whether the colour
        /// lists are used as they are or swapped between exterior and interior. An empty list gives
        /// an empty string.
        /// </summary>
        public void valorizzaHeaderStandard(FPItemTT currentItemTT, int sightInt, out String serieProfili, out String coloreInterno, out String coloreEsterno, out String vetri, out String pannelli)
        {
            // Every out string starts empty. A list with no entries leaves its string empty.
            serieProfili   = String.Empty;
            coloreInterno  = String.Empty;
            coloreEsterno  = String.Empty;
            vetri          = String.Empty;
            pannelli = String.Empty;

            try
            {
                // n holds the size of whichever list is being joined. It is set again before the
                // glasses and panels loops.
                int n        = 0;
                int iContatore = 0;

                // SERIE PROFILI
                n = currentItemTT.Profiles.Count();
                // The counter is compared with the list size so that no separator follows the last
                // element. Example: ["S1", "S2", "S3"] gives "S1 - S2 - S3".
                iContatore = 0;
                foreach (string serieProf in currentItemTT.Profiles)
                {
                    iContatore++;
                    serieProfili = serieProfili + serieProf;
                    //lo speratore non lo metto all'ultimo profilo
                    if (iContatore < n)
                    {
                        serieProfili = serieProfili + " - ";
                    }
                }

                // COLORE ESTERNO
                // COLORE INTERNO

                // Colore esterno RAL1008_STATI_UNITI_2 - RAL1008_STATI_UNITI_1 
                // Colore interno RAL9001 - RAL9001 - RAL3200
                // Visualizzazione esterno
                int externalColorCount = currentItemTT.ExternalColor.Count();
                // Both sizes are taken up front because either one can be needed by either colour
                // loop, depending on sightInt.
                int internalColorCount = currentItemTT.InternalColor.Count();

                // The counter is reset for each output string so the separator test counts only
                // that string's elements.
                iContatore = 0;
                // The loop variable is named coloreInt but walks the external colours.
                foreach (string coloreInt in currentItemTT.ExternalColor)
                {
                    // sightInt == 1 keeps the lists as they are: the exterior string is built from
                    // ExternalColor.
                    if (sightInt == 1)
                    {
                        iContatore++;
                        coloreEsterno = coloreEsterno + coloreInt;

                        //lo speratore non lo metto all'ultimo colore
                        if (iContatore < externalColorCount)
                        {
                            coloreEsterno = coloreEsterno + " - ";
                        }
                    }
                    else
                    {
                        // With any other sightInt, the exterior string is built from
                        // InternalColor. This happens only inside the first pass of the outer
                        // loop, so when ExternalColor is empty the exterior string stays empty
                        // even if interior colours exist.
                        foreach (string coloreEst in currentItemTT.InternalColor)
                        {
                            iContatore++;
                            coloreEsterno = coloreEsterno + coloreEst;

                            //lo speratore non lo metto all'ultimo colore
                            if (iContatore < internalColorCount)
                            {
                                coloreEsterno = coloreEsterno + " - ";
                            }
                        }
                        // Leaves the outer loop after one pass, so the swapped list is joined
                        // once, not once for each external colour. Example: sightInt 0, External
                        // ["A", "B"] and Internal ["X"] give exterior "X".
                        break;
                    }
                }


                // Colore interno
                iContatore = 0;
                // The interior string is built in the mirror way. It is swapped only when
                // InternalColor has at least one entry.
                foreach (string coloreInt in currentItemTT.InternalColor)
                {
                    // With sightInt == 1, the interior string joins InternalColor as it is.
                    if (sightInt == 1)
                    {
                        iContatore++;
                        coloreInterno = coloreInterno + coloreInt;

                        //lo speratore non lo metto all'ultimo colore
                        if (iContatore < internalColorCount)
                        {
                            coloreInterno = coloreInterno + " - ";
                        }
                    }
                    else
                    {
                        // Swapped: the interior string joins ExternalColor. In the example above
                        // this gives "A - B".
                        foreach (string coloreEst in currentItemTT.ExternalColor)
                        {
                            iContatore++;
                            coloreInterno = coloreInterno + coloreEst;

                            //lo speratore non lo metto all'ultimo colore
                            if (iContatore < externalColorCount)
                            {
                                coloreInterno = coloreInterno + " - ";
                            }
                        }
                        // Ends the outer loop after one pass, as in the exterior case.
                        break;
                    }
                }

                // VETRI
                n = currentItemTT.Glasses.Count();
                // Glasses are joined with the same last-element rule as the profiles.
                iContatore = 0;
                // Example: ["G1", "G2"] gives "G1 - G2". A single entry gives just "G1".
                foreach (string vetr in currentItemTT.Glasses)
                {
                    iContatore++;
                    vetri = vetri + vetr;
                    //lo speratore non lo metto all'ultimo vetro
                    if (iContatore < n)
                    {
                        vetri = vetri + " - ";
                    }
                }

                // PANNELLI
                n = currentItemTT.Panels.Count();
                // Panels are joined the same way, counted against their own size.
                iContatore = 0;
                // Each panel name is appended in list order, which is the order read from the
                // file.
                foreach (string pannel in currentItemTT.Panels)
                {
                    iContatore++;
                    pannelli = pannelli + pannel;
                    //lo speratore non lo metto all'ultimo pannello
                    if (iContatore < n)
                    {
                        pannelli = pannelli + " - ";
                    }
                }
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - valorizzaHeaderStandard" + ex.Message);
                // Logs the failure and rethrows it as a plain Exception with the method name
                // prefixed.
                throw new Exception("TTUtils.cs - valorizzaHeaderStandard" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the title of the profile-combination (Uf) table and returns it split on '|'.
        /// Facades get the screws delta-U in parentheses, and any variants are added in square
        /// brackets.
        /// </summary>
        public String[] valorizzaTitoloTableSezioni(FPItemTT currentItemTTData)
        {
            // The title is assembled as one string and split only at the end.
            String titoloTableSezioni = String.Empty;
            // This array is replaced by the result of Split on every normal path.
            String[] arrTitoloTableSezioni = new string[2];

            try
            {
                // TITOLO 'UF' COMBINAZIONE PROFILI 
                if (currentItemTTData.TT_FacadeType.Length > 0)
                {
                    // Only facades show the screws delta-U. An empty value is shown as the literal
                    // "0.00".
                    if (currentItemTTData.TT_ScrewsDeltaU.Length > 0)
                    {
                        titoloTableSezioni = String.Format("{0}     ({1}: {2})", FppTranslator.FppTranslatorMsg.GetValue("UF_COMBINAZIONE_PROFILI", ""), 
                                                                                 FppTranslator.FppTranslatorMsg.GetValue("DELTA_U_VITI", ""),
                                                                                 currentItemTTData.TT_ScrewsDeltaU);
                    }
                    else
                    {
                        // Example: "<UF_COMBINAZIONE_PROFILI>     (<DELTA_U_VITI>: 0.00)".
                        titoloTableSezioni = String.Format("{0}     ({1}: 0.00)", FppTranslator.FppTranslatorMsg.GetValue("UF_COMBINAZIONE_PROFILI", ""),
                                                                                  FppTranslator.FppTranslatorMsg.GetValue("DELTA_U_VITI", ""));
                    }
                }
                else
                {
                    // Windows get the bare translated title, with no delta-U.
                    titoloTableSezioni = String.Format("{0}", FppTranslator.FppTranslatorMsg.GetValue("UF_COMBINAZIONE_PROFILI", ""));
                }

                // The variant block is added only when at least one variant is non-empty.
                if ((currentItemTTData.TT_Variant.Length > 0) || (currentItemTTData.TT_VariantFacade.Length > 0))
                {
                    // The bracket is opened here and closed after the branches, so every branch
                    // sits inside the same "[<VARIANTE> = ...]" frame.
                    titoloTableSezioni += "   [";
                    titoloTableSezioni += FppTranslator.FppTranslatorMsg.GetValue("VARIANTE", "");
                    titoloTableSezioni += " = ";

                    // With both variants present, windows and facades get the same "A + B" text.
                    if ((currentItemTTData.TT_Variant.Length > 0) && (currentItemTTData.TT_VariantFacade.Length > 0))
                    {
                        titoloTableSezioni += currentItemTTData.TT_Variant;
                        titoloTableSezioni += " + ";
                        titoloTableSezioni += currentItemTTData.TT_VariantFacade;
                    }
                    else if (currentItemTTData.TT_Variant.Length > 0)
                    {
                        // For windows only "A" is written. Facades write "A + '<ID_NESSUNA>'" with
                        // the placeholder in quotes.
                        titoloTableSezioni += currentItemTTData.TT_Variant;
                        // The facade test here uses FacadeType, as in the formatting methods
                        // above.
                        if (currentItemTTData.TT_FacadeType.Length > 0)
                        {
                            titoloTableSezioni += " + '";
                            titoloTableSezioni += FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", "");
                            titoloTableSezioni += "'";
                        }
                    }
                    else if (currentItemTTData.TT_VariantFacade.Length > 0)
                    {
                        // For a facade-only variant on a facade, the quoted placeholder comes
                        // first: "'<ID_NESSUNA>' + B".
                        if (currentItemTTData.TT_FacadeType.Length > 0)
                        {
                            titoloTableSezioni += "'";
                            titoloTableSezioni += FppTranslator.FppTranslatorMsg.GetValue("ID_NESSUNA", "");
                            titoloTableSezioni += "' + ";
                        }

                        // The facade variant is written in both cases, after the placeholder when
                        // there is one.
                        titoloTableSezioni += currentItemTTData.TT_VariantFacade;
                    }

                    // Closes the bracket opened above.
                    titoloTableSezioni += @"]";
                }

                // Split returns one element for each '|'-separated part. A title with no '|' gives
                // a one-element array, and "X|Y" gives two. The '|' can only come from the
                // translated texts or the variant names.
                arrTitoloTableSezioni = titoloTableSezioni.Split('|');
            }
            catch (Exception ex)
            {
                FppLogManager.LogManager.WriteLogException("TTUtils.cs - valorizzaTitoloTableSezioni" + ex.Message);
                throw new Exception("TTUtils.cs - valorizzaTitoloTableSezioni" + ex.Message);
            }

            // Callers should use the array's length and not assume two elements.
            return arrTitoloTableSezioni;
        }

        public void ReplaceTagsRtfFile(ref String rtfText, FpHeaderTT headerTTData, FPItemTT currentItemTTData)
        {
            try
            {
                // Marks Uw as calculated on reference sizes. The footnote that explains the "*"
                // comes from addTelaioIncassatoInfo.
                if (currentItemTTData.TT_CalcDimStd != 0)
                {
                    currentItemTTData.TT_Uw = currentItemTTData.TT_Uw + "*";
                }

                // Each Replace returns a new string assigned back to the ref parameter, so a
                // failure partway through leaves the tags done so far already replaced.
                rtfText = rtfText.Replace("[UW]", currentItemTTData.TT_Uw);
                rtfText = rtfText.Replace("[AG]", currentItemTTData.TT_Ag);
                rtfText = rtfText.Replace("[AP]", currentItemTTData.TT_Ap);
                rtfText = rtfText.Replace("[AF]", currentItemTTData.TT_Af);
                rtfText = rtfText.Replace("[LG]", currentItemTTData.TT_Lg);
                rtfText = rtfText.Replace("[LP]", currentItemTTData.TT_Lp);
                // Ug uses the custom value only when both the glass area Ag and UgCustom parse as
                // non-zero. Otherwise it uses UgM. For example, Ag "0" with UgCustom "1.1" still
                // prints UgM. Ag and UgCustom must be numeric here.
                rtfText = rtfText.Replace("[UG]", (Convert.ToDouble(currentItemTTData.TT_Ag) == 0) || (Convert.ToDouble(currentItemTTData.TT_UgCustom) == 0) ? currentItemTTData.TT_UgM : currentItemTTData.TT_UgCustom);
                rtfText = rtfText.Replace("[UP]", currentItemTTData.TT_UpM);
                rtfText = rtfText.Replace("[UF]", currentItemTTData.TT_UfM);
                // PSIg follows the same rule with the glass length Lg and PSIgCustom: PSIgM is
                // used when either is zero.
                rtfText = rtfText.Replace("[PG]", (Convert.ToDouble(currentItemTTData.TT_Lg) == 0) || (Convert.ToDouble(currentItemTTData.TT_PSIgCustom) == 0) ? currentItemTTData.TT_PSIgM : currentItemTTData.TT_PSIgCustom);
                rtfText = rtfText.Replace("[PP]", currentItemTTData.TT_PSIpM);
                rtfText = rtfText.Replace("[UH]", currentItemTTData.TT_UpHLouvres);
                rtfText = rtfText.Replace("[UV]", currentItemTTData.TT_UpVLouvres);
                rtfText = rtfText.Replace("[UC]", currentItemTTData.TT_UpCasson);
                rtfText = rtfText.Replace("[PH]", currentItemTTData.TT_PSIpHLouvres);
                rtfText = rtfText.Replace("[PV]", currentItemTTData.TT_PSIpVLouvres);
                rtfText = rtfText.Replace("[RS]", currentItemTTData.TT_Rsh);
                rtfText = rtfText.Replace("[GTOT]", currentItemTTData.TT_FSgTOT);
                rtfText = rtfText.Replace("[TW]", currentItemTTData.TT_Tw);
                rtfText = rtfText.Replace("[TS]", currentItemTTData.TT_Tws);

                // The "*" is appended to Uws only after the earlier tags are replaced. Its tag
                // [WS] is replaced just below.
                if (currentItemTTData.TT_CalcDimStd != 0)
                {
                    currentItemTTData.TT_Uws = currentItemTTData.TT_Uws + "*";
                }

                // Uws is replaced after the "*" was added, so the template shows the marked value.
                rtfText = rtfText.Replace("[WS]", currentItemTTData.TT_Uws);
                rtfText = rtfText.Replace("[DR]", currentItemTTData.TT_DeltaR);

                if (currentItemTTData.TT_CalcDimStd != 0)
                {
                    // Uwm gets the same marker before [WM] is replaced. The item keeps the marked
                    // text after this call.
                    currentItemTTData.TT_Uwm = currentItemTTData.TT_Uwm + "*";
                }

                // Each tag sits inside its own brackets, so no tag is part of another one and the
                // order of these Replace calls does not change the result.
                rtfText = rtfText.Replace("[WM]", currentItemTTData.TT_Uwm);
                rtfText = rtfText.Replace("[PMF]", currentItemTTData.TT_PSImf);
                rtfText = rtfText.Replace("[PTF]", currentItemTTData.TT_PSItf);
                rtfText = rtfText.Replace("[SDU]", currentItemTTData.TT_ScrewsDeltaU);
                rtfText = rtfText.Replace("[AM]", currentItemTTData.TT_Am);
                rtfText = rtfText.Replace("[AT]", currentItemTTData.TT_At);
                rtfText = rtfText.Replace("[LMG]", currentItemTTData.TT_Lmg);
                rtfText = rtfText.Replace("[LTG]", currentItemTTData.TT_Ltg);
                rtfText = rtfText.Replace("[LMF]", currentItemTTData.TT_Lmf);
                rtfText = rtfText.Replace("[LTF]", currentItemTTData.TT_Ltf);
                rtfText = rtfText.Replace("[UMM]", currentItemTTData.TT_UmM);
                rtfText = rtfText.Replace("[UTM]", currentItemTTData.TT_UtM);
                rtfText = rtfText.Replace("[PMG]", currentItemTTData.TT_PSImgM);
                rtfText = rtfText.Replace("[PTG]", currentItemTTData.TT_PSItgM);
            }
            catch (Exception ex)
            {
                // Unlike the other methods, failures here are only logged and not rethrown. The
                // caller gets back whatever part of the text was already replaced.
                LogUtils.WriteLogException("(TTUtils.cs) ReplaceTagsRtfFile - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the folder for the bitmaps extracted from the offer: "bmp" under the configured
        /// temp path, created if needed. If that raises an IOException, it returns "temp\bmp" under
        /// the start path instead, without creating it.
        /// </summary>
        public string GetFullTempPathBitmap()
        {
            // Always replaced by one of the two Path.Combine results before the method returns.
            string sourceBitmapsTempPath = "";

            try
            {
                // TmpPath and StartPath come from the program's ini settings.
                sourceBitmapsTempPath = Path.Combine(DorraLor.Core.FPPro.FPProIni.System.TmpPath, @"bmp");
                // CreateDirectory does nothing when the folder already exists, so repeated calls
                // from readFpItemTT cost little.
                Directory.CreateDirectory(sourceBitmapsTempPath);
            }
            catch (System.IO.IOException ex)
            {
                // Only IOException is caught here. Other exceptions, such as
                // UnauthorizedAccessException, reach the caller. The fallback folder is not
                // created, so a later save into it can still fail.
                sourceBitmapsTempPath = Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, @"temp\bmp");
                FppLogManager.LogManager.WriteLogDebug("DatabaseModel - GetFullTempPathBitmap() " + ex.Message);
            }

            // The caller combines this folder with the eight-digit JobItem file name.
            return sourceBitmapsTempPath;
        }

        #endregion
    }
}
