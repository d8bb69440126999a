namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// .dlj file header (FPProJidReader.ReadMain).
    /// </summary>
    public struct FPProJidMainData
    {
        public string version;
        public ushort nItems;
        public string description;
        public string code;
    }

    /// <summary>
    /// .dlj item header with its outline and pieces (FPProJidReader.ReadItem).
    /// </summary>
    public struct FPProJidItemData
    {
        public uint dataSize;
        public byte square;
        public string description;
        public ushort nPieces;
        public double xMax;
        public double yMax;
        public short nVertix;
        public short id;
        public string label;
        public string code;
        public FPProJidPieceData[] pieces;
        public FPProJidVertixData[] vertix;
    }

    /// <summary>
    /// .dlj piece header and outline (FPProJidReader.ReadItemPieces).
    /// </summary>
    public struct FPProJidPieceData
    {
        public ushort type;
        public ushort nVertix;
        public short id;
        public string code;
        public int nodeCode;
        public string oldIdCode;
        public string layerRef;
        public FPProJidVertixData[] vertix;
    }

    public struct FPProJidVertixData
    {
        public double x;
        public double y;
    }
}
