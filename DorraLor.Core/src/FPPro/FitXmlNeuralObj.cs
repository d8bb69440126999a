/*
 * Plain data holders for values taken from imported XML: a fit item and a piece each carry their
 * own fields plus a nested treatment. Every string field starts as an empty string, and each
 * Treatment starts as a new empty TreatXmlNeuralObj. Code can therefore read fields of a freshly
 * built object without null checks, unless a field has been reassigned to null.
 */
namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Represents a "Fit" object in imported XML
    /// </summary>
    public class FitXmlNeuralObj
    {
        public string Brand;
        public string Series;
        public string Code;
        public string Description;
        public string Class;
        public string Category;
        /// <summary>
        /// Qty and Length are held as raw text; nothing here parses or validates them as numbers.
        /// </summary>
        public string Qty;
        public string Length;
        public TreatXmlNeuralObj Treatment;

        public FitXmlNeuralObj()
        {
            Brand = string.Empty;
            Series = string.Empty;
            Code = string.Empty;
            Description = string.Empty;
            Class = string.Empty;
            Category = string.Empty;
            Qty = string.Empty;
            Length = string.Empty;
            // Creating the nested treatment here means Treatment.Code and similar reads work on a
            // new instance.
            Treatment = new TreatXmlNeuralObj();
        }
    }

    /// <summary>
    /// Represents a "Treat" object in imported XML
    /// </summary>
    public class TreatXmlNeuralObj
    {
        public string TrType;
        public string Code;
        public string ColorDescr;
        public string CodeTreat;
        public string Class;
        public string ColorRecId;
        public string TreatRecId;

        public TreatXmlNeuralObj()
        {
            TrType = string.Empty;
            Code = string.Empty;
            ColorDescr = string.Empty;
            CodeTreat = string.Empty;
            Class = string.Empty;
            ColorRecId = string.Empty;
            TreatRecId = string.Empty;
        }
    }

    /// <summary>
    /// Represents a piece element in imported XML
    /// </summary>
    public class PieceXmlNeuralObj
    {
        public string ClassicID;
		public string UniqueID;
        public TreatXmlNeuralObj Treatment;

        public PieceXmlNeuralObj()
        {
            ClassicID = string.Empty;
			UniqueID = string.Empty;
            // Pieces get their own empty treatment, just as fit items do, so the two types never
            // share one treatment instance by default.
            Treatment = new TreatXmlNeuralObj();
        }
    }
}
