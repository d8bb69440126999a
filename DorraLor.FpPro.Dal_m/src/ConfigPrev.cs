/*
 * Holds one named configuration as public fields: decimal rates and costs, double rounding and
 * minimum values, five string arrays and a set of boolean switches. The long constructor copies
 * its arguments field by field. ToString lists the numeric fields, the name and the array fields.
 * Nothing here computes with these values, and consumers read the fields directly.
 */
using System;
using System.Data.SqlClient;
using DorraLor.FpPro.Dal_m;
#region using DorraLor.Core.FPPro
using DorraLor.Core.FPPro;
#endregion using DorraLor.Core.FPPro
#region using Database
using DorraLor.Core;
using FppLogManager;
using FppUtilities;
#endregion using Database

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// Most amounts are decimal, but arrotondamento, maggrottpannelli, maggrottvetri,
    /// costoassemblaggio and MinFatt are double, so C# arithmetic that mixes the two needs an
    /// explicit conversion.
    /// </summary>
    public class ConfigPrev
    {
        public int pkidConfigPrev;
        public decimal spesegen;
        public decimal utile;
        public decimal iva;
        public decimal costotaglio;
        public decimal costolav;
        public decimal costomont;
        public decimal costoposa;
        public decimal sfrido;
        public double arrotondamento;
        public string nome;
        public decimal provvigione;
        public decimal varprof;
        public decimal varacc;
        public decimal varvetri;
        public decimal varpan;
        public decimal imballo;
        public decimal viaggio;
        public decimal matvari;
        public decimal altro;
        public decimal posamq1;
        public decimal posamq2;
        public decimal posamq3;
        public decimal posamq4;
        public decimal posamq5;
        /// <summary>
        /// Array fields are null until assigned. The constructor stores the caller's arrays by
        /// reference, so later changes the caller makes through those arrays show up here too.
        /// </summary>
        public string[] speseutileaccessori;
        public string[] speseutilepannelli;
        public string[] speseutilevetri;
        public string[] speseutileprofili;
        public string[] speseutilemano;
        public double maggrottpannelli;
        public double maggrottvetri;
        public double costoassemblaggio;
        public double MinFatt;
        public string[] SpeseUtileVarie1;
        public string[] SpeseUtileVarie2;
        public bool speseaccessori;
        public bool spesepannelli;
        public bool spesevetri;
        public bool speseprofili;
        public bool spesemano;
        public bool utileaccessori;
        public bool utilepannelli;
        public bool utilevetri;
        public bool utileprofili;
        public bool utilemano;
        /// <summary>
        /// speseVarie1, speseVarie2, utileVarie1 and utileVarie2 are not parameters of the long
        /// constructor, so they stay false unless they are set directly after construction.
        /// </summary>
        public bool speseVarie1;
        public bool speseVarie2;
        public bool utileVarie1;
        public bool utileVarie2;

        /// <summary>
        /// Leaves every decimal and double at 0, every array and nome null, and every switch false.
        /// </summary>
        public ConfigPrev()
        {
        }
        public ConfigPrev(int IDConfigPrev)
        {
        }

        /// <summary>
        /// Assigns every field except the four Varie switches. minFatt, speseUtileVarie1 and
        /// speseUtileVarie2 land in the capitalised fields MinFatt, SpeseUtileVarie1 and
        /// SpeseUtileVarie2. Arguments are positional and many share a type, so swapping two
        /// adjacent decimals still compiles.
        /// </summary>
        public ConfigPrev(int pkidConfigPrev
                        , decimal spesegen
                        , decimal utile
                        , decimal iva
                        , decimal costotaglio
                        , decimal costolav
                        , decimal costomont
                        , decimal costoposa
                        , decimal sfrido
                        , double arrotondamento
                        , string nome
                        , decimal provvigione
                        , decimal varprof
                        , decimal varacc
                        , decimal varvetri
                        , decimal varpan
                        , decimal imballo
                        , decimal viaggio
                        , decimal matvari
                        , decimal altro
                        , decimal posamq1
                        , decimal posamq2
                        , decimal posamq3
                        , decimal posamq4
                        , decimal posamq5
                        , string[] speseutileaccessori
                        , string[] speseutilepannelli
                        , string[] speseutilevetri
                        , string[] speseutileprofili
                        , string[] speseutilemano
                        , double maggrottpannelli
                        , double maggrottvetri
                        , double costoassemblaggio
                        , double minFatt
                        , string[] speseUtileVarie1
                        , string[] speseUtileVarie2
                        , bool speseaccessori
                        , bool spesepannelli
                        , bool spesevetri
                        , bool speseprofili
                        , bool spesemano
                        , bool utileaccessori
                        , bool utilepannelli
                        , bool utilevetri
                        , bool utileprofili
                        , bool utilemano)
        {

            this.pkidConfigPrev = pkidConfigPrev;
            this.spesegen = spesegen;
            this.utile = utile;
            this.iva = iva;
            this.costotaglio = costotaglio;
            this.costolav = costolav;
            this.costomont = costomont;
            this.costoposa = costoposa;
            this.sfrido = sfrido;
            this.arrotondamento = arrotondamento;
            this.nome = nome;
            this.provvigione = provvigione;
            this.varprof = varprof;
            this.varacc = varacc;
            this.varvetri = varvetri;
            this.varpan = varpan;
            this.imballo = imballo;
            this.viaggio = viaggio;
            this.matvari = matvari;
            this.altro = altro;
            this.posamq1 = posamq1;
            this.posamq2 = posamq2;
            this.posamq3 = posamq3;
            this.posamq4 = posamq4;
            this.posamq5 = posamq5;
            this.speseutileaccessori = speseutileaccessori;
            this.speseutilepannelli = speseutilepannelli;
            this.speseutilevetri = speseutilevetri;
            this.speseutileprofili = speseutileprofili;
            this.speseutilemano = speseutilemano;
            this.maggrottpannelli = maggrottpannelli;
            this.maggrottvetri = maggrottvetri;
            this.costoassemblaggio = costoassemblaggio;
            this.MinFatt = minFatt;
            this.SpeseUtileVarie1 = speseUtileVarie1;
            this.SpeseUtileVarie2 = speseUtileVarie2;
            this.speseaccessori = speseaccessori;
            this.spesepannelli = spesepannelli;
            this.spesevetri = spesevetri;
            this.speseprofili = speseprofili;
            this.spesemano = spesemano;
            this.utileaccessori = utileaccessori;
            this.utilepannelli = utilepannelli;
            this.utilevetri = utilevetri;
            this.utileprofili = utileprofili;
            this.utilemano = utilemano;
        }

        /// <summary>
        /// Bool switches are left out of the text. String arrays format as their type name,
        /// System.String[], rather than their contents, and a null array or a null nome prints as
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            // Placeholders {0} to {35} match the 36 arguments one to one. Adding a field means
            // adding both a placeholder and an argument, because a placeholder beyond the argument
            // count throws FormatException.
            return String.Format("ConfigPrev: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} {17} {18} {19} {20} {21} {22} {23} {24} {25} {26} {27} {28} {29} {30} {31} {32} {33} {34} {35}",
                                pkidConfigPrev,
                                spesegen,
                                utile,
                                iva,
                                costotaglio,
                                costolav,
                                costomont,
                                costoposa,
                                sfrido,
                                arrotondamento,
                                nome,
                                provvigione,
                                varprof,
                                varacc,
                                varvetri,
                                varpan,
                                imballo,
                                viaggio,
                                matvari,
                                altro,
                                posamq1,
                                posamq2,
                                posamq3,
                                posamq4,
                                posamq5,
                                speseutileaccessori,
                                speseutilepannelli,
                                speseutilevetri,
                                speseutileprofili,
                                speseutilemano,
                                maggrottpannelli,
                                maggrottvetri,
                                costoassemblaggio,
                                MinFatt,
                                SpeseUtileVarie1,
                                SpeseUtileVarie2);

        }
    }
}
