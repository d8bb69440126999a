using System;
using System.Runtime.InteropServices;

namespace DorraLor.FPPro.Dlj
{
    /// <summary>
    /// TIPI DI PEZZO
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct DljPiece
    {
        [MarshalAsAttribute(UnmanagedType.U2)]
        public UInt16 Type;        // Tipo: PROFILO - VETRO - PANNELLO - DUMMY VUOTO - DUMMY COMPILATO
        [MarshalAsAttribute(UnmanagedType.U2)]
        public UInt16 NVertex;     // Numero di vertici/punti del pezzo

        [MarshalAsAttribute(UnmanagedType.I2)]
        public Int16 Id;         // "Codice BSPR", l'opzionale di "Lotto"
        /// <summary>
        /// ByValTStr reserves 20 ANSI bytes including the terminating null, so at most 19
        /// characters survive marshalling.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String BarCode;   // (Opzionale, di default stringa vuota) Barcode associato al pezzo
        /// <summary>
        /// With Pack = 1 the fields add up to 2+2+2+20+6 = 32 bytes, so this padding keeps the
        /// record at 32 bytes.
        /// </summary>
        [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 6)]
        public String Dummy;      // per allineamento a 32 byte
    }

    /// <summary>
    /// Struttura utilizzata da FunProveDlj per la lettura dei pezzi da DlxConv
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DljPoint
    {
        /// <summary>
        /// Two doubles with Pack = 1 make each point 16 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double X;
        [MarshalAs(UnmanagedType.R8)]
        public double Y;
    }

    /// <summary>
    /// The enum is signed, but Type is UInt16, so Unknown (-1) is stored there as 0xFFFF.
    /// </summary>
    public enum DljPieceType : short
    {
        Profile = 0,
        Glass = 1,
        Panel = 2,
        Dummy = 3,
        Fittings = 5,
        Unknown = -1
    };

}
