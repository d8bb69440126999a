using FppFileManager;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Item data for structural, crossbar and wind-load calculation reports; the calculated values
    /// are kept as strings ready for printing.
    /// </summary>
    public class FPItemJX
    {
        /// <summary>
        /// Fields up to PanelsItemName mirror the item table shown in the report.
        /// </summary>
        public int JobItem;             //voce
        public string JobLabel;         //tipo
        public string Description;      //descrizione
        public int Multiply;            //moltiplicatore
        public string Size;             //misure
        public string SizeSingle;       //misure del singolo prodotto
        public string SizeTotal;        //misure del set di prodotti (misura totale)
        public int ProfilesItemsNum;    //numero di profili impiegati nella struttura
        public string ProfilesItemName; //serie profili impiegate nella struttura
        public int ExternalColorItemsNum;//numero di colori esterni impiegati nella struttura
        public int InternalColorItemsNum;//numero di colori interni impiegati nella struttura
        public int FittingsColorItemsNum;//numero di colori fitting impiegati nella struttura
        public string ColorItemName;    //serie colori impiegate nella struttura
        public int GlassesItemsNum;     //numero di vetri impiegati nella struttura
        public string GlassesItemName;  //serie vetri impiegati nella struttura
        public int PanelsItemsNum;      //numero di pannelli impiegati nella struttura
        public string PanelsItemName;   //serie pannelli impiegati nella struttura

        /// <summary>
        /// JX_ fields hold the mullion calculation values, TRV_ the crossbar ones and VENTO_ the
        /// wind-load ones; each group is printed only when its Do...StaticCalc flag is true.
        /// </summary>
        public string JX_Jx;
        public string JX_Q;
        public string JX_M;
        public string JX_H;
        public string JX_E;
        public string JX_F;
        public string JX_SCoef;
        public string JX_ACoef;
        public string JX_Sigma;
        public string JX_Wx;
        
        #region JAVAWINDOWS #2 inizio aggiunta telaio tubo
        public string JX_JxValueCalc;   //Jx valore calcolo x telaio a tubo
        #endregion JAVAWINDOWS #2 fine aggiunta telaio tubo

        public string TRV_Jx;
        public string TRV_Jy;
        public string TRV_Q;
        public string TRV_L;
        public string TRV_H;
        public string TRV_LUP;
        public string TRV_HUP;
        public string TRV_P;
        public string TRV_A;
        public string TRV_E;
        public string TRV_FX;
        public string TRV_FY;

        public string TRV_SCoef;
        public string TRV_ACoef;
        public string TRV_Sigma;
        public string TRV_Wx;
        public string TRV_Wy;

        #region JAVAWINDOWS #2 inizio aggiunta telaio tubo
        public string TRV_JxValueCalc;  //Jx valore calcolo x telaio a tubo
        public string TRV_JyValueCalc;  //Jy valore calcolo x telaio a tubo
        public string TRV_TypeCalc;     //tipo inflessione calcolo telaio a tubo
        #endregion JAVAWINDOWS #2 fine aggiunta telaio tubo
        
        public string VENTO_Zona;
        public string VENTO_Rugosita;
        public string VENTO_RugositaDescr;
        public string VENTO_CatEsp;
        public string VENTO_Provincia;
        public string VENTO_Comune;
        public string VENTO_Forma;
        public string VENTO_DistMare;
        public string VENTO_AltSLM;
        public string VENTO_CForma;
        public string VENTO_AltFuoriTerra;
        public string VENTO_CTopografia;
        public string VENTO_CDinamico;
        public string VENTO_QRef;
        public string VENTO_Ce;
        public string VENTO_Cp;
        public string VENTO_P;
        public string VENTO_BitmapZona;

        /// <summary>
        /// All three flags start false, so nothing is calculated unless the data sets them.
        /// </summary>
        public bool DoMntStaticCalc;
        public bool DoTrvStaticCalc;
        public bool DoVentoStaticCalc;

        /// <summary>
        /// Lists start empty rather than null, so callers can enumerate them without a check.
        /// </summary>
        public List<string> Profiles;         //serie profili impiegate nella struttura
        public List<string> Glasses;          //serie vetri impiegate nella struttura
        public List<string> Panels;           //serie pannelli impiegate nella struttura
        public List<string> InternalColor;    //serie colori impiegate nella struttura
        public List<string> ExternalColor;    //serie colori impiegate nella struttura
        public List<string> FittingsColor;    //serie colori impiegate nella struttura
        public String imageItem;        //immagine degli item nel report

        #region costruttori
        public FPItemJX()
        {
            JobItem = 0;
            JobLabel = string.Empty;
            Description = string.Empty;
            Multiply = 0;
            Size = string.Empty;
            SizeSingle = string.Empty;
            SizeTotal = string.Empty;
            ProfilesItemsNum = 0;
            ProfilesItemName = string.Empty;
            ExternalColorItemsNum = 0;
            InternalColorItemsNum = 0;
            FittingsColorItemsNum = 0;
            ColorItemName = string.Empty;
            GlassesItemsNum = 0;
            GlassesItemName = string.Empty;
            PanelsItemsNum = 0;
            PanelsItemName = string.Empty;

            JX_Jx = string.Empty;
            JX_Q = string.Empty;
            JX_M = string.Empty;
            JX_H = string.Empty;
            JX_E = string.Empty;
            JX_F = string.Empty;
            JX_SCoef = string.Empty;
            JX_ACoef = string.Empty;
            JX_Sigma = string.Empty;
            // The only calculation field that defaults to "0" rather than empty, so it can be
            // parsed as a number before it is filled.
            JX_Wx = "0";
            JX_JxValueCalc = string.Empty;

            TRV_Jx = string.Empty;
            TRV_Jy = string.Empty;
            TRV_Q = string.Empty;
            TRV_L = string.Empty;
            TRV_H = string.Empty;
            TRV_LUP = string.Empty;
            TRV_HUP = string.Empty;
            TRV_P = string.Empty;
            TRV_A = string.Empty;
            TRV_E = string.Empty;
            TRV_FX = string.Empty;
            TRV_FY = string.Empty;
            TRV_SCoef = string.Empty;
            TRV_ACoef = string.Empty;
            TRV_Sigma = string.Empty;
            TRV_Wx = string.Empty;
            TRV_Wy = string.Empty;
            TRV_JxValueCalc = string.Empty;
            TRV_JyValueCalc = string.Empty;
            TRV_TypeCalc = string.Empty;
            
            VENTO_Zona = string.Empty;
            VENTO_Rugosita = string.Empty;
            VENTO_RugositaDescr = string.Empty;
            VENTO_CatEsp = string.Empty;
            VENTO_Provincia = string.Empty;
            VENTO_Comune = string.Empty;
            VENTO_Forma = string.Empty;
            VENTO_DistMare = string.Empty;
            VENTO_AltSLM = string.Empty;
            VENTO_CForma = string.Empty;
            VENTO_AltFuoriTerra = string.Empty;
            VENTO_CTopografia = string.Empty;
            VENTO_CDinamico = string.Empty;
            VENTO_QRef = string.Empty;
            VENTO_Ce = string.Empty;
            VENTO_Cp = string.Empty;
            VENTO_P = string.Empty;
            VENTO_BitmapZona = string.Empty;

            DoMntStaticCalc = false;
            DoTrvStaticCalc = false;
            DoVentoStaticCalc = false;

            Profiles = new List<string>();
            Glasses = new List<string>();
            Panels = new List<string>();
            InternalColor = new List<string>();
            ExternalColor = new List<string>();
            FittingsColor = new List<string>();
        }
        #endregion
    }
}
