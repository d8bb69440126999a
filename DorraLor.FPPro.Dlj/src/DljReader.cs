using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DorraLor.FPPro.Dlj
{
    /// <summary>
    /// Reads the pieces of a .dlj job file into DljPiece/DljPoint records, item by item. Layout: a
    /// 272-byte header (17-byte version whose last four characters are the number, item count),
    /// then per item a 255-byte header (label at byte 127), its outline and its pieces; a piece
    /// header is 32 bytes up to version 4, 50 bytes in version 5 and 60 bytes after.
    /// </summary>
    public class DljReader
    {
        public class DljItem
        {
            public short Id;
            public string Label;
            public List<DljPiece> Pieces = new List<DljPiece>();
            public List<DljPoint[]> Points = new List<DljPoint[]>();
        }

        public int Version { get; private set; }
        public List<DljItem> Items { get; private set; }

        public DljReader(string dljPath)
        {
            Items = new List<DljItem>();
            using (var reader = new BinaryReader(File.OpenRead(dljPath)))
            {
                string version = ReadString(reader, 17);
                Version = Convert.ToInt32(version.Substring(version.Length - 4, 4));
                int nItems = reader.ReadUInt16();
                reader.BaseStream.Position += 253;
                int pieceHeaderSize = Version < 5 ? 32 : (Version == 5 ? 50 : 60);

                for (int i = 0; i < nItems; i++)
                {
                    byte[] header = reader.ReadBytes(255);
                    var item = new DljItem();
                    int nPieces = BitConverter.ToUInt16(header, 105);
                    int nVertex = BitConverter.ToInt16(header, 123);
                    item.Id = BitConverter.ToInt16(header, 125);
                    item.Label = Encoding.Default.GetString(header, 127, 20).Split('\0')[0];
                    reader.BaseStream.Position += nVertex * Marshal.SizeOf(typeof(DljPoint));

                    for (int p = 0; p < nPieces; p++)
                    {
                        // The first 26 bytes are the DljPiece fields; the rest of a longer header
                        // is skipped.
                        byte[] pieceBytes = new byte[Marshal.SizeOf(typeof(DljPiece))];
                        Array.Copy(reader.ReadBytes(pieceHeaderSize), pieceBytes, 26);
                        DljPiece piece = ToStruct<DljPiece>(pieceBytes);
                        var points = new DljPoint[piece.NVertex];
                        for (int v = 0; v < points.Length; v++)
                            points[v] = ToStruct<DljPoint>(reader.ReadBytes(Marshal.SizeOf(typeof(DljPoint))));
                        item.Pieces.Add(piece);
                        item.Points.Add(points);
                    }
                    Items.Add(item);
                }
            }
        }

        private static string ReadString(BinaryReader reader, int count)
        {
            return Encoding.Default.GetString(reader.ReadBytes(count)).Split('\0')[0];
        }

        private static T ToStruct<T>(byte[] bytes)
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
