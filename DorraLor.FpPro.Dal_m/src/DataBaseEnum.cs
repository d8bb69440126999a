/*
 * Groups the enums used by this data layer for profile units, print ordering and element kinds,
 * nested in one class so they are referenced as DataBaseEnum.Name.
 */
using System.Collections.Generic;

namespace DorraLor.FpPro.Dal_m
{
    public class DataBaseEnum
    {
        public enum ProfUnit
        {
            /// <summary>
            /// SetIniValueOrdineFornitore compares the ini text with BARS.ToString(), so renaming
            /// BARS changes what the ini value must be.
            /// </summary>
            LENGHT = 0,
            BARS = 1
        }
        /// <summary>
        /// OrderByVoce is declared last but has value 0, so it is the value an unassigned
        /// PrintOrder holds.
        /// </summary>
        public enum PrintOrder
        {
            OrderByLabel = 1
            , OrderBySerie = 2
            , OrderByVoce = 0
        }
        public enum TipoElemento
        {
            Accessorio = 3 //TAB_VOCISPECIALI.TIPOCODICE = ACCESSORIO
            , Pannello = 4
            , Vetro = 5
        }
        public enum TipoElementoFornitore
	    {
            Accessori = 0 //KIT_ACC ('ACCESSORI')
		    , AccessoriPezzo = 1
            , AccessoriMetroQuadro = 2
            , AccessoriMetroLineare = 3
            , AccessoriGuarnizioni = 4
            , AccessoriTrattamento = 5
            , AccessoriTrattamentoColore = 6
            , Pannelli = 7 // KIT_PAN  ('PANNELLI')
            , Profili = 8 // KIT_PROF ('PROFILI')
            , Vetri = 9 // KIT_VTR  ('VETRI')
            , TipLibera = 10 // TIP_LIB  ('TIPOLOGIE')
            , TipLiberaPezzo = 11
            , TipLiberaMetroQuadro = 12
            , TipLiberaMetroLineare = 13
            , TipLiberaGuarnizioni = 14
	    }

        /// <summary>
        /// costo and tipLiberaPezzo are aliases for values 1 and 21. ToString on such a value may
        /// return either name, so do not rely on enum names for these values.
        /// </summary>
        public enum TipoElementoOrd
        {
            //'IdTipoTabTemp List
            KIT_ACC_PZ = 1         //'ACCESSORI
            ,KIT_ACC_ML = 2         //'ACCESSORI
            ,KIT_ACC_MQ = 3         //'ACCESSORI
            ,KIT_ACC_GZ = 4         //'ACCESSORI
            ,KIT_PROF = 10       //'ASTE/LAMIERE
            ,KIT_VTR = 11        //'VETRI
            ,KIT_PAN = 12        //'PANNELLI
            ,KIT_ACC_TRATT = 100   //'ACCESSORI
            ,KIT_ACC_TRATT_COLORE = 101  //'ACCESSORI
            ,TIP_LIB_PZ = 21      //'TIPOLOGIE LIBERE
            ,TIP_LIB_ML = 22      //'TIPOLOGIE LIBERE
            ,TIP_LIB_MQ = 23      //'TIPOLOGIE LIBERE
            ,TIP_LIB_GZ = 24      //'TIPOLOGIE LIBERE
            ,costo = KIT_ACC_PZ
            ,tipLiberaPezzo = TIP_LIB_PZ
        }
    }
}
