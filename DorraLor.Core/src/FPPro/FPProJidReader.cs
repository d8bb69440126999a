/*
 * Reads a job's binary .dlj file and turns the pieces of one item into GraphicsPath shapes, or
 * writes layer references back into caller-supplied item records. The reading methods open the
 * file through GetReader, parse the version header into the shared static _verNum, skip to the
 * item table and walk the item records. JidReader then decodes piece records whose layout depends
 * on that version, so the header must always be read first. Geometry methods filter pieces by
 * type, bounding box and code, gather them in a JobProductionItemComponentCollection, and pass it
 * to a SetDataSource variant that flips Y and shifts the paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing;
using DorraLor.Core.FPPro.Jid;

namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// All callers share _jobPath and _verNum. Every method that reads a header overwrites _verNum,
    /// and the piece decoding later in the same call depends on that value.
    /// </summary>
    public static class FPProJidReader
    {
        /// <summary>
        /// Root folder holding one subfolder per job; GetReader combines it with the job name. It
        /// is set by the static constructor and by SetJobPath.
        /// </summary>
        private static string _jobPath;
        /// <summary>
        /// Integer taken from the last four characters of the version header by the most recent
        /// header read. JidReader's piece decoding and ReadItemPiecesFromCode branch on it: below
        /// 5, exactly 5, or above 5.
        /// </summary>
        private static int _verNum;
        #region Constructors

        /// <summary>
        /// Runs once before the class is first used. Throwing here makes the runtime wrap the
        /// exception in a TypeInitializationException, and every later access to the class throws
        /// again. An empty configured job path therefore disables this reader for the rest of the
        /// process.
        /// </summary>
        static FPProJidReader()
        {

            _jobPath = ".\\";
            _verNum = 0;
            _jobPath = FPProIni.System.JobPath;

            if (_jobPath.Length == 0)
            {
                throw new ApplicationException("Job Path Not Found");
            }
        }

        /// <summary>
        /// Changes the root for all later reads and passes the same path to NcListManager. The NC
        /// lookups in SaveJobItemAll and ReadItemPiecesFromCode then use the same folder as the
        /// .dlj file.
        /// </summary>
        public static void SetJobPath(string jobPath)
        {
            _jobPath = jobPath;
            NcListManager.SetJobPath(_jobPath);
        }
        #endregion

        #region Methods

        #region Piece Methods

        /// <summary>
        /// Builds &lt;jobPath&gt;\&lt;job&gt;\&lt;job&gt;.dlj; with the default ".\" and job "J1"
        /// this gives ".\J1\J1.dlj". Returns null when the file is absent and leaves the response
        /// to the caller, which may return null or throw. The returned reader owns the opened
        /// FileStream, and closing the reader closes the file.
        /// </summary>
        private static JidReader GetReader(string job)
        {
            string filename = Path.Combine(_jobPath, job + "\\" + job + ".dlj");
            if (File.Exists(filename))
            {
                // GetReader passes false, so the piece layout is chosen by _verNum alone and not
                // by the short JID layout.
                return new JidReader(new FileStream(filename, FileMode.Open, FileAccess.Read), false);
            }

            return null;
        }



        /// <summary>
        /// Returns the decoded pieces of the item whose id matches. It returns null when the file
        /// is missing or no item has that id. The bodies of non-matching items are skipped without
        /// being decoded.
        /// </summary>
        public static FPProJidPieceData[] GetItemPieces(string job, int id)
        {
            // The job name is checked before any file access, so a null or empty name never
            // reaches Path.Combine.
            if (string.IsNullOrEmpty(job))
            {
                throw new ArgumentException("Job name is not valid", "job");
            }

            JidReader reader = null;
            try
            {
                reader = GetReader(job);
                if (reader == null)
                {
                    return null;
                }

                // The version field is 17 bytes long. The last four characters of its text, read
                // up to the first zero byte, are parsed as the version; text ending in "0006"
                // gives 6. Fewer than four characters makes Substring throw, and non-digits make
                // Convert.ToInt32 throw.
                string version = reader.ReadString(17);
                _verNum = Convert.ToInt32(version.Substring(version.Length - 4, 4));
                
                int nItems = reader.ReadUInt16();

                // Skips the rest of the 272-byte file header. After the 17 version bytes and 2
                // count bytes, 253 bytes remain: the 100-byte description, the 13-byte code and
                // the 140 reserved bytes that ReadMain would consume.
                reader.Position += 253;

                for (int i = 0; i < nItems; i++)
                {
                    // ReadItem consumes a fixed 255-byte record. The loop treats dataSize as the
                    // length of the item body that follows, so adding dataSize lands on the next
                    // record.
                    FPProJidItemData item = reader.ReadItem();
                    if (item.id == id)
                    {
                        // Each item vertex is two doubles, or 16 bytes, so 4 vertices skip 64
                        // bytes. After the skip the stream sits at the first piece record.
                        reader.Position += (item.nVertix * 16);
                        return reader.ReadItemPieces(item.nPieces);
                    }
                    else
                    {
                        reader.Position += item.dataSize;
                    }
                }
            }
            catch (Exception) { throw new Exception(); }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return null;
        }


        /// <summary>
        /// Walks the items the same way as GetItemPieces, with two differences: a missing file
        /// throws, and the matching item's pieces append layer references to the entries of
        /// ListItemData instead of being returned. When no item has the id, nothing changes and the
        /// method returns normally.
        /// </summary>
        public static void GetItemPiecesFromId(string job, int id, ref List<FPProItemData> ListItemData)
        {
            if (string.IsNullOrEmpty(job))
            {
                throw new ArgumentException("Job name is not valid", "job");
            }

            JidReader reader = null;
            try
            {
                reader = GetReader(job);
                if (reader == null)
                {
                    throw new Exception(string.Format("GetItemPiecesFromId -> JidReader.GetReader({0}) error",
                        job));
                }

                string version = reader.ReadString(17);
                _verNum = Convert.ToInt32(version.Substring(version.Length - 4, 4));

                int nItems = reader.ReadUInt16();

                reader.Position += 253;

                for (int i = 0; i < nItems; i++)
                {
                    FPProJidItemData item = reader.ReadItem();
                    if (item.id == id)
                    {
                        reader.Position += (item.nVertix * 16);
                        reader.ReadItemPiecesFromCode(item.nPieces, ref ListItemData, job, id);
                        return;
                    }
                    else
                    {
                        reader.Position += item.dataSize;
                    }

                }
            }
            catch (Exception e) { throw e; }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return;
        }



        /// <summary>
        /// Reports whether the file version is above 5. Only those versions carry the 10-byte layer
        /// reference field in piece records. The call leaves _verNum set to the version, and a
        /// missing file throws.
        /// </summary>
        public static bool IsDLJVersionOk(string job)
        {
            bool flag = false;
            if (string.IsNullOrEmpty(job))
            {
                throw new ArgumentException("Job name is not valid", "job");
            }

            JidReader reader = null;
            try
            {
                reader = GetReader(job);
                if (reader == null)
                {
                    throw new Exception(string.Format("IsDLJVersionOk -> JidReader.GetReader({0}) error",
                        job));
                }

                string version = reader.ReadString(17);
                _verNum = Convert.ToInt32(version.Substring(version.Length - 4, 4));

                // Version 5 itself gives false.
                if (_verNum > 5)
                {
                    flag = true;
                }

                return flag;
                
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        #endregion

        #region Item Methods

        #region Compatibility Methods

        /// <summary>
        /// Get all the items in a job
        /// </summary>
        /// <param name="job">The name of the job</param>
        /// <returns>Array containing all the loaded items</returns>
        public static FPProJidItemData[] GetItemsData(string job)
        {
            if (string.IsNullOrEmpty(job))
            {
                throw new ArgumentException("Job name is not valid", "job");
            }

            JidReader reader = GetReader(job);
            try
            {
                string version = reader.ReadString(17);
                _verNum = Convert.ToInt32(version.Substring(version.Length - 4, 4));

                int nItems = reader.ReadUInt16();
                List<FPProJidItemData> items = new List<FPProJidItemData>(nItems);

                reader.Position += 253;

                for (int i = 0; i < nItems; i++)
                {
                    // In each item body the vertices come before the pieces, and these two reads
                    // must follow that order.
                    FPProJidItemData item = reader.ReadItem();
                    item.vertix = reader.ReadItemVertix(item.nVertix);
                    item.pieces = reader.ReadItemPieces(item.nPieces);
                    items.Add(item);
                }

                return items.ToArray();
            }
            finally
            {
                reader.Close();
            }
        }


        /// <summary>
        /// Save the job item component
        /// </summary>
        /// <param name="Name"> is name of job</param>
        /// <param name="ID"> is piece id</param>
        /// <param name="ListItemData"> is FPProItemData type</param>
        /// <param name="NodeCode"> is the array of node codes</param>
        public static GraphicsPath SaveJobItemComponent(string Name, int ID, List<FPProItemData> ListItemData, int[] NodeCode)
        {
            // Builds one outline path from the pieces whose code equals an entry's barCode and
            // whose nodeCode is in NodeCode. The first pass measures a bounding box over those
            // pieces. The second pass decides, piece by piece, whether to keep it and copies its
            // vertices into components.
            JobProductionItemComponentCollection item = new JobProductionItemComponentCollection();
            List<string> codeList = new List<string>();
            Double minX, minY;
            // The box starts inverted at ±1e15, so the first measured vertex sets both bounds. If
            // no piece matches, the box stays inverted and every vertex fails the inside test
            // below.
            minX = minY = 1e+15;
            Double maxX, maxY;
            maxX = maxY = -1e+15;
            FPProJidPieceData[] listPiece = FPProJidReader.GetItemPieces(Name, ID);
            // A missing job file makes GetItemPieces return null and this method then returns
            // null.
            if (listPiece == null)
            {
                return null;
            }
            // Only vertices of pieces that match both an item barCode and a NodeCode value widen
            // the box. A piece matched several times is measured again, which does not change the
            // result.
            foreach (FPProJidPieceData piece in listPiece)
            {
                foreach (FPProItemData itemList in ListItemData)
                {
                    if (itemList.barCode == piece.code.ToString())
                    {
                        for (int i = 0; i < NodeCode.Length; i++)
                        {
                            JobProductionItemComponentPoint[] iPoints = new JobProductionItemComponentPoint[piece.vertix.Length];
                            for (int k = 0; k < iPoints.Length; k++)
                            {
                                if (piece.nodeCode == NodeCode[i])
                                {
                                    if (piece.vertix[k].x > maxX)
                                    {
                                        maxX = piece.vertix[k].x;
                                    }

                                    if (piece.vertix[k].x < minX)
                                    {
                                        minX = piece.vertix[k].x;
                                    }

                                    if (piece.vertix[k].y > maxY)
                                    {
                                        maxY = piece.vertix[k].y;
                                    }

                                    if (piece.vertix[k].y < minY)
                                    {
                                        minY = piece.vertix[k].y;
                                    }
                                }

                            }
                        }


                    }
                }
            }

            foreach (FPProJidPieceData piece in listPiece)
            {
                JobType jtype = JobType.Unknown;
                // Type codes map as follows: 0 to Piece, 1 to Glass, 2 to Panel, 5 to FittingLine
                // and 6 to FittingDash. Any other code stays Unknown, and the piece is dropped.
                switch (piece.type)
                {
                    case 0:
                        jtype = JobType.Piece;
                        break;

                    case 1:
                        jtype = JobType.Glass;
                        break;

                    case 2:
                        jtype = JobType.Panel;
                        break;

                    case 5:
                        jtype = JobType.FittingLine;
                        break;

                    case 6:
                        jtype = JobType.FittingDash;
                        break;

                    default:
                        break;

                }
                // destroyFlag ends at 1 only when every vertex lies inside the box. The first
                // vertex outside resets it to 0 and stops the loop, and a piece with no vertices
                // keeps 0. With a box of x 0..1000, vertices at x 10 and 1200 set 1 and then 0.
                int destroyFlag = 0;
                if (jtype != JobType.Unknown)
                {
                    JobProductionItemComponent itemPiece = new JobProductionItemComponent();
                    itemPiece.Type = jtype;

                    JobProductionItemComponentPoint[] points = new JobProductionItemComponentPoint[piece.vertix.Length];

                    for (int j = 0; j < points.Length; j++)
                    {

                        if (piece.vertix[j].y >= minY
                            && piece.vertix[j].y <= maxY
                            && piece.vertix[j].x >= minX
                            && piece.vertix[j].x <= maxX)
                        {
                            points[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                            destroyFlag = 1;
                        }
                        else
                        {
                            destroyFlag = 0;
                            break;
                        }
                        
                    }
                    // A piece is kept unless it is a fitting lying wholly inside the box. Pieces,
                    // glass and panels always go on to code matching. Fittings go on only when a
                    // vertex lies outside the box or they have no vertices.
                    if (destroyFlag != 1 || (jtype != JobType.FittingLine && jtype != JobType.FittingDash))
                    { 
                        foreach (FPProItemData itemList in ListItemData)
                        {
                            if (itemList.barCode == piece.code.ToString())
                            {
                                // Each NodeCode value equal to the piece's nodeCode adds the same
                                // component object again. Duplicate node codes, or two matching
                                // entries, therefore put it in the collection several times. Its
                                // layerRef ends as the last matching entry's value.
                                for (int i = 0; i < NodeCode.Length; i++)
                                {
                                    if (piece.nodeCode == NodeCode[i])
                                    {
                                        codeList.Add(itemList.barCode);
                                        itemPiece.AddCode(itemList.barCode);
                                        itemPiece.layerRef = itemList.LayerRef;
                                        JobProductionItemComponentPoint[] pieceLayers = new JobProductionItemComponentPoint[piece.vertix.Length];
                                        for (int j = 0; j < pieceLayers.Length; j++)
                                        {
                                            pieceLayers[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                                        }


                                        itemPiece.SetPoints(pieceLayers);
                                        item.Items.Add(itemPiece);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The collection here is never null, so SetDataSource returns a path even when no
            // piece was added.
            return FPProJidReader.SetDataSource(item, false);
        }

        /// <summary>
        /// Save the multilayer data in FPProItemData
        /// </summary>
        /// <param name="jobName">Job name</param>
        /// <param name="itemId">Item Id</param>
        /// <param name="ListItemData">Interface FPProItemData</param>
        public static void SetMultilayerData(string jobName, int itemId, ref List<FPProItemData> ListItemData)
        {
            try
            {
                // Exceptions from GetItemPiecesFromId, including a missing file, propagate to the
                // caller.
                FPProJidReader.GetItemPiecesFromId(jobName, itemId, ref ListItemData);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Set all the pieces ine the current item
        /// </summary>
        /// <param name="job"> is job name</param>
        /// <param name="itemId"> is id of the selected item</param>
        /// <param name="ListItemData"> is interface FPProItemData</param>
        /// <param name="pieceID">Piece barcode</param>
        public static List<GraphicsPath> SaveJobItemAll(string job, int itemId, List<FPProItemData> ListItemData, string pieceID, string selectedLayer)
        {
            // Measures a bounding box over all piece vertices. Each typed piece is then matched to
            // ListItemData by its old code with characters 9 and 10 removed and filtered by
            // selectedLayer. The result goes to SetHighlightDataSource together with pieceID.
            try
            {
                List<GraphicsPath> pBox = new List<GraphicsPath>();
                JobProductionItemComponentCollection collectionPieces = new JobProductionItemComponentCollection();
                List<string> codeList = new List<string>();
                string compID = string.Empty;
                List<NcList> ncList = null;
                Double minX, minY;
                minX = minY = 1e+15;
                Double maxX, maxY;
                maxX = maxY = -1e+15;
                FPProJidPieceData[] listPiece = null;
                try
                {
                    // GetItemPieces returns null for a missing file or an unknown id. This method
                    // then returns null rather than an empty list.
                    listPiece = FPProJidReader.GetItemPieces(job, itemId);
                    if (listPiece == null)
                    {
                        return null;
                    }
                }
                catch (Exception) { throw new Exception("Errore nella GetItemPieces"); }

                string newCompressCode = string.Empty;
                // Unlike SaveJobItemComponent, the box covers every vertex of every piece. It is
                // recomputed once per ListItemData entry, so with an empty list it stays inverted;
                // no piece is matched in that case anyway.
                foreach (FPProJidPieceData piece in listPiece)
                {
                    foreach (FPProItemData itemList in ListItemData)
                    {
                        JobProductionItemComponentPoint[] iPoints = new JobProductionItemComponentPoint[piece.vertix.Length];
                        for (int k = 0; k < iPoints.Length; k++)
                        {
                            if (piece.vertix[k].x > maxX)
                            {
                                maxX = piece.vertix[k].x;
                            }

                            if (piece.vertix[k].x < minX)
                            {
                                minX = piece.vertix[k].x;
                            }

                            if (piece.vertix[k].y > maxY)
                            {
                                maxY = piece.vertix[k].y;
                            }

                            if (piece.vertix[k].y < minY)
                            {
                                minY = piece.vertix[k].y;
                            }
                        }
                    }

                }

                foreach (FPProJidPieceData piece in listPiece)
                {
                    JobType jtype = JobType.Unknown;
                    switch (piece.type)
                    {
                        case 0:
                            jtype = JobType.Piece;
                            break;

                        case 1:
                            jtype = JobType.Glass;
                            break;

                        case 2:
                            jtype = JobType.Panel;
                            break;

                        case 5:
                            jtype = JobType.FittingLine;
                            break;

                        case 6:
                            jtype = JobType.FittingDash;
                            break;

                        default:
                            break;

                    }

                    if (jtype != JobType.Unknown)
                    {
                        JobProductionItemComponent itemPiece = new JobProductionItemComponent();
                        itemPiece.Type = jtype;
                        JobProductionItemComponentPoint[] points = new JobProductionItemComponentPoint[piece.vertix.Length];
                        for (int j = 0; j < points.Length; j++)
                        {
                            if (piece.vertix[j].y >= minY
                                && piece.vertix[j].y <= maxY
                                && piece.vertix[j].x >= minX
                                && piece.vertix[j].x <= maxX)
                            {
                                points[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                            }
                            else
                            {
                                break;
                            }

                        }
                        foreach (FPProItemData itemList in ListItemData)
                        {
                            // The NC list is looked up by the piece's full oldIdCode once for each
                            // list entry. The CompressedCode of its first entry becomes compID.
                            ncList = NcListManager.GetListFromNC(job, piece.oldIdCode);
                            if (ncList != null && ncList.Count > 0)
                            {
                                compID = ncList[0].CompressedCode;
                            }
                            string persistentCode = string.Empty;
                            string listCode = string.Empty;
                            if (!string.IsNullOrEmpty(piece.oldIdCode))
                            {
                                // remove index and state bytes
                                persistentCode = piece.oldIdCode.Remove(9, 2);
                                // Remove(9, 2) needs at least 11 characters; a 17-character code
                                // becomes 15, so "123456789AB012345" becomes "123456789012345".
                                // Only in that case, and when compID has 8 or more characters, is
                                // every occurrence of the first 8 characters replaced by compID's
                                // first 8.
                                if (!string.IsNullOrEmpty(compID) && compID.Length >= 8 && persistentCode.Length == 15)
                                {
                                    persistentCode = persistentCode.Replace(persistentCode.Substring(0, 8), compID.Substring(0, 8));
                                }

                                // The entry's id is reduced the same way, so it also needs at
                                // least 11 characters, or Remove throws.
                                listCode = itemList.id.Remove(9, 2);
                            }
                            else if (jtype == JobType.FittingDash || jtype == JobType.FittingLine)
                            {
                                // A fitting with no old code skips matching. It is added with all
                                // its vertices and no code or layer, and the break ends the entry
                                // loop. Other piece types without an old code are dropped by the
                                // break below.
                                JobProductionItemComponentPoint[] pointsFitting = new JobProductionItemComponentPoint[piece.vertix.Length];
                                for (int j = 0; j < pointsFitting.Length; j++)
                                {
                                    pointsFitting[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                                }

                                itemPiece.SetPoints(pointsFitting);
                                collectionPieces.Items.Add(itemPiece);
                                break;
                            }
                            else
                            {
                                break;
                            }

                            // The first entry with an equal reduced code gives the component the
                            // entry's id as its code and the piece's layer reference without "*".
                            // Both branches below break, so at most one entry claims a piece.
                            if (persistentCode == listCode && !string.IsNullOrEmpty(persistentCode) && !string.IsNullOrEmpty(listCode))
                            {
                                codeList.Add(itemList.barCode);
                                itemPiece.AddCode(itemList.id);

                                itemPiece.layerRef= piece.layerRef.Replace("*", "");

                                JobProductionItemComponentPoint[] pieceLayers = new JobProductionItemComponentPoint[piece.vertix.Length];
                                for (int j = 0; j < pieceLayers.Length; j++)
                                {
                                    pieceLayers[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                                }
                                itemPiece.SetPoints(pieceLayers);
                                // A piece on a layer other than selectedLayer is left out; pieces
                                // with no layer are always kept. With selectedLayer "L1", a piece
                                // with layerRef "L2" is skipped and one with "" is added.
                                if (!itemPiece.layerRef.Equals(selectedLayer) && !itemPiece.layerRef.Equals(""))
                                {
                                    break;
                                }
                                else
                                {
                                    collectionPieces.Items.Add(itemPiece);
                                    break;
                                }
                            }
                        }
                    }
                }
                // SetHighlightDataSource returns two paths: one with all components and one with
                // the highlighted components.
                return FPProJidReader.SetHighlightDataSource(collectionPieces, false, pieceID, selectedLayer);
            }
            catch (Exception) { throw new Exception(); }
        }

        /// <summary>
        /// Set all items the current item
        /// </summary>
        /// <param name="Name">Job name</param>
        /// <param name="ID">Item Id</param>
        /// <param name="ListItemData">Interface FPProItemData</param> 
        /// <param name="listJobType">List Job Type</param>
        /// <param name="pieceID">Piece barcode</param>
        public static List<GraphicsPath> GetAllItemsGeometry(string Name, int ID, List<FPProItemData> ListItemData, ref List<JobType> listJobType, string pieceID)
        {
            // Unlike SaveJobItemAll, the box is measured only over pieces whose reduced code
            // matches a list entry. listJobType receives the type of each code-matched component,
            // in the order it is added, appended to whatever the list already holds.
            List<System.Drawing.Graphics> tmpList = new List<System.Drawing.Graphics>();
            List<GraphicsPath> pBox = new List<GraphicsPath>();
            JobProductionItemComponentCollection item = new JobProductionItemComponentCollection();
            List<string> codeList = new List<string>();
            Double minX, minY;
            minX = minY = 1e+15;
            Double maxX, maxY;
            maxX = maxY = -1e+15;
            FPProJidPieceData[] listPiece = FPProJidReader.GetItemPieces(Name, ID);
            if (listPiece == null)
            {
                return null;
            }
            // A piece without an old code breaks out at once and never widens the box. A matched
            // piece is measured once for each entry it matches, which does not change the result.
            foreach (FPProJidPieceData piece in listPiece)
            {
                foreach (FPProItemData itemList in ListItemData)
                {
                    string persistentCode = string.Empty;
                    string listCode = string.Empty;
                    if (string.IsNullOrEmpty(piece.oldIdCode))
                    {
                        break;
                    }
                    else
                    {
                        // remove index and state bytes
                        persistentCode = piece.oldIdCode.Remove(9, 2);
                        // Both codes need at least 11 characters for Remove(9, 2); a shorter code
                        // makes it throw.
                        listCode = itemList.id.Remove(9, 2);
                    }

                    if (persistentCode == listCode && !string.IsNullOrEmpty(persistentCode) && !string.IsNullOrEmpty(listCode))
                    {
                        JobProductionItemComponentPoint[] iPoints = new JobProductionItemComponentPoint[piece.vertix.Length];
                        for (int k = 0; k < iPoints.Length; k++)
                        {
                            if (piece.vertix[k].x > maxX)
                            {
                                maxX = piece.vertix[k].x;
                            }

                            if (piece.vertix[k].x < minX)
                            {
                                minX = piece.vertix[k].x;
                            }

                            if (piece.vertix[k].y > maxY)
                            {
                                maxY = piece.vertix[k].y;
                            }

                            if (piece.vertix[k].y < minY)
                            {
                                minY = piece.vertix[k].y;
                            }
                        }
                    }
                }
            }

            int i = 0;
            foreach (FPProJidPieceData piece in listPiece)
            {
                JobType jtype = JobType.Unknown;
                switch (piece.type)
                {
                    case 0:
                        jtype = JobType.Piece;
                        break;

                    case 1:
                        jtype = JobType.Glass;
                        break;

                    case 2:
                        jtype = JobType.Panel;
                        break;

                    case 5:
                        jtype = JobType.FittingLine;
                        break;

                    case 6:
                        jtype = JobType.FittingDash;
                        break;

                    default:
                        break;

                }

                if (jtype != JobType.Unknown)
                {
                    JobProductionItemComponent itemPiece = new JobProductionItemComponent();
                    itemPiece.Type = jtype;
                    JobProductionItemComponentPoint[] points = new JobProductionItemComponentPoint[piece.vertix.Length];
                    // The inside test stops at the first vertex outside the box. A fitting is then
                    // added at once with all its vertices, no code and no listJobType entry. Other
                    // types just stop checking and still go on to code matching.
                    for (int j = 0; j < points.Length; j++)
                    {

                        if (piece.vertix[j].y >= minY
                            && piece.vertix[j].y <= maxY
                            && piece.vertix[j].x >= minX
                            && piece.vertix[j].x <= maxX)
                        {
                            points[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                        }
                        else if (jtype == JobType.FittingDash || jtype == JobType.FittingLine)
                        {
                            JobProductionItemComponentPoint[] pointsFitting = new JobProductionItemComponentPoint[piece.vertix.Length];
                            for (int k = 0; k < pointsFitting.Length; k++)
                            {
                                pointsFitting[k] = new JobProductionItemComponentPoint(k, piece.vertix[k].x, piece.vertix[k].y);
                            }

                            itemPiece.SetPoints(pointsFitting);
                            item.Items.Add(itemPiece);
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The first entry whose reduced id equals the piece's reduced old code gives
                    // the component its code and points and appends jtype to listJobType.
                    // listJobType can therefore hold fewer entries than the collection when
                    // uncoded fittings were added above.
                    foreach (FPProItemData itemList in ListItemData)
                    {
                        string persistentCode = string.Empty;
                        string listCode = string.Empty;
                        if (string.IsNullOrEmpty(piece.oldIdCode))
                        {
                            break;
                        }
                        else
                        {
                            // remove index and state bytes
                            persistentCode = piece.oldIdCode.Remove(9, 2);
                            listCode = itemList.id.Remove(9, 2);
                        }

                        if (persistentCode == listCode && !string.IsNullOrEmpty(persistentCode) && !string.IsNullOrEmpty(listCode))
                        {
                            codeList.Add(itemList.barCode);
                            itemPiece.AddCode(itemList.id);
                            JobProductionItemComponentPoint[] pieceLayers = new JobProductionItemComponentPoint[piece.vertix.Length];
                            
                            for (int j = 0; j < pieceLayers.Length; j++)
                            {
                                pieceLayers[j] = new JobProductionItemComponentPoint(j, piece.vertix[j].x, piece.vertix[j].y);
                            }

                            itemPiece.SetPoints(pieceLayers);
                            listJobType.Add(jtype);
                            item.Items.Add(itemPiece);
                            break;
                        }
                    }
                }
                i++;
            }
            // The collection is never null here, so SetAllDataSource returns its five paths even
            // when nothing matched.
            return FPProJidReader.SetAllDataSource(item, false, pieceID);
        }

        /// <summary>
        /// Set the geometry data to show in LayoutPanel
        /// </summary>
        /// <param name="jobItem">Job item component</param>
        /// <param name="refresh">Refresh</param>
        /// <returns>Return a grid path object</returns>
        public static GraphicsPath SetDataSource(JobProductionItemComponentCollection jobItem, bool refresh)
        {
            // A null jobItem leaves this null, and the method returns null.
            GraphicsPath itemGrid = null;

            try
            {
                if (jobItem == null)
                {
                    if (itemGrid != null)
                    {
                        itemGrid.Reset();
                        itemGrid.Dispose();
                        itemGrid = null;
                    }
                }
                else
                {
                    itemGrid = new GraphicsPath();
                    // Holds the largest Y seen, starting at 0. Once Y has been negated, this value
                    // becomes the upward shift.
                    double minY = 0;

                    foreach (IJobProductionItemComponent comp in jobItem)
                    {
                        // SetMarkers marks where each component's subpath starts, so a
                        // GraphicsPathIterator can later step through the components one at a
                        // time.
                        itemGrid.SetMarkers();

                        JobProductionItemComponentPointCollection points = comp.Points;
                        PointF[] p = new PointF[points.Count];
                        int i = 0;

                        foreach (IJobProductionItemComponentPoint point in points)
                        {
                            minY = Math.Max(minY, point.Y);
                            p[i].X = (float)point.X;
                            // Y is negated because screen Y grows downward; vertices at y 0 and
                            // 1200 become 0 and -1200.
                            p[i].Y = (float)(-point.Y);
                            ++i;
                        }

                        // A component with fewer than three points adds no polygon but still
                        // counts toward the shift.
                        if (p.Length > 2)
                        {
                            itemGrid.AddPolygon(p);
                        }
                    }

                    Matrix matrix = new Matrix();
                    // Shifting by the largest original Y brings the flipped shapes back to
                    // non-negative Y, so in the example -1200..0 becomes 0..1200. When every Y is
                    // negative, the shift stays 0.
                    matrix.Translate(0, (float)minY);
                    itemGrid.Transform(matrix);
                }

                return itemGrid;
            }
            catch
            {
                // On failure, the partly built path is disposed before the exception is rethrown,
                // so callers never receive a half-built path.
                if (itemGrid != null)
                {
                    itemGrid.Reset();
                    itemGrid.Dispose();
                    itemGrid = null;
                }
                throw;
            }
        }

        /// <summary>
        /// Set the geometry data to show in LayoutPanel
        /// </summary>
        /// <param name="jobItem">Job item component</param>
        /// <param name="refresh">Refresh</param>
        /// <param name="pieceID">Piece barcode</param>
        /// <returns>Return a grid path object</returns>
        public static List<System.Drawing.Drawing2D.GraphicsPath> SetAllDataSource(JobProductionItemComponentCollection jobItem, bool refresh, string pieceID)
        {
            // Returns an empty list for a null jobItem. Otherwise it returns five paths in this
            // order: Piece polygons, the highlighted component, Glass polygons, FittingDash lines
            // and FittingLine lines. Panel components appear only in the highlight path.
            List<System.Drawing.Drawing2D.GraphicsPath> gList = new List<System.Drawing.Drawing2D.GraphicsPath>();

            try
            {
                float borderWidth = 9;
                float[] dashValues = { 4, 2 };
                LinearGradientBrush selectedBrushBlue = new LinearGradientBrush(new Point(0, 10),
                        new Point(4000, 10), Color.FromArgb(255, 69, 138, 191), Color.FromArgb(255, 115, 234, 255));
                Pen greyPen = new Pen(Color.Black, borderWidth);
                Pen redPen = new Pen(Color.Red, borderWidth);
                Pen blackPen = new Pen(Color.Black, 7);
                blackPen.DashPattern = dashValues;

                if (jobItem == null)
                {
                    if (gList.Count > 0)
                    {
                        gList.Clear();
                    }
                }
                else
                {
                    GraphicsPath tmpPath0 = new GraphicsPath();
                    GraphicsPath tmpPath1 = new GraphicsPath();
                    GraphicsPath tmpPath2 = new GraphicsPath();
                    GraphicsPath tmpPath3 = new GraphicsPath();
                    GraphicsPath tmpPath4 = new GraphicsPath();

                    // As in SetDataSource, this holds the largest Y. It is shared by all five
                    // paths, so they stay aligned after the shift.
                    double minY = 0;
                    foreach (IJobProductionItemComponent comp in jobItem)
                    {
                        JobProductionItemComponentPointCollection points = comp.Points;
                        PointF[] p = new PointF[points.Count];

                        // Each of the five paths gets a marker at the start of every component,
                        // whether or not that component adds a figure to it.
                        tmpPath0.SetMarkers();
                        tmpPath1.SetMarkers();
                        tmpPath2.SetMarkers();
                        tmpPath3.SetMarkers();
                        tmpPath4.SetMarkers();

                        string persistentCode = string.Empty;
                        string listCode = string.Empty;
                        // Highlight match drops characters 9 and 10 of both codes; a given pieceID
                        // must be at least 11 characters whenever a component has a code, otherwise
                        // Remove throws. With no piece given nothing is highlighted.
                        if (comp.Codes.Count > 0 && !string.IsNullOrEmpty(comp.Codes[0]) && !string.IsNullOrEmpty(pieceID))
                        {
                            // remove index and state bytes
                            persistentCode = comp.Codes[0].Remove(9, 2);
                            listCode = pieceID.Remove(9, 2);
                        }
                        // A matching component is drawn twice: once in tmpPath2 as the highlight,
                        // and again below in the path for its type.
                        if (!string.IsNullOrEmpty(pieceID) && persistentCode == listCode && !string.IsNullOrEmpty(persistentCode) && !string.IsNullOrEmpty(listCode))
                        {
                            JobProductionItemComponentPointCollection pointsPanel = comp.Points;
                            PointF[] pPanel = new PointF[pointsPanel.Count];
                            int iPanel = 0;
                            foreach (IJobProductionItemComponentPoint pointPanel in pointsPanel)
                            {
                                minY = Math.Max(minY, pointPanel.Y);
                                pPanel[iPanel].X = (float)pointPanel.X;
                                pPanel[iPanel].Y = (float)(-pointPanel.Y);
                                ++iPanel;
                            }

                            if (pPanel.Length > 2)
                            {
                                tmpPath2.AddPolygon(pPanel);
                            }
                        }

                        int i = 0;
                        foreach (IJobProductionItemComponentPoint point in points)
                        {
                            minY = Math.Max(minY, point.Y);
                            p[i].X = (float)point.X;
                            p[i].Y = (float)(-point.Y);
                            ++i;
                        }

                        if (comp.Type == JobType.FittingDash)
                        {
                            if (p.Length >= 2)
                            {
                                // StartFigure keeps each fitting as an open polyline, so AddLines
                                // does not join it to the previous fitting. Two points are enough
                                // for a line, while polygons need three.
                                tmpPath3.StartFigure();
                                tmpPath3.AddLines(p);
                            }
                        }
                        else if (comp.Type == JobType.FittingLine)
                        {
                            if (p.Length >= 2)
                            {
                                tmpPath4.StartFigure();
                                tmpPath4.AddLines(p);
                            }
                        }
                        else if (comp.Type == JobType.Glass)
                        {
                            if (p.Length > 2)
                            {
                                tmpPath1.AddPolygon(p);
                            }
                        }
                        else if (comp.Type == JobType.Piece)
                        {
                            if (p.Length > 2)
                            {
                                tmpPath0.AddPolygon(p);
                            }
                        }
                    }
                    // One matrix shifts every path. In the returned list, the position identifies
                    // each path, not the variable name; tmpPath2 comes second.
                    Matrix matrix = new Matrix();
                    matrix.Translate(0, (float)minY);
                    tmpPath0.Transform(matrix);
                    tmpPath1.Transform(matrix);
                    tmpPath4.Transform(matrix);
                    tmpPath3.Transform(matrix);
                    tmpPath2.Transform(matrix);

                    gList.Add(tmpPath0);
                    gList.Add(tmpPath2);
                    gList.Add(tmpPath1);
                    gList.Add(tmpPath3);
                    gList.Add(tmpPath4);
                }

                return gList;
            }
            catch (Exception) { if (gList.Count > 0) { gList.Clear(); } throw; }

        }

        /// <summary>
        /// Set the geometry data to show in LayoutPanel
        /// </summary>
        /// <param name="jobItem">Job item component</param>
        /// <param name="refresh">Refresh</param>
        /// <param name="pieceID">Piece barcode</param>
        /// <param name="selectedLayer">Selected layer</param>
        /// <returns>Return a grid path object</returns>
        public static List<System.Drawing.Drawing2D.GraphicsPath> SetHighlightDataSource(
            JobProductionItemComponentCollection jobItem,
            bool refresh,
            string pieceID,
            string selectedLayer)
        {
            // Returns an empty list for a null jobItem. Otherwise it returns two paths: index 0
            // with every component and index 1 with the component matching pieceID.
            List<GraphicsPath> gList = new List<GraphicsPath>();

            try
            {
                if (jobItem == null)
                {
                    if (gList.Count > 0)
                    {
                        gList.Clear();
                    }
                }
                else
                {
                    GraphicsPath tmpPath0 = new GraphicsPath();
                    GraphicsPath tmpPath1 = new GraphicsPath();
                    double minY = 0, minX=0;

                    foreach (IJobProductionItemComponent comp in jobItem)
                    {
                        JobProductionItemComponentPointCollection points = comp.Points;
                        PointF[] p = new PointF[points.Count];

                        tmpPath0.SetMarkers();
                        tmpPath1.SetMarkers();

                        string persistentCode = string.Empty;
                        string listCode = string.Empty;
                        // Uses the same reduced-code match as SetAllDataSource, so both codes need
                        // at least 11 characters.
                        if (comp.Codes.Count > 0 && !string.IsNullOrEmpty(comp.Codes[0]) && !string.IsNullOrEmpty(pieceID))
                        {
                            // remove index and state bytes
                            persistentCode = comp.Codes[0].Remove(9, 2);
                            listCode = pieceID.Remove(9, 2);
                        }
                        if (!string.IsNullOrEmpty(pieceID) && persistentCode == listCode && !string.IsNullOrEmpty(persistentCode) && !string.IsNullOrEmpty(listCode))
                        {
                            JobProductionItemComponentPointCollection pointsPanel = comp.Points;
                            PointF[] pPanel = new PointF[pointsPanel.Count];
                            int iPanel = 0;
                            foreach (IJobProductionItemComponentPoint pointPanel in pointsPanel)
                            {
                                minY = Math.Max(minY, pointPanel.Y);
                                pPanel[iPanel].X = (float)pointPanel.X;
                                pPanel[iPanel].Y = (float)(-pointPanel.Y);
                                ++iPanel;
                            }

                            if (pPanel.Length > 2)
                            {
                                // When a layer is selected, the highlight is drawn only for a
                                // component that has a layer reference. With no layer selected,
                                // any match is drawn.
                                if (!string.IsNullOrEmpty(selectedLayer))
                                {
                                    if (!string.IsNullOrEmpty(comp.layerRef))
                                    {
                                        tmpPath1.AddPolygon(pPanel);
                                    }
                                }
                                else
                                {
                                    tmpPath1.AddPolygon(pPanel);
                                }
                                
                            }
                        }
                        
                        int i = 0;

                        foreach (IJobProductionItemComponentPoint point in points)
                        {
                            // minX is the smallest X, never above 0, and negating it below turns
                            // it into a rightward shift. With X from -50 to 800, minX is -50, the
                            // shift is 50, and the leftmost point lands at 0. All-positive X gives
                            // no shift.
                            minX = Math.Min(minX, point.X);
                            minY = Math.Max(minY, point.Y);
                            p[i].X = (float)point.X;
                            p[i].Y = (float)(-point.Y);
                            ++i;
                        }

                        // Any component with three or more points becomes a closed polygon,
                        // fittings included. Only a fitting with exactly two points is drawn as an
                        // open line, and a one-point component adds nothing.
                        if (p.Length > 2)
                        {
                            tmpPath0.AddPolygon(p);
                        }
                        else if (comp.Type == JobType.FittingDash || comp.Type == JobType.FittingLine)
                        {
                            if (p.Length >= 2)
                            {
                                tmpPath0.StartFigure();
                                tmpPath0.AddLines(p);
                            }
                        }
                    }
                    if (minX < 0)
                    {
                        minX *= -1;
                    }

                    Matrix matrix = new Matrix();
                    // Both paths use the same translation, so the highlight sits exactly over its
                    // component in path 0.
                    matrix.Translate((float)minX, (float)minY);
                    tmpPath1.Transform(matrix);
                    tmpPath0.Transform(matrix);

                    gList.Add(tmpPath0);
                    gList.Add(tmpPath1);
                }

                return gList;
            }
            catch (Exception) { if (gList.Count > 0) { gList.Clear(); } throw; }

        }

        #endregion

        #endregion

        #endregion

        #region Private classes

        /// <summary>
        /// BinaryReader over the job file that keeps its FileStream so it can expose Position for
        /// skipping fixed-size fields and item bodies. Integers and doubles come from BinaryReader
        /// and are therefore read little-endian.
        /// </summary>
        private class JidReader : BinaryReader
        {
            private FileStream stream;
            /// <summary>
            /// When true, piece records use the short 6-byte tail whatever the version. Two of the
            /// three constructors leave it true.
            /// </summary>
            private bool _isJidType = true;


            public JidReader(FileStream input) : base(input)
            {
                stream = input;
            }

            public JidReader(FileStream input, bool isJidMode) : base(input)
            {
                stream = input;
                _isJidType = isJidMode;
            }

            public JidReader(FileStream input, Encoding encoding) : base(input, encoding)
            {
                stream = input;
            }

            /// <summary>
            /// Seeking goes straight to the FileStream; the callers add relative offsets to skip
            /// fields and item bodies.
            /// </summary>
            public long Position
            {
                get
                {
                    return stream.Position;
                }

                set
                {
                    stream.Position = value;
                }
            }

            /// <summary>
            /// This overload takes a byte count for a fixed-width field; the inherited
            /// parameterless ReadString, which expects a length-prefixed string, is not used. It
            /// always consumes count bytes, or fewer at end of file, which keeps the stream
            /// aligned. It keeps only the characters before the first zero byte. Each byte becomes
            /// the char with the same code, so 0x41 gives 'A' and bytes above 127 map to Latin-1
            /// characters.
            /// </summary>
            public string ReadString(int count)
            {
                StringBuilder res = new StringBuilder(count);
                byte[] n_chars = ReadBytes(count);
                for (int i = 0; i < n_chars.Length; i++)
                {
                    if (n_chars[i] == 0)
                    {
                        break;
                    }

                    res.Append(Convert.ToChar(n_chars[i]));
                }
                return res.ToString();
            }

            /// <summary>
            /// Decodes the whole 272-byte header: 17 + 2 + 100 + 13 + 140 bytes. Unlike the public
            /// readers, it leaves _verNum untouched.
            /// </summary>
            public FPProJidMainData ReadMain()
            {
                FPProJidMainData main = new FPProJidMainData();
                main.version = ReadString(17);
                main.nItems = ReadUInt16();
                main.description = ReadString(100);
                main.code = ReadString(13);

                // The 140 reserved bytes are read and discarded to reach the first item record.
                ReadBytes(140);

                return main;
            }

            /// <summary>
            /// The record is 255 bytes: 4 for the size, 1 for square, 100 for the description, 2
            /// for the piece count, two 8-byte doubles, 2 for the vertex count, 2 for the id, 20
            /// for the label, 13 for the code and 95 reserved. Vertices and pieces are not read
            /// here; they are set to null for callers to fill.
            /// </summary>
            public FPProJidItemData ReadItem()
            {
                FPProJidItemData item = new FPProJidItemData();
                item.dataSize = ReadUInt32();
                item.square = ReadByte();
                item.description = ReadString(100);
                item.nPieces = ReadUInt16();
                item.xMax = ReadDouble();
                item.yMax = ReadDouble();
                item.nVertix = ReadInt16();
                item.id = ReadInt16();
                item.label = ReadString(20);
                item.code = ReadString(13);
                item.pieces = null;
                item.vertix = null;

                ReadBytes(95);

                return item;
            }

            /// <summary>
            /// Each vertex is an x double followed by a y double, 16 bytes in all. Callers that
            /// skip the outline use nVertix * 16 for the same reason.
            /// </summary>
            public FPProJidVertixData[] ReadItemVertix(int nVertix)
            {
                FPProJidVertixData[] v = new FPProJidVertixData[nVertix];
                for (int i = 0; i < nVertix; i++)
                {
                    v[i].x = ReadDouble();
                    v[i].y = ReadDouble();
                }
                return v;
            }

            /// <summary>
            /// Decodes nPieces consecutive piece records. Each record has a fixed 26-byte part
            /// (type 2, vertex count 2, id 2, code 20), then a version-dependent tail, then 16
            /// bytes per vertex. Any read failure, including end of file, is reported as one
            /// generic Exception.
            /// </summary>
            public FPProJidPieceData[] ReadItemPieces(int nPieces)
            {
                List<FPProJidPieceData> pieces = new List<FPProJidPieceData>(nPieces);
                string oldCode = string.Empty;
                int i = 0;
                FPProJidPieceData pc = new FPProJidPieceData();
                try
                {
                    for (i = 0; i < nPieces; i++)
                    {
                        pc.type = ReadUInt16();
                        pc.nVertix = ReadUInt16();
                        pc.id = ReadInt16();
                        pc.code = ReadString(20);
                        pc.layerRef = string.Empty;
                        // Below version 5, or in JID mode, the tail is 6 skipped bytes and the
                        // node code, old code and layer stay empty. Version 5 reads a 4-byte node
                        // code, an 18-byte old code and 2 padding bytes, 24 bytes in all. Above 5,
                        // a 10-byte layer reference comes before the padding, making 34 bytes.
                        if (_isJidType == true || _verNum < 5)
                        {
                            ReadBytes(6);
                            pc.nodeCode = 0;
                            pc.oldIdCode = "";
                            pc.layerRef = "";
                        }
                        else
                        {
                            pc.nodeCode = ReadInt32();
                            pc.oldIdCode = ReadString(18);
                            if (_verNum > 5)
                            {
                                pc.layerRef = ReadString(10);
                            }
                            else
                            {
                                pc.layerRef = "";
                            }
                            ReadBytes(2);
                        }

                        // The vertex array is sized from the record's own count, so a wrong count
                        // shifts every later record.
                        pc.vertix = new FPProJidVertixData[pc.nVertix];


                        for (int j = 0; j < pc.vertix.Length; j++)
                        {
                            pc.vertix[j].x = ReadDouble();
                            pc.vertix[j].y = ReadDouble();
                        }
                        pieces.Add(pc);
                    }
                }
                catch (Exception) { throw new Exception("FPProJidReader - ReadItemPieces Error"); }

                return pieces.ToArray();
            }

            /// <summary>
            /// Decodes the pieces, then looks up the NC entries of each piece that has an old code.
            /// It uses compressed codes and DXF codes to decide which ListItemData entries the
            /// piece belongs to and appends the piece's layer to those entries. The entries are
            /// changed in place; the list itself is not replaced.
            /// </summary>
            public void ReadItemPiecesFromCode(int nPieces, ref List<FPProItemData> listItemData
                , string job, int itemId)
            {
                FPProJidPieceData[] pieces = null;
                List<NcList> ncList = null;
                pieces = ReadItemPieces(nPieces);
                try
                {
                    string compID;
                    string listLayer;
                    string compIDNoState;
                    string ncDxfCode;
                    List<NcList> ncLists;
                    for (int i = 0; i < nPieces; i++)
                    {
                        compID = string.Empty;
                        compIDNoState = string.Empty;
                        ncDxfCode = string.Empty;
                        listLayer = string.Empty;
                        if (!string.IsNullOrEmpty(pieces[i].oldIdCode))
                        {
                            // With exactly one NC entry, its CompressedCode and DxFCode identify
                            // the piece for every list entry. With several, a match is picked per
                            // list item below. With none, compID stays empty and no entry matches.
                            ncList = NcListManager.GetListFromNC(job, pieces[i].oldIdCode);
                            if (ncList != null && ncList.Count == 1)
                            {
                                compID = ncList[0].CompressedCode;
                                ncDxfCode = ncList[0].DxFCode;
                            }

                            foreach (FPProItemData item in listItemData)
                            {
                                ncLists = new List<NcList>();
                                if (ncList != null && ncList.Count > 1)
                                {
                                    foreach (NcList nc in ncList)
                                    {
                                        if (nc.DxFCode == item.code)
                                        {
                                            // An NC entry is chosen when its DxFCode equals the
                                            // item's code and its CompressedCode equals the first
                                            // 11 characters of the item's id. An id shorter than
                                            // 11 characters leaves the candidate list empty.
                                            if (item.id.Length >= 11) ncLists = ncList.FindAll(s => s.DxFCode == item.code && s.CompressedCode == item.id.Substring(0, 11));
                                            if (ncLists.Count > 0)
                                            {
                                                compID = ncLists[0].CompressedCode;
                                                ncDxfCode = ncLists[0].DxFCode;
                                            }
                                            else if (ncLists.Count > 1) Console.Write("Ambiguità nella NCList");
                                        }
                                    }
                                }

                                // The piece belongs to the entry when the entry id's first 11
                                // characters equal compID and the NC DXF code equals the entry's
                                // code. An id of "123456789AB012345" needs compID "123456789AB".
                                if (item.id.Length >= 11 && compID.Equals(item.id.Substring(0, 11)) && ncDxfCode.Equals(item.code))
                                {
                                    if (_verNum > 5)
                                    {
                                        if (!string.IsNullOrEmpty(pieces[i].layerRef))
                                        {
                                            // Layers accumulate with "*" after each one and "-"
                                            // for a piece without a layer. Two matching pieces,
                                            // one with layer "L1" and one with none, append
                                            // "L1*-*". SaveJobItemComponent later copies this text
                                            // onto its components.
                                            item.LayerRef += (pieces[i].layerRef + "*");
                                        }
                                        else
                                        {
                                            item.LayerRef += "-*";
                                        }
                                    }
                                    else
                                    {
                                        // For version 5 and earlier, the entry's value is cleared
                                        // instead, because those pieces carry no layer field.
                                        item.LayerRef = "";
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception e) { throw e; }
            }
        }
        #endregion

        #region Public classes

        #region Interfaces

        /// <summary>
        /// Lets a job element return a barcode string selected by a type string.
        /// </summary>
        public interface IJobBarCode
        {
            string GetBarCode(string type);
        }

        /// <summary>
        /// Read-only description of a fitting: text descriptors, quantity, height, length and an
        /// out-of-square flag.
        /// </summary>
        public interface IJobFitting
        {
            string Brand { get; }
            string Series { get; }
            string Type { get; }
            string Class { get; }
            string Category { get; }
            string Description { get; }
            double Quantity { get; }
            int Height { get; }
            int Length { get; }
            bool IsOutOfSquare { get; }
        }

        /// <summary>
        /// Shared shape of the glass and panel elements: text descriptors, quantity, vertex count,
        /// size, area and perimeter.
        /// </summary>
        public interface IJobPane
        {
            string Series { get; }
            string Type { get; }
            string Class { get; }
            string Description { get; }
            int Quantity { get; }
            int Vertix { get; }
            int Height { get; }
            int Width { get; }
            double Area { get; }
            double Perimeter { get; }
            bool IsOutOfSquare { get; }
        }

        /// <summary>
        /// Full production item: element lookups that report success as a bool and return the
        /// element through an out parameter, plus typed collections of its components, fittings,
        /// glasses, panels, profiles and sections.
        /// </summary>
        public interface IJobProductionItem : IJobProductionItemInfo, IJobItemInfo, IJobBarCode
        {
            bool FindElement(string code, out IJobItemElement element);
            bool FindFirstElement(out IJobItemElement element);
            bool FindLastElement(out IJobItemElement element);
            bool FindNextElement(string code, out IJobItemElement element);
            bool FindPreviousElement(string code, out IJobItemElement element);

            JobProductionItemComponentCollection GetComponents();

            JobProductionItemFittingCollection GetFittings(string line);

            JobProductionItemFittingCollection GetFittings();

            string GetFittingsTypes(string category);

            JobProductionItemGlassCollection GetGlasses();

            string GetGlassesTypes();

            JobProductionItemPanelCollection GetPanels();

            string GetPanelsTypes();

            JobProductionItemProfileCollection GetProfiles();

            string GetProfilesSeries();

            JobProductionItemSectionCollection GetSections(JobOrientationType orientation);
        }

        /// <summary>
        /// A fitting tied to its parent item and to a line string.
        /// </summary>
        public interface IJobProductionItemFitting : IJobFitting
        {
            IJobProductionItemInfo Parent { get; }

            string Line { get; }
        }

        /// <summary>
        /// Glass element. FullCode is marked obsolete and points to the Code member inherited
        /// through IJobItemElement.
        /// </summary>
        public interface IJobProductionItemGlass : IJobPane, IJobDxf, IJobItemElement, IJobElement, IJobBarCode
        {
            IJobProductionItemInfo Parent { get; }

            [Obsolete("Usare IJobItemElement.Code")]
            string FullCode { get; }
        }
        /// <summary>
        /// Item header information plus attached document lists, registers, and navigation to the
        /// full item and to its neighbours.
        /// </summary>
        public interface IJobProductionItemInfo : IJobItemInfo, IJobBarCode
        {
            #region Proprieta

            string[] ItemDocs { get; }

            string[] Docs { get; }

            int ItemDocsCount { get; }

            int DocsCount { get; }

            #endregion Proprieta

            #region Metodi

            IJobProductionItem GetItem();

            IJobProductionItem GetNextItem();

            IJobProductionItem GetPrevItem();

            void AddRegister(string register);

            #endregion Metodi
        }

        /// <summary>
        /// Panel element with the same members as the glass interface.
        /// </summary>
        public interface IJobProductionItemPanel : IJobPane, IJobDxf, IJobBarCode, IJobItemElement, IJobElement
        {
            IJobProductionItemInfo Parent { get; }

            [Obsolete("Usare IJobItemElement.Code")]
            string FullCode { get; }
        }

        /// <summary>
        /// Profile element that adds a linear flag, height and width to IJobProfile.
        /// </summary>
        public interface IJobProductionItemProfile : IJobProfile, IJobDxf, IJobItemElement, IJobElement, IJobBarCode
        {
            IJobProductionItemInfo Parent { get; }

            [Obsolete("Usare IJobItemElement.Code")]
            string FullCode { get; }

            bool IsLinear { get; }

            int Height { get; }

            int Width { get; }
        }

        /// <summary>
        /// Section drawing for one orientation, exposed through the DXF members.
        /// </summary>
        public interface IJobProductionItemSection : IJobDxf
        {
            IJobProductionItemInfo Parent { get; }

            JobOrientationType Orientation { get; }
        }

        /// <summary>
        /// Descriptive fields of a profile. Usage is an integer, with a separate text
        /// UsageDescription alongside.
        /// </summary>
        public interface IJobProfile
        {
            string Series { get; }

            string Type { get; }

            string Class { get; }

            string Description { get; }

            int Shape { get; }

            int Usage { get; }

            string UsageDescription { get; }

            int Quantity { get; }

            int Length { get; }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Stored in a byte. Both = 3 equals Horizontal | Vertical numerically, although the enum
        /// carries no Flags attribute.
        /// </summary>
        public enum JobOrientationType : byte
        {
            Unknown = 0,
            Horizontal = 1,
            Vertical = 2,
            Both = 3
        }

        #endregion

        #region Commclasses
        /// <summary>
        /// Access to an element's DXF drawing as text and as an image of a requested size.
        /// </summary>
        public interface IJobDxf
        {
            string DXF { get; }

            string FullDXF { get; }

            Image GetDXF(int width, int height);
        }
        /// <summary>
        /// Common element identity: a code, a JobType and image rendering at a given size.
        /// </summary>
        public interface IJobElement
        {
            string Code { get; }

            JobType Element { get; }

            [Obsolete("Usare Code")]
            string FullDescription { get; }

            Image GetImage(int width, int height);
        }

        /// <summary>
        /// Element placed in an item, with its orientation added.
        /// </summary>
        public interface IJobItemElement : IJobElement
        {
            JobOrientationType Orientation { get; }
        }

        /// <summary>
        /// Item-level information: identity, description, dimensions, treatments, times, notes,
        /// registers and image access in several formats and sizes.
        /// </summary>
        public interface IJobItemInfo
        {
            string Code { get; }

            int ID { get; }

            #region Proprieta

            [Obsolete("Usare Code")]
            string FullCode { get; }
            string Description { get; }

            [Obsolete("Usare Description")]
            string FullDescription { get; }
            string Label { get; }
            string TypeDescription { get; }

            int Quantity { get; }

            int Height { get; }

            int Length { get; }

            double Area { get; }

            string InternalTreatment { get; }

            string ExternalTreatment { get; }
            string FittingTreatment { get; }
            string GlassTreatment { get; }
            string PanelTreatment { get; }
            double CuttingTime { get; }
            double MachiningTime { get; }
            double MountingTime { get; }
            double PlacingTime { get; }
            string Note { get; }
            string[] Registers { get; }
            bool IsImageValid { get; }
            string Image { get; }
            string FullImage { get; }

            #endregion

            #region Metodi
            Image GetImage();

            Image GetImage(int width, int height);

            byte[] GetImageStream();

            byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format);

            byte[] GetImageStream(int width, int height);

            byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format, int width, int height);
            #endregion
        }



        #endregion
        #region Collections

        /// <summary>
        /// Classe che rappresenta la struttura dei dati di un fitting
        /// </summary>
        public class JobProductionItemFittingCollection : IEnumerable<IJobProductionItemFitting>
        {
            #region Fields

            /// <summary>
            /// Exposes the backing list to code in the same assembly so that code can fill it.
            /// Callers outside the assembly see only Count, the indexer and enumeration.
            /// </summary>
            internal List<IJobProductionItemFitting> Items { get { return _items; } }

            /// <summary>
            /// The readonly reference means the list object never changes; only its contents do.
            /// </summary>
            private readonly List<IJobProductionItemFitting> _items = new List<IJobProductionItemFitting>();

            #endregion Fields

            #region Constructor

            public JobProductionItemFittingCollection() { }
            internal JobProductionItemFittingCollection(params IJobProductionItemFitting[] list)
            {
                _items.AddRange(list);
            }
            /// <summary>
            /// The non-generic overload silently skips objects that are not fittings, so a list
            /// holding one fitting and one string yields one item.
            /// </summary>
            internal JobProductionItemFittingCollection(System.Collections.IList list)
            {
                foreach (object obj in list)
                {
                    if (obj is IJobProductionItemFitting)
                        _items.Add((IJobProductionItemFitting)obj);
                }
            }
            internal JobProductionItemFittingCollection(IList<IJobProductionItemFitting> list)
            {
                _items.AddRange(list);
            }
            #endregion Constructor

            #region Properties

            public int Count { get { return _items.Count; } }

            public IJobProductionItemFitting this[int index] { get { return _items[index]; } }

            #endregion Properties

            #region Methods

            public IEnumerator<IJobProductionItemFitting> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }
            /// <summary>
            /// Returns the distinct Type values of fittings in the given category, in first-seen
            /// order, using ordinal string equality. A null or empty category returns an empty list
            /// rather than all types.
            /// </summary>
            public IEnumerable<string> GetTypeByCategory(string category)
            {
                List<string> fittingsTypes = new List<string>();

                if (!string.IsNullOrEmpty(category))
                {

                    foreach (IJobProductionItemFitting item in _items)
                    {
                        if (item.Category == category)
                        {
                            if (!fittingsTypes.Contains(item.Type)) { fittingsTypes.Add(item.Type); }

                        }
                    }
                }

                return fittingsTypes;
            }

            #endregion Methods
        }

        /// <summary>
        /// Same read-only wrapper pattern as the fitting collection, for glasses.
        /// </summary>
        public class JobProductionItemGlassCollection : IEnumerable<IJobProductionItemGlass>
        {
            #region Fields

            internal List<IJobProductionItemGlass> Items { get { return _items; } }

            private readonly List<IJobProductionItemGlass> _items = new List<IJobProductionItemGlass>();

            #endregion Fields

            #region Constructor

            public JobProductionItemGlassCollection() { }
            internal JobProductionItemGlassCollection(params IJobProductionItemGlass[] list)
            {
                _items.AddRange(list);
            }
            /// <summary>
            /// Objects that are not glasses are skipped without error.
            /// </summary>
            internal JobProductionItemGlassCollection(System.Collections.IList list)
            {
                foreach (object obj in list)
                {
                    if (obj is IJobProductionItemGlass)
                        _items.Add((IJobProductionItemGlass)obj);
                }
            }
            internal JobProductionItemGlassCollection(IList<IJobProductionItemGlass> list)
            {
                _items.AddRange(list);
            }

            #endregion Constructor

            #region Properties

            public int Count { get { return _items.Count; } }

            public IJobProductionItemGlass this[int index] { get { return _items[index]; } }

            #endregion Properties

            #region Methods

            public IEnumerator<IJobProductionItemGlass> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            /// <summary>
            /// Returns the distinct glass types in first-seen order; a null Type counts as one
            /// value.
            /// </summary>
            public IEnumerable<string> GetTypes()
            {
                List<string> glassesTypes = new List<string>();

                foreach (IJobProductionItemGlass item in _items)
                {
                    if (!glassesTypes.Contains(item.Type)) { glassesTypes.Add(item.Type); }
                }

                return glassesTypes;
            }

            #endregion Methods
        }

        /// <summary>
        /// Same wrapper pattern, for panels.
        /// </summary>
        public class JobProductionItemPanelCollection : IEnumerable<IJobProductionItemPanel>
        {

            #region Fields

            internal List<IJobProductionItemPanel> Items { get { return _items; } }

            private readonly List<IJobProductionItemPanel> _items = new List<IJobProductionItemPanel>();

            #endregion Fields

            #region Constructor
            public JobProductionItemPanelCollection() { }
            internal JobProductionItemPanelCollection(params IJobProductionItemPanel[] list)
            {
                _items.AddRange(list);
            }
            internal JobProductionItemPanelCollection(System.Collections.IList list)
            {
                foreach (object obj in list)
                {
                    if (obj is IJobProductionItemPanel)
                        _items.Add((IJobProductionItemPanel)obj);
                }
            }
            internal JobProductionItemPanelCollection(IList<IJobProductionItemPanel> list)
            {
                _items.AddRange(list);
            }
            #endregion Constructor

            #region Properties
            public int Count { get { return _items.Count; } }

            public IJobProductionItemPanel this[int index] { get { return _items[index]; } }

            #endregion Properties

            #region Methods

            public IEnumerator<IJobProductionItemPanel> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }
            /// <summary>
            /// Returns the distinct panel types in first-seen order.
            /// </summary>
            public IEnumerable<string> GetTypes()
            {
                List<string> panelsTypes = new List<string>();

                foreach (IJobProductionItemPanel item in _items)
                {
                    if (!panelsTypes.Contains(item.Type)) { panelsTypes.Add(item.Type); }
                }

                return panelsTypes;
            }

            #endregion Methods
        }

        /// <summary>
        /// Same wrapper pattern, for profiles.
        /// </summary>
        public class JobProductionItemProfileCollection : IEnumerable<IJobProductionItemProfile>
        {
            #region Fields

            internal List<IJobProductionItemProfile> Items { get { return _items; } }

            private readonly List<IJobProductionItemProfile> _items = new List<IJobProductionItemProfile>();

            #endregion Fields

            #region Constructor
            public JobProductionItemProfileCollection() { }
            internal JobProductionItemProfileCollection(params IJobProductionItemProfile[] list)
            {
                _items.AddRange(list);
            }
            internal JobProductionItemProfileCollection(System.Collections.IList list)
            {
                foreach (object obj in list)
                {
                    if (obj is IJobProductionItemProfile)
                        _items.Add((IJobProductionItemProfile)obj);
                }
            }
            internal JobProductionItemProfileCollection(IList<IJobProductionItemProfile> list)
            {
                _items.AddRange(list);
            }
            #endregion Constructor

            #region Properties

            public int Count { get { return _items.Count; } }

            public IJobProductionItemProfile this[int index] { get { return _items[index]; } }

            #endregion Properties

            #region Methods

            public IEnumerator<IJobProductionItemProfile> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            /// <summary>
            /// Returns the distinct profile series in first-seen order; a null Series counts as one
            /// value.
            /// </summary>
            public IEnumerable<string> GetSeries()
            {
                List<string> profilesSeries = new List<string>();

                foreach (IJobProductionItemProfile item in _items)
                {
                    if (!profilesSeries.Contains(item.Series)) { profilesSeries.Add(item.Series); }
                }

                return profilesSeries;
            }

            #endregion Methods
        }

        /// <summary>
        /// Same wrapper pattern, for sections.
        /// </summary>
        public class JobProductionItemSectionCollection : IEnumerable<IJobProductionItemSection>
        {
            #region Fields

            internal List<IJobProductionItemSection> Items { get { return _items; } }

            private readonly List<IJobProductionItemSection> _items = new List<IJobProductionItemSection>();

            #endregion Fields

            #region Constructor
            public JobProductionItemSectionCollection() { }
            internal JobProductionItemSectionCollection(params IJobProductionItemSection[] list)
            {
                _items.AddRange(list);
            }
            internal JobProductionItemSectionCollection(System.Collections.IList list)
            {
                foreach (object obj in list)
                {
                    if (obj is IJobProductionItemSection)
                        _items.Add((IJobProductionItemSection)obj);
                }
            }
            internal JobProductionItemSectionCollection(IList<IJobProductionItemSection> list)
            {
                _items.AddRange(list);
            }
            #endregion Constructor

            #region Properties
            public int Count { get { return _items.Count; } }

            public IJobProductionItemSection this[int index] { get { return _items[index]; } }

            #endregion Properties

            #region Methods

            public IEnumerator<IJobProductionItemSection> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            #endregion Methods

            #region Interfaces

            /// <summary>
            /// Because it is nested inside this collection, this is a separate type from
            /// FPProJidReader.IJobProductionItem, even though the members are identical. Inside
            /// this class the simple name IJobProductionItem refers to this one, and the two types
            /// are not interchangeable.
            /// </summary>
            public interface IJobProductionItem : IJobProductionItemInfo, IJobItemInfo, IJobBarCode
            {
                bool FindElement(string code, out IJobItemElement element);
                bool FindFirstElement(out IJobItemElement element);
                bool FindLastElement(out IJobItemElement element);
                bool FindNextElement(string code, out IJobItemElement element);
                bool FindPreviousElement(string code, out IJobItemElement element);

                JobProductionItemComponentCollection GetComponents();

                JobProductionItemFittingCollection GetFittings(string line);

                JobProductionItemFittingCollection GetFittings();

                string GetFittingsTypes(string category);

                JobProductionItemGlassCollection GetGlasses();

                string GetGlassesTypes();

                JobProductionItemPanelCollection GetPanels();

                string GetPanelsTypes();

                JobProductionItemProfileCollection GetProfiles();

                string GetProfilesSeries();

                JobProductionItemSectionCollection GetSections(JobOrientationType orientation);
            }

            #endregion Interfaces
        }
        #endregion


        #endregion
    }
}
