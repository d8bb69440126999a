/*
 * Holds one element row as six public fields: its own key, a commessa id and version, a kind from
 * DataBaseEnum.TipoElemento, a description and a commessa name. The six-argument constructor
 * copies each argument into the same-named field. ToString prints all six, space-separated, after
 * a fixed prefix.
 */
using System;
using System.Data.SqlClient;
using DorraLor.Core;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.Core.FPPro.FPParams;
using System.Data.SqlTypes;

namespace DorraLor.FpPro.Dal_m
{
    public class CommesseElementiScorporati
    {
        public int pkidCommesseElementiScorporati;
        public int commessaid;
        public int idversionecommessa;
        public DataBaseEnum.TipoElemento tipo;
        public string descr;
        public string commessa;

        /// <summary>
        /// Leaves tipo at 0, which is none of the named TipoElemento values (3 to 5), so ToString
        /// prints it as "0".
        /// </summary>
        public CommesseElementiScorporati()
        {
        }

        public CommesseElementiScorporati(string gcommessa, int gIdVersioneCommessa, DataBaseEnum.TipoElemento tipo)
        {
        }

        public CommesseElementiScorporati(int pkidCommesseElementiScorporati
                                        , int commessaid
                                        , int idversionecommessa
                                        , DataBaseEnum.TipoElemento tipo
                                        , string descr
                                        , string commessa)
        {
            this.pkidCommesseElementiScorporati = pkidCommesseElementiScorporati;
            this.commessaid = commessaid;
            this.idversionecommessa = idversionecommessa;
            this.tipo = tipo;
            this.descr = descr;
            this.commessa = commessa;
        }

        /// <summary>
        /// String.Format prints a null descr or commessa as empty text.
        /// </summary>
        public override string ToString()
        {
            return String.Format
                ("CommesseElementiScorporati: {0} {1} {2} {3} {4} {5}",
                    pkidCommesseElementiScorporati,
                    commessaid,
                    idversionecommessa,
                    tipo.ToString(),
                    descr,
                    commessa);
        }
    }
}
