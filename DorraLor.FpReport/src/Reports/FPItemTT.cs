/*
 * Holds the data for one job item in the TT report: identity and size text, per-category counts
 * and names, a long block of thermal values kept as strings, a few numeric fields, a list of
 * TTProfComb and string lists for images. The constructor gives every field a starting value, so
 * no string or list begins null. ClearTTValue puts most of the thermal block back to those
 * starting values and leaves identity, counts, names, lists and image data as they are, so the
 * same instance can take a fresh set of thermal results.
 */
using System.Collections.Generic;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Classe di comodo per caricare i dati del singolo item
    /// per report del template TT (Trasmittanza Termica)
    /// </summary>
    public class FPItemTT
    {
        public int JobItem;
        public string JobLabel;
        public string Description;
        public int Multiply;
        public string Size;
        public string SizeSingle;
        public string SizeTotal;
        public int ProfilesItemsNum;
        public string ProfilesItemsName;
        public int ExternalColorItemsNum;
        public int InternalColorItemsNum;
        public int FittingsColorItemsNum;
        public string ColorItemName;
        public int GlassesItemsNum;
        public string GlassesItemName;
        public int PanelsItemsNum;
        public string PanelsItemName;
        /// <summary>
        /// Thermal values are stored as text. TT_Uw, TT_Ag, TT_Lg, TT_UgCustom, TT_PSIgCustom,
        /// TT_DeltaR and TT_Uwm start at "0", and the rest start empty. Code that parses these as
        /// numbers therefore gets zero from the first group, while an empty string from the second
        /// group would not parse.
        /// </summary>
        public string TT_Uw;
        public string TT_Ag;
        public string TT_Ap;
        public string TT_Af;
        public string TT_Lg;
        public string TT_Lp;
        public string TT_UgM;
        public string TT_UpM;
        public string TT_UfM;
        public string TT_PSIgM;
        public string TT_PSIpM;
        public string TT_GlassesNum;
        public string TT_PanelsNum;
        public string TT_Numerator;
        public string TT_Denominator;
        public string TT_UgCustom;
        public string TT_PSIgCustom;
        public string TT_UpHLouvres;
        public string TT_UpVLouvres;
        public string TT_UpCasson;
        public string TT_PSIpHLouvres;
        public string TT_PSIpVLouvres;
        public string TT_Rsh;
        public string TT_Tw;
        public string TT_Tws;
        public string TT_Uws;
        public string TT_DeltaR;
        public string TT_Uwm;
        public string TT_Variant;
        public string TT_VariantFacade;
        public string TT_FSgTOT;
        public string TT_PSImf;
        public string TT_PSItf;
        public string TT_ScrewsDeltaU;
        public string TT_Am;
        public string TT_At;
        public string TT_Lmg;
        public string TT_Ltg;
        public string TT_Lmf;
        public string TT_Ltf;
        public string TT_UmM;
        public string TT_UtM;
        public string TT_PSImgM;
        public string TT_PSItgM;
        public string TT_FacadeType;
        /// <summary>
        /// Unlike the string block above, these five fields are numeric and start at 0, both here
        /// and after ClearTTValue.
        /// </summary>
        public int TT_CalcDimStd;
        public double TT_DimStdL;
        public double TT_DimStdH;
        public int TT_TelaioIncassatoVerticale;
        public int TT_TelaioIncassatoOrizzontale;
        // In caso di finestre composte da più blocchi di profili e solo per
        // i pezzi composti da più blocchi va a calcolare una lista di profili
        // per formulare dei profili riassuntivi
        public List<TTProfComb> ATTProfComb;

        // Image const
        public List<string> Profiles;
        /// <summary>
        /// These lists are separate from the count fields such as ProfilesItemsNum and
        /// GlassesItemsNum. Nothing in this class keeps a list's length in step with its count.
        /// </summary>
        public List<string> Glasses;
        public List<string> Panels;
        public List<string> InternalColor;
        public List<string> ExternalColor;
        public List<string> FittingsColor;
        public string imageItem;

        /// <summary>
        /// Sets every field explicitly: strings to empty or "0", numbers to 0, and each list to a
        /// new empty instance. Code that fills the object can call Add on any list without a null
        /// check.
        /// </summary>
        public FPItemTT()
        {
            // Initialize all
            JobItem = 0;
            JobLabel = string.Empty;
            Description = string.Empty;
            Multiply = 0;
            Size = string.Empty;
            SizeSingle = string.Empty;
            SizeTotal = string.Empty;
            ProfilesItemsNum = 0;
            ProfilesItemsName = string.Empty;
            ExternalColorItemsNum = 0;
            InternalColorItemsNum = 0;
            FittingsColorItemsNum = 0;
            ColorItemName = string.Empty;
            GlassesItemsNum = 0;
            GlassesItemName = string.Empty;
            PanelsItemsNum = 0;
            PanelsItemName = string.Empty;
            // The thermal defaults set here match the ones ClearTTValue restores, except for
            // TT_DeltaR and TT_FSgTOT, which the constructor sets but ClearTTValue does not.
            TT_Uw = "0";
            TT_Ag = "0";
            TT_Ap = string.Empty;
            TT_Af = string.Empty;
            TT_Lg = "0";
            TT_Lp = string.Empty;
            TT_UgM = string.Empty;
            TT_UpM = string.Empty;
            TT_UfM = string.Empty;
            TT_PSIgM = string.Empty;
            TT_PSIpM = string.Empty;
            TT_GlassesNum = string.Empty;
            TT_PanelsNum = string.Empty;
            TT_Numerator = string.Empty;
            TT_Denominator = string.Empty;
            TT_UgCustom = "0";
            TT_PSIgCustom = "0";
            TT_UpHLouvres = string.Empty;
            TT_UpVLouvres = string.Empty;
            TT_UpCasson = string.Empty;
            TT_PSIpHLouvres = string.Empty;
            TT_PSIpVLouvres = string.Empty;
            TT_Rsh = string.Empty;
            TT_Tw = string.Empty;
            TT_Tws = string.Empty;
            TT_Uws = string.Empty;
            TT_DeltaR = "0";
            TT_Uwm = "0";
            TT_Variant = string.Empty;
            TT_VariantFacade = string.Empty;
            TT_FSgTOT = string.Empty;
            TT_PSImf = string.Empty;
            TT_PSItf = string.Empty;
            TT_ScrewsDeltaU = string.Empty;
            TT_Am = string.Empty;
            TT_At = string.Empty;
            TT_Lmg = string.Empty;
            TT_Ltg = string.Empty;
            TT_Lmf = string.Empty;
            TT_Ltf = string.Empty;
            TT_UmM = string.Empty;
            TT_UtM = string.Empty;
            TT_PSImgM = string.Empty;
            TT_PSItgM = string.Empty;
            TT_FacadeType = string.Empty;
            TT_CalcDimStd = 0;
            TT_DimStdL = 0;
            TT_DimStdH = 0;
            TT_TelaioIncassatoVerticale = 0;
            TT_TelaioIncassatoOrizzontale = 0;
            // The combination list starts empty. ClearTTValue does not clear it, so entries added
            // for one calculation remain after a reset.
            ATTProfComb = new List<TTProfComb>();
            // Image Const
            Profiles = new List<string>();
            Glasses = new List<string>();
            Panels = new List<string>();
            InternalColor = new List<string>();
            ExternalColor = new List<string>();
            FittingsColor = new List<string>();
            // imageItem starts empty and is not touched by ClearTTValue.
            imageItem = string.Empty;
        }

        /// <summary>
        /// Resets the thermal values without touching JobItem, JobLabel, Description, sizes,
        /// counts, names or any list. For example, a field set to "1.4" goes back to "0" if it is
        /// one of the zero-default fields, or to empty otherwise. TT_DeltaR and TT_FSgTOT are not
        /// assigned here and keep their last values.
        /// </summary>
        public void ClearTTValue()
        {
            // TT_Uw, TT_Ag and TT_Lg go back to "0" rather than empty, matching the constructor.
            TT_Uw = "0";
            TT_Ag = "0";
            TT_Ap = string.Empty;
            TT_Af = string.Empty;
            TT_Lg = "0";
            TT_Lp = string.Empty;
            TT_UgM = string.Empty;
            TT_UpM = string.Empty;
            TT_UfM = string.Empty;
            TT_PSIgM = string.Empty;
            TT_PSIpM = string.Empty;
            TT_GlassesNum = string.Empty;
            TT_PanelsNum = string.Empty;
            TT_Numerator = string.Empty;
            TT_Denominator = string.Empty;
            // The two custom values also go back to "0", so a value entered for a previous
            // calculation does not carry over.
            TT_UgCustom = "0";
            TT_PSIgCustom = "0";
            TT_UpHLouvres = string.Empty;
            TT_UpVLouvres = string.Empty;
            TT_UpCasson = string.Empty;
            TT_PSIpHLouvres = string.Empty;
            TT_PSIpVLouvres = string.Empty;
            TT_Rsh = string.Empty;
            TT_Tw = string.Empty;
            TT_Tws = string.Empty;
            TT_Uws = string.Empty;
            // TT_Uwm returns to "0". TT_DeltaR, which the constructor sets to "0" just before
            // TT_Uwm, is not reset in this method.
            TT_Uwm = "0";
            TT_Variant = string.Empty;
            TT_VariantFacade = string.Empty;
            TT_PSImf = string.Empty;
            TT_PSItf = string.Empty;
            TT_ScrewsDeltaU = string.Empty;
            TT_Am = string.Empty;
            TT_At = string.Empty;
            TT_Lmg = string.Empty;
            TT_Ltg = string.Empty;
            TT_Lmf = string.Empty;
            TT_Ltf = string.Empty;
            TT_UmM = string.Empty;
            TT_UtM = string.Empty;
            TT_PSImgM = string.Empty;
            TT_PSItgM = string.Empty;
            TT_FacadeType = string.Empty;
            // The numeric fields return to 0, so TT_DimStdL and TT_DimStdH read 0.0 after a reset.
            TT_CalcDimStd = 0;
            TT_DimStdL = 0;
            TT_DimStdH = 0;
            TT_TelaioIncassatoVerticale = 0;
            TT_TelaioIncassatoOrizzontale = 0;
        }
    }
}
