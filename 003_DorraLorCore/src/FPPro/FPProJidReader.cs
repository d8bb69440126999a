/*
 * Reads fixed-layout binary job files (.dlj) from the configured job folder and turns one item's
 * pieces into a System.Drawing GraphicsPath; it also defines typed collection wrappers and
 * interfaces for job production data. GetReader opens the file. GetItemPieces and GetItemsData
 * seek past the 272-byte job header and walk item records through the private JidReader, closing
 * it in a finally block. SaveJobItemComponent reads the requested item's pieces twice: the first
 * pass finds the bounding box of pieces selected by barcode and node code, and the second pass
 * builds a JobProductionItemComponentCollection. SetDataSource then mirrors and shifts those
 * component points into one path. The only shared state is the static job folder, which the static
 * constructor sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DorraLor.Core.FPPro;

namespace DorraLor.Core.FPPro
{
	public static class FPProJidReader
	{
		/// <summary>
		/// Root folder that holds one subfolder per job; only the static constructor assigns it, so
		/// every reader built afterwards resolves paths against the same folder.
		/// </summary>
		private static string _jobPath;

		/// <summary>
		/// Runs once before the class is first used, and the relative default is replaced at once
		/// by the configured path. An empty configured path throws here; because this is a static
		/// constructor, callers see a TypeInitializationException, and every later use of the class
		/// fails the same way.
		/// </summary>
		static FPProJidReader()
		{
			FPProJidReader._jobPath = ".\\";
			FPProJidReader._jobPath = FPProIni.System.JobPath;
			if (FPProJidReader._jobPath.Length == 0)
			{
				throw new ApplicationException("Job Path Not Found");
			}
		}

		/// <summary>
		/// Builds job folder, then job, then job plus ".dlj", so job A1 maps to A1\A1.dlj, and
		/// opens it read-only. The caller owns the returned reader and must close it. A missing
		/// file throws FileNotFoundException instead of returning null.
		/// </summary>
		private static FPProJidReader.JidReader GetReader(string job)
		{
			string path = Path.Combine(FPProJidReader._jobPath, job + "\\" + job + ".dlj");
			if (File.Exists(path))
			{
				return new FPProJidReader.JidReader(new FileStream(path, FileMode.Open, FileAccess.Read));
			}
			throw new FileNotFoundException(string.Format("{0} JID file not found", job));
		}

		/// <summary>
		/// Scans item records in file order and returns the decoded pieces of the first item whose
		/// id equals the argument, or null when none matches. Items that don't match are skipped by
		/// seeking, not decoded, so only the matching item's pieces are parsed.
		/// </summary>
		public static FPProJidPieceData[] GetItemPieces(string job, int id)
		{
			if (string.IsNullOrEmpty(job))
			{
				throw new ArgumentException("Job name is not valid", "job");
			}
			FPProJidReader.JidReader reader = FPProJidReader.GetReader(job);
			try
			{
				// Offset 17 is just past the 17-byte version text at the start of the file, where
				// the 2-byte item count sits.
				reader.Position = 17L;
				int itemCount = reader.ReadUInt16();
				// After the count the stream is at 19; skipping 253 bytes (100 description, 13
				// code, 140 skipped, as laid out in ReadMain) lands on the first item record at
				// 272.
				reader.Position += 253L;
				for (int i = 0; i < itemCount; i++)
				{
					FPProJidItemData itemData = reader.ReadItem();
					if (itemData.id == id)
					{
						// Each item vertex is two doubles, 16 bytes, so 4 vertices skip 64 bytes
						// and leave the stream on the first piece record.
						reader.Position += itemData.nVertix * 16;
						return reader.ReadItemPieces(itemData.nPieces);
					}
					// dataSize is used as the byte length of everything after the 255-byte item
					// header (vertices plus pieces), so adding it lands on the next item header.
					reader.Position += itemData.dataSize;
				}
			}
			finally
			{
				// Closes the reader and its file whether the item was found or not, and also when
				// a read throws.
				reader.Close();
			}
			return null;
		}

		/// <summary>
		/// Decodes every item in file order and attaches its vertices and pieces. The records are
		/// walked one after another, without seeking by dataSize.
		/// </summary>
		public static FPProJidItemData[] GetItemsData(string job)
		{
			if (string.IsNullOrEmpty(job))
			{
				throw new ArgumentException("Job name is not valid", "job");
			}
			FPProJidReader.JidReader reader = FPProJidReader.GetReader(job);
			try
			{
				reader.Position = 17L;
				int itemCount = reader.ReadUInt16();
				List<FPProJidItemData> list = new List<FPProJidItemData>(itemCount);
				reader.Position += 253L;
				for (int i = 0; i < itemCount; i++)
				{
					FPProJidItemData itemData = reader.ReadItem();
					// Vertices must be read before pieces because they come first in each item's
					// data; once both are read, the stream sits on the next item header.
					itemData.vertix = reader.ReadItemVertix(itemData.nVertix);
					itemData.pieces = reader.ReadItemPieces(itemData.nPieces);
					list.Add(itemData);
				}
				// With an item count of 0 this returns an empty array, never null.
				return list.ToArray();
			}
			finally
			{
				reader.Close();
			}
		}

		/// <summary>
		/// Selects the item's pieces whose code matches a barcode in ListItemData and whose node
		/// code appears in NodeCode, and returns their outlines as one GraphicsPath through
		/// SetDataSource. Fitting lines and dashes are also kept when all their vertices fall
		/// inside the bounding box of the selected pieces, even without a barcode match. Returns
		/// null when the item id is not in the job file.
		/// </summary>
		public static GraphicsPath SaveJobItemComponent(string Name, int ID, List<FPProItemData> ListItemData, int[] NodeCode)
		{
			JobProductionItemComponentCollection jobProductionItemComponentCollection = new JobProductionItemComponentCollection();
			List<string> codes = new List<string>();
			double minX;
			double minY;
			// The box starts inverted (min 1E+15, max -1E+15) so the first selected vertex sets
			// both ends; if nothing is selected it stays inverted and no vertex can fall inside
			// it.
			minY = (minX = 1E+15);
			double maxX;
			double maxY;
			maxY = (maxX = -1E+15);
			// First pass: only the bounding box is computed here; components are built in the
			// second pass.
			FPProJidPieceData[] itemPieces = FPProJidReader.GetItemPieces(Name, ID);
			if (itemPieces == null)
			{
				return null;
			}
			foreach (FPProJidPieceData fpproJidPieceData in itemPieces)
			{
				foreach (FPProItemData fpproItemData in ListItemData)
				{
					// Piece code and barcode are compared as exact, case-sensitive strings.
					if (fpproItemData.barCode == fpproJidPieceData.code.ToString())
					{
						for (int j = 0; j < NodeCode.Length; j++)
						{
							JobProductionItemComponentPoint[] points = new JobProductionItemComponentPoint[fpproJidPieceData.vertix.Length];
							int k = 0;
							while (k < points.Length)
							{
								// A piece widens the box only when its node code is in NodeCode;
								// for example, selected vertices (0,0) and (1000,2000) give x
								// 0..1000 and y 0..2000.
								if (fpproJidPieceData.NodeCode == NodeCode[j])
								{
									if (fpproJidPieceData.vertix[k].x > maxX)
									{
										maxX = fpproJidPieceData.vertix[k].x;
									}
									if (fpproJidPieceData.vertix[k].x < minX)
									{
										minX = fpproJidPieceData.vertix[k].x;
									}
									if (fpproJidPieceData.vertix[k].y > maxY)
									{
										maxY = fpproJidPieceData.vertix[k].y;
									}
									if (fpproJidPieceData.vertix[k].y < minY)
									{
										minY = fpproJidPieceData.vertix[k].y;
									}
								}
								checked
								{
									k++;
								}
							}
						}
					}
				}
			}
			// Second pass: the item is read again from the job file, and each piece is checked
			// against the finished box.
			FPProJidPieceData[] itemPieces2 = FPProJidReader.GetItemPieces(Name, ID);
			foreach (FPProJidPieceData fpproJidPieceData2 in itemPieces2)
			{
				// Type codes map as 0 Piece, 1 Glass, 2 Panel, 5 FittingLine, 6 FittingDash; any
				// other code stays Unknown, and the piece is dropped.
				JobType itemType = JobType.Unknown;
				int type = fpproJidPieceData2.type;
				if (type != 0)
				{
					switch (type)
					{
					case 1:
						itemType = JobType.Glass;
						break;
					case 2:
						itemType = JobType.Panel;
						break;
					case 5:
						itemType = JobType.FittingLine;
						break;
					case 6:
						itemType = JobType.FittingDash;
						break;
					}
				}
				else
				{
					itemType = JobType.Piece;
				}
				// Becomes 1 only when every vertex lies inside the box. The loop stops with 0 at
				// the first outside vertex, and a piece with no vertices leaves it at 0.
				int inside = 0;
				if (itemType != JobType.Unknown)
				{
					JobProductionItemComponent jobProductionItemComponent = new JobProductionItemComponent();
					jobProductionItemComponent.Type = itemType;
					JobProductionItemComponentPoint[] boundedPoints = new JobProductionItemComponentPoint[fpproJidPieceData2.vertix.Length];
					int index = 0;
					while (index < boundedPoints.Length)
					{
						// Bounds are inclusive: with x 0..1000, a vertex at x 1000 is inside and
						// one at 1000.5 is not.
						if (fpproJidPieceData2.vertix[index].y >= minY && fpproJidPieceData2.vertix[index].y <= maxY && fpproJidPieceData2.vertix[index].x >= minX && fpproJidPieceData2.vertix[index].x <= maxX)
						{
							boundedPoints[index] = new JobProductionItemComponentPoint(index, fpproJidPieceData2.vertix[index].x, fpproJidPieceData2.vertix[index].y);
							inside = 1;
						}
						else
						{
							inside = 0;
							break;
						}
						checked
						{
							index++;
						}
					}
					// A fitting wholly inside the box is kept under its own code with all its
					// vertices, without any barcode or node code check.
					if (inside == 1 && (itemType == JobType.FittingLine || itemType == JobType.FittingDash))
					{
						codes.Add(fpproJidPieceData2.code.ToString());
						jobProductionItemComponent.AddCode(fpproJidPieceData2.code.ToString());
						JobProductionItemComponentPoint[] fittingPoints = new JobProductionItemComponentPoint[fpproJidPieceData2.vertix.Length];
						int pointIndex;
						for (pointIndex = 0; pointIndex < fittingPoints.Length; pointIndex++)
						{
							fittingPoints[pointIndex] = new JobProductionItemComponentPoint(pointIndex, fpproJidPieceData2.vertix[pointIndex].x, fpproJidPieceData2.vertix[pointIndex].y);
						}
						jobProductionItemComponent.SetPoints(fittingPoints);
						jobProductionItemComponentCollection.Items.Add(jobProductionItemComponent);
					}
					else
					{
						// Every other piece, and any fitting not wholly inside the box, is kept
						// only on a barcode and node code match, the same test as the first pass.
						foreach (FPProItemData fpproItemData2 in ListItemData)
						{
							if (fpproItemData2.barCode == fpproJidPieceData2.code.ToString())
							{
								for (int j = 0; j < NodeCode.Length; j++)
								{
									if (fpproJidPieceData2.NodeCode == NodeCode[j])
									{
										codes.Add(fpproItemData2.barCode);
										jobProductionItemComponent.AddCode(fpproItemData2.barCode);
										JobProductionItemComponentPoint[] piecePoints = new JobProductionItemComponentPoint[fpproJidPieceData2.vertix.Length];
										int pieceIndex = 0;
										while (pieceIndex < piecePoints.Length)
										{
											piecePoints[pieceIndex] = new JobProductionItemComponentPoint(pieceIndex, fpproJidPieceData2.vertix[pieceIndex].x, fpproJidPieceData2.vertix[pieceIndex].y);
											checked
											{
												pieceIndex++;
											}
										}
										jobProductionItemComponent.SetPoints(piecePoints);
										// The same component object is added once per matching
										// barcode entry and NodeCode entry, each time after
										// AddCode and SetPoints, so repeated values in either list
										// give repeated entries.
										jobProductionItemComponentCollection.Items.Add(jobProductionItemComponent);
									}
								}
							}
						}
					}
				}
			}
			// An empty collection still yields an empty GraphicsPath here, not null.
			return FPProJidReader.SetDataSource(jobProductionItemComponentCollection, false);
		}

		/// <summary>
		/// Turns each component's points into one GraphicsPath: fittings become separate two-point
		/// line segments, other components become polygons, and the whole path is mirrored
		/// vertically so that larger Y values are drawn higher. Returns null for a null collection.
		/// On any failure the partial path is disposed and the exception is rethrown. The caller
		/// owns and must dispose the returned path.
		/// </summary>
		public static GraphicsPath SetDataSource(JobProductionItemComponentCollection jobItem, bool refresh)
		{
			GraphicsPath graphicsPath = null;
			GraphicsPath result;
			try
			{
				if (jobItem != null)
				{
					graphicsPath = new GraphicsPath();
					// Tracks the highest original Y. Starting at 0 means the final shift is never
					// negative, so shapes lying wholly below Y 0 are only mirrored, not moved.
					double maxY = 0.0;
					foreach (IJobProductionItemComponent jobProductionItemComponent in jobItem)
					{
						// A marker per component lets a GraphicsPathIterator step through the
						// shared path one component at a time.
						graphicsPath.SetMarkers();
						JobProductionItemComponentPointCollection points = jobProductionItemComponent.Points;
						PointF[] pathPoints = new PointF[points.Count];
						int pointIndex = 0;
						foreach (IJobProductionItemComponentPoint jobProductionItemComponentPoint in points)
						{
							maxY = Math.Max(maxY, jobProductionItemComponentPoint.Y);
							pathPoints[pointIndex].X = (float)jobProductionItemComponentPoint.X;
							// Y is negated because GDI+ Y grows downward; the translation after
							// the loop moves the result back into positive range.
							pathPoints[pointIndex].Y = (float)(0.0 - jobProductionItemComponentPoint.Y);
							pointIndex++;
						}
						if (jobProductionItemComponent.Type == JobType.FittingDash || jobProductionItemComponent.Type == JobType.FittingLine)
						{
							if (pathPoints.Length >= 2)
							{
								GraphicsPath linePath = new GraphicsPath();
								checked
								{
									// Points are paired 0-1, 2-3 and so on, each pair its own
									// figure; with 5 points, segments 0-1 and 2-3 are drawn and
									// point 4 is ignored.
									for (int i = 1; i < pathPoints.Length; i += 2)
									{
										linePath.StartFigure();
										linePath.AddLine(pathPoints[i - 1], pathPoints[i]);
									}
									graphicsPath.AddPath(linePath, false);
								}
							}
						}
						else if (pathPoints.Length > 2)
						{
							// Components that are not fittings need at least 3 points to form a
							// polygon; with 2 or fewer they add nothing to the path.
							graphicsPath.AddPolygon(pathPoints);
						}
					}
					// Shifting by maxY makes y become maxY - y: with maxY 2000, a point at Y 2000
					// lands at 0 and a point at Y 0 lands at 2000.
					Matrix matrix = new Matrix();
					matrix.Translate(0f, (float)maxY);
					graphicsPath.Transform(matrix);
				}
				result = graphicsPath;
			}
			catch
			{
				// The half-built path is reset and disposed so its GDI+ resources are released;
				// the rethrow passes the original exception to the caller unchanged.
				if (graphicsPath != null)
				{
					graphicsPath.Reset();
					graphicsPath.Dispose();
					graphicsPath = null;
				}
				throw;
			}
			return result;
		}

		/// <summary>
		/// BinaryReader over the job file that also keeps the FileStream so callers can seek to
		/// absolute byte offsets; closing it also closes the file.
		/// </summary>
		private class JidReader : BinaryReader
		{
			public JidReader(FileStream input) : base(input)
			{
				this.stream = input;
			}

			public JidReader(FileStream input, Encoding encoding) : base(input, encoding)
			{
				this.stream = input;
			}

			/// <summary>
			/// Reads and moves the underlying stream position directly; the item-scanning methods
			/// use it to jump over headers and unwanted records.
			/// </summary>
			public long Position
			{
				get
				{
					return this.stream.Position;
				}
				set
				{
					this.stream.Position = value;
				}
			}

			/// <summary>
			/// Consumes exactly count bytes (fewer only at end of stream) but keeps text only up to
			/// the first zero byte, so fixed-width fields always advance by their full width. Each
			/// byte maps to the char with the same code, with no multibyte decoding; a field
			/// starting with 0 gives an empty string.
			/// </summary>
			public string ReadString(int count)
			{
				StringBuilder stringBuilder = new StringBuilder(count);
				byte[] bytes = base.ReadBytes(count);
				checked
				{
					int last = bytes.Length - 1;
					for (int i = 0; i <= last; i++)
					{
						byte b = bytes[i];
						if (b == 0)
						{
							break;
						}
						stringBuilder.Append(Convert.ToChar(b));
					}
					return stringBuilder.ToString();
				}
			}

			/// <summary>
			/// Job header layout: 17-byte version, 2-byte item count, 100-byte description, 13-byte
			/// code and 140 skipped bytes, 272 bytes in all, which is the offset where item records
			/// begin.
			/// </summary>
			public FPProJidMainData ReadMain()
			{
				FPProJidMainData mainData = default(FPProJidMainData);
				mainData.version = this.ReadString(17);
				mainData.nItems = this.ReadUInt16();
				mainData.description = this.ReadString(100);
				mainData.code = this.ReadString(13);
				base.ReadBytes(140);
				return mainData;
			}

			/// <summary>
			/// Item header layout, 255 bytes: 4 dataSize, 1 square, 100 description, 2 piece count,
			/// 8 xMax, 8 yMax, 2 vertex count, 2 id, 20 label, 13 code, 95 skipped. pieces and
			/// vertix are left null for the caller to fill.
			/// </summary>
			public FPProJidItemData ReadItem()
			{
				FPProJidItemData itemData = default(FPProJidItemData);
				itemData.dataSize = this.ReadUInt32();
				itemData.square = this.ReadByte();
				itemData.description = this.ReadString(100);
				itemData.nPieces = this.ReadUInt16();
				itemData.xMax = this.ReadDouble();
				itemData.yMax = this.ReadDouble();
				itemData.nVertix = this.ReadInt16();
				itemData.id = this.ReadInt16();
				itemData.label = this.ReadString(20);
				itemData.code = this.ReadString(13);
				itemData.pieces = null;
				itemData.vertix = null;
				base.ReadBytes(95);
				return itemData;
			}

			/// <summary>
			/// Reads nVertix pairs of doubles, x then y, 16 bytes each; a count of 0 gives an empty
			/// array.
			/// </summary>
			public FPProJidVertixData[] ReadItemVertix(int nVertix)
			{
				FPProJidVertixData[] vertix = new FPProJidVertixData[nVertix];
				checked
				{
					int last = nVertix - 1;
					for (int i = 0; i <= last; i++)
					{
						vertix[i].x = this.ReadDouble();
						vertix[i].y = this.ReadDouble();
					}
					return vertix;
				}
			}

			/// <summary>
			/// Each piece is a 32-byte header (2 type, 2 vertex count, 2 id, 20 code, 2 node code,
			/// 4 skipped) followed by 16 bytes per vertex, so a 4-vertex piece takes 96 bytes.
			/// Records are read back to back, so the stream must start on the first piece.
			/// </summary>
			public FPProJidPieceData[] ReadItemPieces(int nPieces)
			{
				List<FPProJidPieceData> list = new List<FPProJidPieceData>(nPieces);
				checked
				{
					int last = nPieces - 1;
					for (int i = 0; i <= last; i++)
					{
						FPProJidPieceData fpproJidPieceData = default(FPProJidPieceData);
						fpproJidPieceData.type = this.ReadUInt16();
						fpproJidPieceData.nVertix = this.ReadUInt16();
						fpproJidPieceData.id = this.ReadInt16();
						fpproJidPieceData.code = this.ReadString(20);
						fpproJidPieceData.NodeCode = this.ReadUInt16();
						base.ReadBytes(4);
						fpproJidPieceData.vertix = new FPProJidVertixData[fpproJidPieceData.nVertix];
						int lastVertix = fpproJidPieceData.vertix.Length - 1;
						for (int j = 0; j <= lastVertix; j++)
						{
							fpproJidPieceData.vertix[j].x = this.ReadDouble();
							fpproJidPieceData.vertix[j].y = this.ReadDouble();
						}
						list.Add(fpproJidPieceData);
					}
					return list.ToArray();
				}
			}

			private FileStream stream;
		}

		/// <summary>
		/// Read-only enumerable view over profiles for outside code; code in the same assembly
		/// fills it through the internal Items list.
		/// </summary>
		public class JobProductionItemProfileCollection : IEnumerable<IJobProductionItemProfile>, IEnumerable
		{
			internal List<IJobProductionItemProfile> Items
			{
				get
				{
					return this._items;
				}
			}

			public JobProductionItemProfileCollection()
			{
			}

			internal JobProductionItemProfileCollection(params IJobProductionItemProfile[] list)
			{
				this._items.AddRange(list);
			}

			/// <summary>
			/// Items of other types are skipped silently, so the count can be lower than the source
			/// list's.
			/// </summary>
			internal JobProductionItemProfileCollection(IList list)
			{
				foreach (object item in list)
				{
					if (item is IJobProductionItemProfile)
					{
						this._items.Add((IJobProductionItemProfile)item);
					}
				}
			}

			internal JobProductionItemProfileCollection(IList<IJobProductionItemProfile> list)
			{
				this._items.AddRange(list);
			}

			public IJobProductionItemProfile this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			public IEnumerator<IJobProductionItemProfile> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			/// <summary>
			/// Distinct Series values in first-seen order, compared as exact strings; the Contains
			/// check is a linear scan, so cost grows with the square of the distinct count.
			/// </summary>
			public IEnumerable<string> GetSeries()
			{
				List<string> list = new List<string>();
				foreach (IJobProductionItemProfile jobProductionItemProfile in this._items)
				{
					if (!list.Contains(jobProductionItemProfile.Series))
					{
						list.Add(jobProductionItemProfile.Series);
					}
				}
				return list;
			}

			public int Count
			{
				get
				{
					return this._items.Count;
				}
			}

			private readonly List<IJobProductionItemProfile> _items = new List<IJobProductionItemProfile>();
		}

		public class JobProductionItemPanelCollection : IEnumerable<IJobProductionItemPanel>, IEnumerable
		{
			internal List<IJobProductionItemPanel> Items
			{
				get
				{
					return this._items;
				}
			}

			public JobProductionItemPanelCollection()
			{
			}

			internal JobProductionItemPanelCollection(params IJobProductionItemPanel[] list)
			{
				this._items.AddRange(list);
			}

			internal JobProductionItemPanelCollection(IList list)
			{
				foreach (object item in list)
				{
					if (item is IJobProductionItemPanel)
					{
						this._items.Add((IJobProductionItemPanel)item);
					}
				}
			}

			internal JobProductionItemPanelCollection(IList<IJobProductionItemPanel> list)
			{
				this._items.AddRange(list);
			}

			public IJobProductionItemPanel this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			public IEnumerator<IJobProductionItemPanel> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			/// <summary>
			/// Distinct panel Type values in first-seen order, compared as exact, case-sensitive
			/// strings.
			/// </summary>
			public IEnumerable<string> GetTypes()
			{
				List<string> list = new List<string>();
				foreach (IJobProductionItemPanel jobProductionItemPanel in this._items)
				{
					if (!list.Contains(jobProductionItemPanel.Type))
					{
						list.Add(jobProductionItemPanel.Type);
					}
				}
				return list;
			}

			public int Count
			{
				get
				{
					return this._items.Count;
				}
			}

			private readonly List<IJobProductionItemPanel> _items = new List<IJobProductionItemPanel>();
		}

		public class JobProductionItemGlassCollection : IEnumerable<IJobProductionItemGlass>, IEnumerable
		{
			internal List<IJobProductionItemGlass> Items
			{
				get
				{
					return this._items;
				}
			}

			public JobProductionItemGlassCollection()
			{
			}

			internal JobProductionItemGlassCollection(params IJobProductionItemGlass[] list)
			{
				this._items.AddRange(list);
			}

			internal JobProductionItemGlassCollection(IList list)
			{
				foreach (object item in list)
				{
					if (item is IJobProductionItemGlass)
					{
						this._items.Add((IJobProductionItemGlass)item);
					}
				}
			}

			internal JobProductionItemGlassCollection(IList<IJobProductionItemGlass> list)
			{
				this._items.AddRange(list);
			}

			public IJobProductionItemGlass this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			public IEnumerator<IJobProductionItemGlass> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			/// <summary>
			/// Distinct glass Type values in first-seen order, using the same exact-match rule as
			/// the panel collection.
			/// </summary>
			public IEnumerable<string> GetTypes()
			{
				List<string> list = new List<string>();
				foreach (IJobProductionItemGlass jobProductionItemGlass in this._items)
				{
					if (!list.Contains(jobProductionItemGlass.Type))
					{
						list.Add(jobProductionItemGlass.Type);
					}
				}
				return list;
			}

			public int Count
			{
				get
				{
					return this._items.Count;
				}
			}

			private readonly List<IJobProductionItemGlass> _items = new List<IJobProductionItemGlass>();
		}

		public class JobProductionItemFittingCollection : IEnumerable<IJobProductionItemFitting>, IEnumerable
		{
			internal List<IJobProductionItemFitting> Items
			{
				get
				{
					return this._items;
				}
			}

			public JobProductionItemFittingCollection()
			{
			}

			internal JobProductionItemFittingCollection(params IJobProductionItemFitting[] list)
			{
				this._items.AddRange(list);
			}

			internal JobProductionItemFittingCollection(IList list)
			{
				foreach (object item in list)
				{
					if (item is IJobProductionItemFitting)
					{
						this._items.Add((IJobProductionItemFitting)item);
					}
				}
			}

			internal JobProductionItemFittingCollection(IList<IJobProductionItemFitting> list)
			{
				this._items.AddRange(list);
			}

			public IJobProductionItemFitting this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			public IEnumerator<IJobProductionItemFitting> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			/// <summary>
			/// Distinct Type values of the fittings whose Category equals category exactly; a null
			/// or empty category returns an empty list, not all types.
			/// </summary>
			public IEnumerable<string> GetTypeByCategory(string category)
			{
				List<string> list = new List<string>();
				if (!string.IsNullOrEmpty(category))
				{
					foreach (IJobProductionItemFitting jobProductionItemFitting in this._items)
					{
						if (jobProductionItemFitting.Category == category && !list.Contains(jobProductionItemFitting.Type))
						{
							list.Add(jobProductionItemFitting.Type);
						}
					}
				}
				return list;
			}

			public int Count
			{
				get
				{
					return this._items.Count;
				}
			}

			private readonly List<IJobProductionItemFitting> _items = new List<IJobProductionItemFitting>();
		}

		/// <summary>
		/// Same list-wrapper pattern as the other collections, with no grouping helper.
		/// </summary>
		public class JobProductionItemSectionCollection : IEnumerable<IJobProductionItemSection>, IEnumerable
		{
			internal List<IJobProductionItemSection> Items
			{
				get
				{
					return this._items;
				}
			}

			public JobProductionItemSectionCollection()
			{
			}

			internal JobProductionItemSectionCollection(params IJobProductionItemSection[] list)
			{
				this._items.AddRange(list);
			}

			internal JobProductionItemSectionCollection(IList list)
			{
				foreach (object item in list)
				{
					if (item is IJobProductionItemSection)
					{
						this._items.Add((IJobProductionItemSection)item);
					}
				}
			}

			internal JobProductionItemSectionCollection(IList<IJobProductionItemSection> list)
			{
				this._items.AddRange(list);
			}

			public IJobProductionItemSection this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			public IEnumerator<IJobProductionItemSection> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			public int Count
			{
				get
				{
					return this._items.Count;
				}
			}

			private readonly List<IJobProductionItemSection> _items = new List<IJobProductionItemSection>();

			/// <summary>
			/// Declares the same members as FPProJidReader.IJobProductionItem but is a separate
			/// nested type, so implementing one does not satisfy the other.
			/// </summary>
			public interface IJobProductionItem : FPProJidReader.IJobProductionItemInfo, FPProJidReader.IJobItemInfo, FPProJidReader.IJobBarCode
			{
				bool FindElement(string code, out FPProJidReader.IJobItemElement element);

				bool FindFirstElement(out FPProJidReader.IJobItemElement element);

				bool FindLastElement(out FPProJidReader.IJobItemElement element);

				bool FindNextElement(string code, out FPProJidReader.IJobItemElement element);

				bool FindPreviousElement(string code, out FPProJidReader.IJobItemElement element);

				JobProductionItemComponentCollection GetComponents();

				FPProJidReader.JobProductionItemFittingCollection GetFittings(string line);

				FPProJidReader.JobProductionItemFittingCollection GetFittings();

				string GetFittingsTypes(string category);

				FPProJidReader.JobProductionItemGlassCollection GetGlasses();

				string GetGlassesTypes();

				FPProJidReader.JobProductionItemPanelCollection GetPanels();

				string GetPanelsTypes();

				FPProJidReader.JobProductionItemProfileCollection GetProfiles();

				string GetProfilesSeries();

				FPProJidReader.JobProductionItemSectionCollection GetSections(FPProJidReader.JobOrientationType orientation);
			}
		}

		public interface IJobBarCode
		{
			string GetBarCode(string type);
		}

		public interface IJobDxf
		{
			string DXF { get; }

			string FullDXF { get; }

			Image GetDXF(int width, int height);
		}

		public interface IJobElement
		{
			string Code { get; }

			JobType Element { get; }

			string FullDescription { get; }

			Image GetImage(int width, int height);
		}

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

		public interface IJobItemElement : FPProJidReader.IJobElement
		{
			FPProJidReader.JobOrientationType Orientation { get; }
		}

		public interface IJobItemInfo
		{
			string Code { get; }

			int ID { get; }

			string FullCode { get; }

			string Description { get; }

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

			System.Drawing.Image GetImage();

			System.Drawing.Image GetImage(int width, int height);

			byte[] GetImageStream();

			byte[] GetImageStream(ImageFormat format);

			byte[] GetImageStream(int width, int height);

			byte[] GetImageStream(ImageFormat format, int width, int height);
		}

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

		public interface IJobProductionItem : FPProJidReader.IJobProductionItemInfo, FPProJidReader.IJobItemInfo, FPProJidReader.IJobBarCode
		{
			bool FindElement(string code, out FPProJidReader.IJobItemElement element);

			bool FindFirstElement(out FPProJidReader.IJobItemElement element);

			bool FindLastElement(out FPProJidReader.IJobItemElement element);

			bool FindNextElement(string code, out FPProJidReader.IJobItemElement element);

			bool FindPreviousElement(string code, out FPProJidReader.IJobItemElement element);

			JobProductionItemComponentCollection GetComponents();

			FPProJidReader.JobProductionItemFittingCollection GetFittings(string line);

			FPProJidReader.JobProductionItemFittingCollection GetFittings();

			string GetFittingsTypes(string category);

			FPProJidReader.JobProductionItemGlassCollection GetGlasses();

			string GetGlassesTypes();

			FPProJidReader.JobProductionItemPanelCollection GetPanels();

			string GetPanelsTypes();

			FPProJidReader.JobProductionItemProfileCollection GetProfiles();

			string GetProfilesSeries();

			FPProJidReader.JobProductionItemSectionCollection GetSections(FPProJidReader.JobOrientationType orientation);
		}

		public interface IJobProductionItemFitting : FPProJidReader.IJobFitting
		{
			FPProJidReader.IJobProductionItemInfo Parent { get; }

			string Line { get; }
		}

		public interface IJobProductionItemGlass : FPProJidReader.IJobPane, FPProJidReader.IJobDxf, FPProJidReader.IJobItemElement, FPProJidReader.IJobElement, FPProJidReader.IJobBarCode
		{
			FPProJidReader.IJobProductionItemInfo Parent { get; }

			string FullCode { get; }
		}

		public interface IJobProductionItemInfo : FPProJidReader.IJobItemInfo, FPProJidReader.IJobBarCode
		{
			string[] ItemDocs { get; }

			string[] Docs { get; }

			int ItemDocsCount { get; }

			int DocsCount { get; }

			FPProJidReader.IJobProductionItem GetItem();

			FPProJidReader.IJobProductionItem GetNextItem();

			FPProJidReader.IJobProductionItem GetPrevItem();

			void AddRegister(string register);
		}

		public interface IJobProductionItemPanel : FPProJidReader.IJobPane, FPProJidReader.IJobDxf, FPProJidReader.IJobBarCode, FPProJidReader.IJobItemElement, FPProJidReader.IJobElement
		{
			FPProJidReader.IJobProductionItemInfo Parent { get; }

			string FullCode { get; }
		}

		public interface IJobProductionItemProfile : FPProJidReader.IJobProfile, FPProJidReader.IJobDxf, FPProJidReader.IJobItemElement, FPProJidReader.IJobElement, FPProJidReader.IJobBarCode
		{
			FPProJidReader.IJobProductionItemInfo Parent { get; }

			string FullCode { get; }

			bool IsLinear { get; }

			int Height { get; }

			int Width { get; }
		}

		public interface IJobProductionItemSection : FPProJidReader.IJobDxf
		{
			FPProJidReader.IJobProductionItemInfo Parent { get; }

			FPProJidReader.JobOrientationType Orientation { get; }
		}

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

		/// <summary>
		/// Byte-backed values 0 to 3 in declaration order; GetSections takes one of them.
		/// </summary>
		public enum JobOrientationType : byte
		{
			Unknown,
			Horizontal,
			Vertical,
			Both
		}
	}
}
