/*
 * Reads an FPPro XML report and the job's piece data to pick out, for one item label, the fitting
 * or piece entries that belong to a given layer. The two XML methods work in two passes. First
 * they turn the report elements under the chosen openings into lightweight objects. Then they pair
 * those objects with copies of entries already loaded into _fppFIT, _fppLST or _fppLSA for the
 * same item number, and return the copies. Layer "_0" means openings without a layer_ref
 * attribute; their elements are gathered by XMLRecursiveSearch, which does not enter nested
 * openings. The three jid-based methods derive layer names from each piece's layerRef, and every
 * public method logs any exception and returns what it had collected so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DorraLor.Core.FPPro;
using FppLogManager;

namespace FppFileManager
{
    /// <summary>
    /// Class to manipulate (i.e. load, check, etc) FPP file in FIT, LST format
    /// </summary>
    /// <remarks></remarks>
    public partial class FppFileManagerClass
    {

        /// <summary>
        /// Returns the fitting list (from XML file) filtered by layer
        /// </summary>
        /// <param name="filename">FPPro xml report file</param>
        /// <param name="labelItem">Label Item number</param>
        /// <param name="layer">Layer refs</param>
        /// <returns>return the fitting list (from XML file) filtered by layer</returns>
        /// <remarks></remarks>
        public List<FPProItemData> GetFitListFromLayer(string filename, string labelItem, string layer)
        {
            // Created before the try, so a caught exception still returns whatever was added
            // before it, and an empty list comes back when nothing matched.
            List<FPProItemData> ListFitData = new List<FPProItemData>();

            try
            {
                List<FitXmlNeuralObj> LstFitXmlObj = new List<FitXmlNeuralObj>();
                // A missing file skips all work without logging anything, giving an empty result.
                if (File.Exists(filename))
                {
                    // Load reads the whole report into memory; malformed XML throws here and ends
                    // in the catch below with an empty result.
                    XDocument xdoc = XDocument.Load(filename);

                    // Selects every item under lot/job whose label text equals labelItem exactly
                    // (case-sensitive). An item without a label element makes Element("label")
                    // null, and the query then throws when enumerated, which lands in the catch.
                    var myPcs = from lv1 in xdoc.Descendants("lot")
                                from lv2 in lv1.Descendants("job")
                                from lv3 in lv2.Descendants("item")
                                where lv3.Element("label").Value == labelItem
                                select lv3;

                    // Several items sharing the label are each handled, and all their fittings go
                    // into the same LstFitXmlObj.
                    foreach (var myItems in myPcs)
                    {
                        //opening layer 
                        if (layer != "_0")
                        {
                            // Descendants also reaches openings nested inside other openings, so
                            // each opening carrying a layer_ref is tested on its own.
                            var OpLayers = from op in myItems.Descendants("opening")
                                           where op.Attribute("layer_ref") != null
                                           select op;


                            foreach (var myLayer in OpLayers)
                            {
                                // Contains is a substring test, so a layer of "1" also passes
                                // layer_refs such as "1_2" and "2_11".
                                if (myLayer.Attribute("layer_ref").Value.Contains(layer))
                                {
                                    // Descendants collects fittings at any depth under this
                                    // opening, including those inside nested openings. A fitting
                                    // under a nested opening whose layer_ref also passes the test
                                    // is therefore read once for each such opening.
                                    foreach (var myFit in myLayer.Descendants("fitting"))
                                    {
                                        // Each child value is copied as text; an absent child
                                        // leaves the property at the object's default, and that
                                        // default then takes part in the equality match further
                                        // down.
                                        FitXmlNeuralObj myFitXml = new FitXmlNeuralObj();
                                        if (myFit.Element("brand") != null)
                                        {
                                            myFitXml.Brand = myFit.Element("brand").Value.ToString();
                                        }
                                        if (myFit.Element("series") != null)
                                        {
                                            myFitXml.Series = myFit.Element("series").Value.ToString();
                                        }
                                        if (myFit.Element("code") != null)
                                        {
                                            myFitXml.Code = myFit.Element("code").Value.ToString();
                                        }
                                        if (myFit.Element("description") != null)
                                        {
                                            myFitXml.Description = myFit.Element("description").Value.ToString();
                                        }
                                        if (myFit.Element("class") != null)
                                        {
                                            myFitXml.Class = myFit.Element("class").Value.ToString();
                                        }
                                        if (myFit.Element("category") != null)
                                        {
                                            myFitXml.Category = myFit.Element("category").Value.ToString();
                                        }
                                        if (myFit.Element("qty") != null)
                                        {
                                            // Qty stays a raw string here; its integer part is
                                            // parsed only when a loaded entry matches and the
                                            // layer is not "_0".
                                            myFitXml.Qty = myFit.Element("qty").Value.ToString();
                                        }

                                        if (myFit.Element("length") != null)
                                        {
                                            myFitXml.Length = myFit.Element("length").Value.ToString();
                                        }

                                        // Each treatment found overwrites the previous one, so
                                        // with several treatments under one fitting only the last
                                        // in document order is kept.
                                        foreach (var myTre in myFit.Descendants("treatment"))
                                        {
                                            TreatXmlNeuralObj myTreXml = new TreatXmlNeuralObj();
                                            if (myTre.Element("tr_type") != null)
                                            {
                                                myTreXml.TrType = myTre.Element("tr_type").Value.ToString();
                                            }
                                            if (myTre.Element("code") != null)
                                            {
                                                myTreXml.Code = myTre.Element("code").Value.ToString();
                                            }
                                            if (myTre.Element("color_descr") != null)
                                            {
                                                myTreXml.ColorDescr = myTre.Element("color_descr").Value.ToString();
                                            }
                                            if (myTre.Element("code_treat") != null)
                                            {
                                                myTreXml.CodeTreat = myTre.Element("code_treat").Value.ToString();
                                            }
                                            if (myTre.Element("class") != null)
                                            {
                                                myTreXml.Class = myTre.Element("class").Value.ToString();
                                            }
                                            if (myTre.Element("color_rec_id") != null)
                                            {
                                                myTreXml.ColorRecId = myTre.Element("color_rec_id").Value.ToString();
                                            }
                                            if (myTre.Element("treat_rec_id") != null)
                                            {
                                                myTreXml.TreatRecId = myTre.Element("treat_rec_id").Value.ToString();
                                            }
                                            myFitXml.Treatment = myTreXml;
                                        }
                                        // One object is added per fitting element, even when two
                                        // fittings carry identical values, so each of them later
                                        // yields its own matches.
                                        LstFitXmlObj.Add(myFitXml);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //for _0 layer the xml has to have no _ref tag, hence - I specify layer "0"
                            var OpLayers = from op in myItems.Descendants("opening")
                                           where op.Attribute("layer_ref") == null
                                           select op;

                            // Each opening without layer_ref is searched by itself, including
                            // nested openings that also lack the attribute; openings that have one
                            // are never entered in this branch.
                            foreach (var myLayer in OpLayers)
                            {
                                // A fresh list per opening keeps the fittings of different
                                // openings from being added twice when the inner loop runs.
                                List<XElement> xeFittings = new List<XElement>();
                                // first must be true before every search: XMLRecursiveSearch uses
                                // it to step into the starting opening, then clears it so the
                                // search stops at any nested opening.
                                bool first = true;
                                // Example: opening > frame > fitting A next to opening > opening >
                                // fitting B yields only A here. B is picked up when the inner
                                // opening comes round in this loop, if it also lacks layer_ref.
                                XMLRecursiveSearch(myLayer, "fitting", "opening", ref first, ref xeFittings);

                                // Each found fitting is turned into an object exactly as in the
                                // layered branch above.
                                foreach (var myFit in xeFittings)
                                {
                                    FitXmlNeuralObj myFitXml = new FitXmlNeuralObj();
                                    if (myFit.Element("brand") != null)
                                    {
                                        myFitXml.Brand = myFit.Element("brand").Value.ToString();
                                    }
                                    if (myFit.Element("series") != null)
                                    {
                                        myFitXml.Series = myFit.Element("series").Value.ToString();
                                    }
                                    if (myFit.Element("code") != null)
                                    {
                                        myFitXml.Code = myFit.Element("code").Value.ToString();
                                    }
                                    if (myFit.Element("description") != null)
                                    {
                                        myFitXml.Description = myFit.Element("description").Value.ToString();
                                    }
                                    if (myFit.Element("class") != null)
                                    {
                                        myFitXml.Class = myFit.Element("class").Value.ToString();
                                    }
                                    if (myFit.Element("category") != null)
                                    {
                                        myFitXml.Category = myFit.Element("category").Value.ToString();
                                    }
                                    if (myFit.Element("qty") != null)
                                    {
                                        myFitXml.Qty = myFit.Element("qty").Value.ToString();
                                    }

                                    if (myFit.Element("length") != null)
                                    {
                                        myFitXml.Length = myFit.Element("length").Value.ToString();
                                    }

                                    foreach (var myTre in myFit.Descendants("treatment"))
                                    {
                                        TreatXmlNeuralObj myTreXml = new TreatXmlNeuralObj();
                                        if (myTre.Element("tr_type") != null)
                                        {
                                            myTreXml.TrType = myTre.Element("tr_type").Value.ToString();
                                        }
                                        if (myTre.Element("code") != null)
                                        {
                                            myTreXml.Code = myTre.Element("code").Value.ToString();
                                        }
                                        if (myTre.Element("color_descr") != null)
                                        {
                                            myTreXml.ColorDescr = myTre.Element("color_descr").Value.ToString();
                                        }
                                        if (myTre.Element("code_treat") != null)
                                        {
                                            myTreXml.CodeTreat = myTre.Element("code_treat").Value.ToString();
                                        }
                                        if (myTre.Element("class") != null)
                                        {
                                            myTreXml.Class = myTre.Element("class").Value.ToString();
                                        }
                                        if (myTre.Element("color_rec_id") != null)
                                        {
                                            myTreXml.ColorRecId = myTre.Element("color_rec_id").Value.ToString();
                                        }
                                        if (myTre.Element("treat_rec_id") != null)
                                        {
                                            myTreXml.TreatRecId = myTre.Element("treat_rec_id").Value.ToString();
                                        }
                                        myFitXml.Treatment = myTreXml;
                                    }
                                    LstFitXmlObj.Add(myFitXml);
                                }
                            }
                        }
                    }


                    // Loaded fitting entries with the same item number. Convert.ToInt16 runs once
                    // per entry, so with any entries present a label that is not a whole number in
                    // -32768..32767 throws. The method then goes to the catch with an empty
                    // result, since nothing has been added yet.
                    List<FPProItemData> FSFDataList = _fppFIT.FITDataList.Where(x => x.item == Convert.ToInt16(labelItem)).ToList();
                    // The outer loop runs over report fittings and the inner over loaded entries,
                    // so the result follows report order. A fitting that matches several entries
                    // adds one copy of each.
                    foreach (FitXmlNeuralObj myFitXml in LstFitXmlObj)
                    {
                        // Each report fitting takes its own copies of the loaded entries, so the
                        // loaded entries keep their quantity and length.
                        foreach (FPProItemData myFSF in FSFDataList.Select(x => new FPProItemData(x)))
                        {
                            // All nine values must be equal as strings: case-sensitive, with null
                            // equal only to null. The loaded treatment's name, description and
                            // color are compared with the report treatment's tr_type, color_descr
                            // and code.
                            if (myFitXml.Brand == myFSF.brand &&
                                myFitXml.Series == myFSF.series &&
                                myFitXml.Code == myFSF.code &&
                                myFitXml.Description == myFSF.Description &&
                                myFitXml.Class == myFSF.classe &&
                                myFitXml.Category == myFSF.category &&
                                myFitXml.Treatment.TrType == myFSF.treatment.name &&
                                myFitXml.Treatment.ColorDescr == myFSF.treatment.description &&
                                myFitXml.Treatment.Code == myFSF.treatment.color)
                            {
                                // Only layered fittings take quantity and length from the report;
                                // for "_0" the copy keeps the loaded values.
                                if (layer != "_0")
                                {
                                    if (!string.IsNullOrEmpty(myFitXml.Qty))
                                    {
                                        // Keeps the text before the first '.', so "3.000" gives 3
                                        // and "12" stays 12. A value starting with '.' such as
                                        // ".5" has IndexOf 0, so the whole string is kept and
                                        // fails to parse; the method then ends in the catch,
                                        // keeping the matches added before it.
                                        myFSF.quantity = Convert.ToInt32(myFitXml.Qty.Substring(0, myFitXml.Qty.IndexOf('.') > 0 ? myFitXml.Qty.IndexOf('.') : myFitXml.Qty.Length));
                                    }

                                    if (!string.IsNullOrEmpty(myFitXml.Qty))
                                    {
                                        // multiply and FMultiply get the same integer part as
                                        // quantity; for multiply a negative value or one above
                                        // 65535 throws OverflowException.
                                        myFSF.multiply = Convert.ToUInt16(myFitXml.Qty.Substring(0, myFitXml.Qty.IndexOf('.') > 0 ? myFitXml.Qty.IndexOf('.') : myFitXml.Qty.Length));
                                        myFSF.FMultiply = Convert.ToDouble(myFitXml.Qty.Substring(0, myFitXml.Qty.IndexOf('.') > 0 ? myFitXml.Qty.IndexOf('.') : myFitXml.Qty.Length));
                                    }

                                    if (!string.IsNullOrEmpty(myFitXml.Length))
                                    {
                                        // Length is parsed whole with the current culture, so
                                        // "1250.5" reads as 1250.5 only where '.' is the decimal
                                        // separator.
                                        myFSF.length = Convert.ToDouble(myFitXml.Length);
                                    }
                                }
                                // Every matching copy is added, whether or not its values were
                                // updated above.
                                ListFitData.Add(myFSF);
                            }
                        }
                    }
                }
            }
            catch (Exception myex)
            {
                // Only the exception message is written to the log, not the stack trace.
                LogManager.WriteLogException("GetFitListFromLayer EXCEPTION - " + myex.Message);
            }
            return ListFitData;
        }

        /// <summary>
        /// Returns the list of _Layers_ using jid (SAX)
        /// </summary>
        /// <param name="itemID">ID of the Item</param>
        /// <returns>Returns the list of _Layers_ using jid (SAX)</returns>
        /// <remarks></remarks>
        public List<string> GetLayersList(int itemID)
        {
            List<string> ListMl = new List<string>();

            try
            {
                // Reads all pieces of item itemID for the job held in _jobName; ToList
                // materialises them before the loop.
                List<FPProJidPieceData> LstPieceData = FPProJidReader.GetItemPieces(_jobName, itemID).ToList();
                foreach (var piece in LstPieceData)
                {
                    // Pieces without a layerRef add no layer.
                    if (!string.IsNullOrEmpty(piece.layerRef))
                    {
                        // Takes the text after the first underscore: "3_2" gives "2", "_0" gives
                        // "0" and "3_2_1" gives "2". A layerRef with no underscore has no second
                        // part, so indexing throws and the method returns the layers gathered so
                        // far.
                        string layer = piece.layerRef.Split('_')[1];
                        // Keeps the layers in first-seen order without duplicates.
                        if (!ListMl.Contains(layer))
                        {
                            ListMl.Add(layer);
                        }
                    }
                }
            }
            catch (Exception myex)
            {
                LogManager.WriteLogException("GetLayersList EXCEPTION - " + myex.Message);
            }

            return ListMl;
        }

        /// <summary>
        /// Returns the list of _Layers_ using jid (SAX)
        /// </summary>
        /// <param name="itemID">ID of the Item</param>
        /// <param name="pieceID">ID of the Piece (CLASSIC ID)</param>
        /// <returns>Returns the list of _Layers_ using jid (SAX)</returns>
        /// <remarks></remarks>
        public List<string> GetMLayersList(int itemID, string pieceID)
        {
            List<string> ListMl = new List<string>();

            try
            {
                // Same piece source as GetLayersList.
                List<FPProJidPieceData> LstPieceData = FPProJidReader.GetItemPieces(_jobName, itemID).ToList();
                foreach (var piece in LstPieceData)
                {
                    // pieceID is matched exactly and case-sensitively against each piece's
                    // oldIdCode; a null pieceID throws here and leaves an empty list.
                    if (pieceID.Equals(piece.oldIdCode))
                    {
                        // The whole layerRef is added unsplit, including null or empty values, and
                        // duplicates appear when several pieces share the ID.
                        ListMl.Add(piece.layerRef);
                    }
                }
            }
            catch (Exception myex)
            {
                LogManager.WriteLogException("GetLayersList EXCEPTION - " + myex.Message);
            }

            return ListMl;
        }


        /// <summary>
        /// Returns the list of _Opening Layer/Mounting Layer_ using jid (SAX)
        /// </summary>
        /// <param name="itemID">ID of the Item</param>
        /// <returns>Returns the list of _Opening Layer/Mounting Layer_ using jid (SAX)</returns>
        /// <remarks></remarks>
        public List<string> GetOpeningMLList(int itemID)
        {
            List<string> ListMl = new List<string>();

            try
            {
                // Same piece source as GetLayersList.
                List<FPProJidPieceData> LstPieceData = FPProJidReader.GetItemPieces(_jobName, itemID).ToList();
                foreach (var piece in LstPieceData)
                {
                    if (!string.IsNullOrEmpty(piece.layerRef))
                    {
                        // Takes the text before the first underscore: "3_2" gives "3", "_0" gives
                        // an empty string, and a layerRef without an underscore is kept whole.
                        // This index always exists, so unlike GetLayersList this split never
                        // throws.
                        string layer = piece.layerRef.Split('_')[0];
                        // Duplicates are dropped while first-seen order is kept, as in
                        // GetLayersList.
                        if (!ListMl.Contains(layer))
                        {
                            ListMl.Add(layer);
                        }
                    }
                }
            }
            catch (Exception myex)
            {
                LogManager.WriteLogException("GetOpeningMLList EXCEPTION - " + myex.Message);
            }


            return ListMl;
        }

        /// <summary>
        /// Returns the list of LSTA LSTI (from XML file) filtered by layer
        /// </summary>
        /// <param name="filename">FPPro xml report file</param>
        /// <param name="labelItem">Label of the Item</param>
        /// <param name="layer">Layer refs</param>
        /// <returns>Returns the list of LSTA LSTI (from XML file) filtered by layer</returns>
        /// <remarks>Note: THIS METHOD IS USED ONLY IN LSTX REPORTING SYSTEM</remarks>
        public List<FPProItemData> GetPieceListFromLayer(string filename, string labelItem, string layer)
        {
            // Created before the try, so a caught exception still returns the pieces matched
            // before it.
            List<FPProItemData> ListPieceDataWLayer = new List<FPProItemData>();

            try
            {
                List<PieceXmlNeuralObj> LstPieceXmlObj = new List<PieceXmlNeuralObj>();
                // A missing file gives an empty result without a log entry.
                if (File.Exists(filename))
                {
                    XDocument xdoc = XDocument.Load(filename);
                    // The item selection is the same as in GetFitListFromLayer, including the
                    // throw for an item with no label.
                    var myPcs = from lv1 in xdoc.Descendants("lot")
                                from lv2 in lv1.Descendants("job")
                                from lv3 in lv2.Descendants("item")
                                where lv3.Element("label").Value == labelItem
                                select lv3;

                    foreach (var myItems in myPcs)
                    {
                        //opening layer 
                        if (layer != "_0")
                        {
                            var OpLayers = from op in myItems.Descendants("opening")
                                           where op.Attribute("layer_ref") != null
                                           select op;


                            foreach (var myLayer in OpLayers)
                            {
                                // The same substring test on layer_ref as for fittings.
                                if (myLayer.Attribute("layer_ref").Value.Contains(layer))
                                {
                                    // Descendants reaches pieces under nested openings as well, at
                                    // any depth.
                                    foreach (var myPiece in myLayer.Descendants("piece"))
                                    {
                                        PieceXmlNeuralObj myPieceXml = new PieceXmlNeuralObj();
                                        // ClassicID is the only value used in the match below; the
                                        // other values read here take no part in it.
                                        if (myPiece.Element("classic_id") != null)
                                        {
                                            myPieceXml.ClassicID = myPiece.Element("classic_id").Value.ToString();
                                        }
                                        if (myPiece.Element("unique_id") != null)
                                        {
                                            myPieceXml.UniqueID = myPiece.Element("unique_id").Value.ToString();
                                        }

                                        foreach (var myTre in myLayer.Descendants("treatment"))
                                        {
                                            TreatXmlNeuralObj myTreXml = new TreatXmlNeuralObj();
                                            if (myPiece.Element("tr_type") != null)
                                            {
                                                myTreXml.TrType = myPiece.Element("tr_type").Value.ToString();
                                            }
                                            if (myPiece.Element("code") != null)
                                            {
                                                myTreXml.Code = myPiece.Element("code").Value.ToString();
                                            }
                                            if (myPiece.Element("color_descr") != null)
                                            {
                                                myTreXml.ColorDescr = myPiece.Element("color_descr").Value.ToString();
                                            }
                                            if (myPiece.Element("code_treat") != null)
                                            {
                                                myTreXml.CodeTreat = myPiece.Element("code_treat").Value.ToString();
                                            }
                                            if (myPiece.Element("class") != null)
                                            {
                                                myTreXml.Class = myPiece.Element("class").Value.ToString();
                                            }
                                            if (myPiece.Element("color_rec_id") != null)
                                            {
                                                myTreXml.ColorRecId = myPiece.Element("color_rec_id").Value.ToString();
                                            }
                                            if (myPiece.Element("treat_rec_id") != null)
                                            {
                                                myTreXml.TreatRecId = myPiece.Element("treat_rec_id").Value.ToString();
                                            }
                                            myPieceXml.Treatment = myTreXml;
                                        }
                                        LstPieceXmlObj.Add(myPieceXml);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //for _0 layer the xml has to have no _ref tag, hence - I specify layer "0"
                            var OpLayers = from op in myItems.Descendants("opening")
                                           where op.Attribute("layer_ref") == null
                                           select op;

                            // Each opening without layer_ref is searched on its own, as in the
                            // fitting branch.
                            foreach (var myLayer in OpLayers)
                            {
                                List<XElement> xePieces = new List<XElement>();
                                // Reset before each search so the starting opening is entered and
                                // nested openings stop the search.
                                bool first = true;
                                // The same bounded search as for fittings, here collecting piece
                                // elements.
                                XMLRecursiveSearch(myLayer, "piece", "opening", ref first, ref xePieces);

                                foreach (var myPcs2 in xePieces)
                                {
                                    PieceXmlNeuralObj myPieceXml = new PieceXmlNeuralObj();
                                    if (myPcs2.Element("classic_id") != null)
                                    {
                                        myPieceXml.ClassicID = myPcs2.Element("classic_id").Value.ToString();
                                    }
                                    if (myPcs2.Element("unique_id") != null)
                                    {
                                        myPieceXml.UniqueID = myPcs2.Element("unique_id").Value.ToString();
                                    }

                                    foreach (var myTre in myLayer.Descendants("treatment"))
                                    {
                                        TreatXmlNeuralObj myTreXml = new TreatXmlNeuralObj();
                                        if (myPcs2.Element("tr_type") != null)
                                        {
                                            myTreXml.TrType = myPcs2.Element("tr_type").Value.ToString();
                                        }
                                        if (myPcs2.Element("code") != null)
                                        {
                                            myTreXml.Code = myPcs2.Element("code").Value.ToString();
                                        }
                                        if (myPcs2.Element("color_descr") != null)
                                        {
                                            myTreXml.ColorDescr = myPcs2.Element("color_descr").Value.ToString();
                                        }
                                        if (myPcs2.Element("code_treat") != null)
                                        {
                                            myTreXml.CodeTreat = myPcs2.Element("code_treat").Value.ToString();
                                        }
                                        if (myPcs2.Element("class") != null)
                                        {
                                            myTreXml.Class = myPcs2.Element("class").Value.ToString();
                                        }
                                        if (myPcs2.Element("color_rec_id") != null)
                                        {
                                            myTreXml.ColorRecId = myPcs2.Element("color_rec_id").Value.ToString();
                                        }
                                        if (myPcs2.Element("treat_rec_id") != null)
                                        {
                                            myTreXml.TreatRecId = myPcs2.Element("treat_rec_id").Value.ToString();
                                        }
                                        myPieceXml.Treatment = myTreXml;
                                    }
                                    LstPieceXmlObj.Add(myPieceXml);
                                }
                            }
                        }
                    }



                    // Candidates come from two loaded lists, _fppLST first and then _fppLSA, so
                    // for one report piece the _fppLST matches come first.
                    List<FPProItemData> FSFDataList = new List<FPProItemData>();
                    // Convert.ToInt16 on the label behaves as in GetFitListFromLayer: a
                    // non-numeric or out-of-range label throws once the list has entries.
                    FSFDataList.AddRange(_fppLST.LSTADataList.Where(x => x.item == Convert.ToInt16(labelItem)).ToList());
                    FSFDataList.AddRange(_fppLSA.LSTADataList.Where(x => x.item == Convert.ToInt16(labelItem)).ToList());
                    foreach (PieceXmlNeuralObj myPieceXml in LstPieceXmlObj)
                    {
                        // Copies are used, so setting quantity below leaves the loaded entries
                        // unchanged.
                        foreach (FPProItemData myFSA in FSFDataList.Select(x => new FPProItemData(x)))
                        {
                            // classic_id must equal id exactly; a piece whose ID appears in both
                            // loaded lists yields two entries.
                            if (myPieceXml.ClassicID == myFSA.id)
                            {
                                // Each matched piece counts as one, whatever quantity the loaded
                                // entry had.
                                myFSA.quantity = 1;

                                // Nothing else about the copy is taken from the report; only its
                                // quantity differs from the loaded entry.
                                ListPieceDataWLayer.Add(myFSA);
                            }
                        }
                    }
                }
            }
            catch (Exception myex)
            {
                LogManager.WriteLogException("GetPieceListFromLayer EXCEPTION - " + myex.Message);
            }

            return ListPieceDataWLayer;
        }

        /// <summary>
        /// Recursively search an element into XML
        /// </summary>
        /// <param name="_objXElement">main XML Element</param>
        /// <param name="_strFindXName">element to search</param>
        /// <param name="_strStopXName">element to stop search; for example: find ALL fitting elements until opening element is found</param>
        /// <param name="bSelf">need this first time since start is from opening and stops at opening</param>
        /// <param name="_lsOfXElementsFound">list that collects the elements found</param>
        /// <remarks></remarks>
        private static void XMLRecursiveSearch(XElement _objXElement, string _strFindXName, string _strStopXName, ref bool bSelf, ref List<XElement> _lsOfXElementsFound)
        {
            try
            {
                // A null element, an empty search name or a null list makes the call do nothing.
                if (_objXElement != null && !string.IsNullOrEmpty(_strFindXName) && _lsOfXElementsFound != null)
                {
                    // The stop element is neither collected nor entered, unless it is the element
                    // the search started from.
                    if (_objXElement.Name == XName.Get(_strStopXName) && !bSelf)
                    {
                        return;
                    }
                    else
                    {
                        // bSelf is shared by ref through the whole recursion. Clearing it on the
                        // first visited element, the start, makes every later stop element end its
                        // branch, which is why callers must reset it before each new search.
                        bSelf = false; //not need to repeat that test again; to only search and stop next element

                        // A found element is collected and not entered, so a fitting nested inside
                        // another fitting is not returned separately.
                        if (_objXElement.Name == XName.Get(_strFindXName))
                        {
                            _lsOfXElementsFound.Add(_objXElement);
                        }
                        else
                        {
                            // The walk is depth-first over child elements in document order, so
                            // results come out in the order they appear in the XML, and recursion
                            // goes as deep as the element nesting.
                            foreach (var XE in _objXElement.Elements())
                            {
                                // The same list and flag are passed down, so every level adds to
                                // one shared result.
                                XMLRecursiveSearch(XE, _strFindXName, _strStopXName, ref bSelf, ref _lsOfXElementsFound);
                            }
                        }
                    }
                }
            }
            catch (Exception myex)
            {
                // Each call has its own try. An exception, for example from a null stop name
                // passed to XName.Get, is logged at the level where it occurs, and the parent call
                // carries on with the next sibling.
                LogManager.WriteLogException("XMLRecursiveSearch EXCEPTION - " + myex.Message);
            }
        }

    }
}
