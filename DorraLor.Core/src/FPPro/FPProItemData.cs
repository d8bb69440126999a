/*
 * Holds the in-memory records that describe a job and its elements. FPProTreatmentData has a fixed
 * native layout so it can sit inside marshalled records. FPProItemData holds three treatments and
 * a list of App_Mac_Record machinings. JobItemData groups FPProItemData records into one list per
 * element kind. The FPProItemData copy constructor copies every public field by reflection, then
 * swaps in fresh Values and Machinings lists, so adding to or removing from a copy's lists leaves
 * the source untouched, although both still point to the same App_Mac_Record objects.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Surface treatment of a profile, glass, panel or fitting; embedded in the native records, so
    /// it is a struct with fixed-size strings. Two treatments are equal when name, colour and
    /// description are equal; ToString gives the three joined, for sorting and comparing.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct FPProTreatmentData
    {
        /// <summary>
        /// ByValTStr marshals into a fixed buffer of 31 characters that ends with a null, so at
        /// most 30 characters of name survive; longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string color;
        /// <summary>
        /// Description has room for 100 characters plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string description;

        public static bool operator ==(FPProTreatmentData a, FPProTreatmentData b)
        {
            // String equality is ordinal and case-sensitive, so "Red" and "red" differ; a null
            // field equals only another null field, not an empty string.
            return a.name == b.name && a.color == b.color && a.description == b.description;
        }

        public static bool operator !=(FPProTreatmentData a, FPProTreatmentData b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A null or non-treatment argument fails the type test and gives false.
            return obj is FPProTreatmentData && this == (FPProTreatmentData)obj;
        }

        public override int GetHashCode()
        {
            // Equal treatments give the same joined string and so the same hash, which keeps
            // hashing consistent with ==. Unequal treatments can still collide: name "a b" with
            // colour "c", and name "a" with colour "b c", both join to "a b c ...".
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            // string.Join treats a null field as empty, so a default struct gives two spaces, the
            // same text as three empty strings.
            return string.Join(" ", name, color, description);
        }
    }

    /// <summary>
    /// One applied machining of a piece (read from the LST/OPT files by FppFileManager).
    /// </summary>
    public class App_Mac_Record
    {
        /// <summary>
        /// String fields start empty, not null, so records filled only in part can be read without
        /// null checks.
        /// </summary>
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string MachineName = string.Empty;
        public short MachiningType;
        public short NeedQuote;
        public short ProfileMirroring;
        public double Quote1;
        public double Quote2;
        public string VarName = string.Empty;
        public short LinkedRecords;
        public short ReverseMachining;
        public string SubElementCode = string.Empty;
        public string SubElementSerie = string.Empty;
    }

    /// <summary>
    /// One element of a job (profile, bar, glass, panel, fitting, machining) as listed by the
    /// reports; filled from the design-program files by FppFileManager.
    /// </summary>
    public class FPProItemData
    {
        /// <summary>
        /// Values of Type (fitting unit of measure).
        /// </summary>
        public enum FittingsTypes { FittingORSparePart = 1, LinearFitting = 2, SquareFitting = 3, Gasket = 4 }

        public string jobName = string.Empty, JobDescription = string.Empty, ExJobName = string.Empty, ExJobDescription = string.Empty;
        public int ExJobItem;
        public int item;
        public string ItemDescription = string.Empty, ItemLabel = string.Empty;
        public string id = string.Empty, barCode = string.Empty, PieceID = string.Empty, Q3D_uniqueID = string.Empty;
        public string series = string.Empty, code = string.Empty, AltCode = string.Empty, TreatmentCode = string.Empty, stock_code = string.Empty;
        public string classe = string.Empty, classType = string.Empty, category = string.Empty, brand = string.Empty;
        public string Description = string.Empty, ElementTypeDescription = string.Empty, dxfFile = string.Empty;
        public string MachineName = string.Empty, LayerRef = string.Empty, NumCode = string.Empty;
        public FPProTreatmentData externalTreatment, internalTreatment, treatment;
        public FPReaderType readerType;
        public FPItemType itemType;
        public int indexValue;
        public int ElementType, usage, isarc, ous, vertix, Separa;
        public short Direction, ProfileMirroring, ExcludeFromDriverExport;
        public short AppliedMachinings, AddCheckSum, SingleCorrections, NeedColor;
        public short Type, ValuesNumber, MultiBar, BarNum, BarsNumber, SemiFinished;
        public ushort multiply;
        public int quantity, PieceMolt, BarId, setId, shapeId;
        public double FMultiply;
        public double length, height, width, area, perimeter, ThicknessDx, ThicknessSX;
        public double PieceLen, Residue, ReusableScrap, BarLengthHeader, PercUsed, PercReusable, PercScrap;
        public double HDoghe, LDoghe, RefillDoghe, WeightDoghe;
        public double abovePoint, data1, data2;
        /// <summary>
        /// Both lists start empty; the copy constructor keeps a null list only when the source
        /// holds null.
        /// </summary>
        public List<double> Values = new List<double>();
        public List<App_Mac_Record> Machinings = new List<App_Mac_Record>();

        /// <summary>
        /// Needed because declaring the copy constructor removes the implicit parameterless one.
        /// </summary>
        public FPProItemData()
        {
        }

        /// <summary>
        /// Copies every field; the Values and Machinings lists are copied into new lists.
        /// </summary>
        public FPProItemData(FPProItemData source)
        {
            // Reflection reaches every public instance field, including any added later, with no
            // change here. Struct fields such as the treatments are copied by value, while the two
            // list fields first receive the source's references and are replaced just below.
            foreach (FieldInfo field in typeof(FPProItemData).GetFields(BindingFlags.Instance | BindingFlags.Public))
                field.SetValue(this, field.GetValue(source));
            // Without this step, the copy and the source would share one Values list, and adding
            // to either would change both.
            if (source.Values != null)
                Values = new List<double>(source.Values);
            if (source.Machinings != null)
                Machinings = new List<App_Mac_Record>(source.Machinings);
        }
    }

    /// <summary>
    /// Job item (window, door...) with its lists of elements.
    /// </summary>
    public class JobItemData
    {
        public string jobName = string.Empty, jobDescription = string.Empty;
        public int item;
        public string label = string.Empty, description = string.Empty, note = string.Empty, NameStr = string.Empty;
        public string location = string.Empty;
        public int Barrotillo;
        public int quantity;
        public int Computed;
        public double length, height, area, Weight, Perimeter;
        public string internalTreatment = string.Empty, externalTreatment = string.Empty, fitTreatment = string.Empty;
        public string panelTreatment = string.Empty, glassTreatment = string.Empty;
        public double cuttingTime, machiningTime, mountingTime, placingTime, CompositionTime, DesignTime;
        public double StyleWeightGlass, StyleWeightPanel, StyleWeightProfile;
        public int external_view, alt_view_present;
        public List<FPProItemData> OPTList = new List<FPProItemData>(), OPAList = new List<FPProItemData>();
        public List<FPProItemData> LSTList = new List<FPProItemData>(), LSAList = new List<FPProItemData>();
        public List<FPProItemData> GLSList = new List<FPProItemData>(), PANList = new List<FPProItemData>();
        public List<FPProItemData> FITList = new List<FPProItemData>(), MACList = new List<FPProItemData>();
        public List<VarItemData> VARList = new List<VarItemData>();
    }
}
