/*
 * Holds one version header of a job as public fields. The fields are filled either one by one
 * after the empty constructor or in one call to the thirteen-parameter constructor, which copies
 * each argument unchanged.
 */
using System;

namespace DorraLor.FpPro.Dal_m
{
    public class TestataCommessa
    {
        public int pkidVersioneCommessa;
        public int idtestatacommessa;
        public int numeroversione;
        public string nomeversione;
        public DateTime dataDiCalcolo;
        public DateTime dataValidita;
        public string vostroriferimento;
        public int provieneda;
        public string note;
        public string UnMis_Gr;
        public string UnMis_Tr;
        public string nomecommessa;
        public int contversione;

        /// <summary>
        /// Leaves every field at its default: 0 for ints, null for strings and DateTime.MinValue
        /// for dates.
        /// </summary>
        public TestataCommessa()
        {
        }

        public TestataCommessa(int pkidVersioneCommessa, int idtestatacommessa, int numeroversione,
                               string nomeversione, DateTime dataDiCalcolo, DateTime dataValidita,
                               string vostroriferimento, int provieneda, string note, string UnMis_Gr,
                               string UnMis_Tr, string nomecommessa, int contversione)
        {
            this.pkidVersioneCommessa = pkidVersioneCommessa;
            this.idtestatacommessa = idtestatacommessa;
            this.numeroversione = numeroversione;
            this.nomeversione = nomeversione;
            this.dataDiCalcolo = dataDiCalcolo;
            this.dataValidita = dataValidita;
            this.vostroriferimento = vostroriferimento;
            this.provieneda = provieneda;
            this.note = note;
            // The parameters UnMis_Gr and UnMis_Tr have exactly the same names as their fields, so
            // this. is what makes these lines assign the fields; without it, each line would
            // assign the parameter to itself and leave the field null.
            this.UnMis_Gr = UnMis_Gr;
            this.UnMis_Tr = UnMis_Tr;
            this.nomecommessa = nomecommessa;
            this.contversione = contversione;
        }

        

    }
}
