/*
 * Defines seven data carriers that have no behaviour beyond their starting values. CommessaModel
 * is the only one with auto-properties and typed values (ints and DateTime), and it has no
 * constructor. The other six use public string fields, including ones that hold prices,
 * quantities, sizes and ids. Each of those six constructors sets every field to String.Empty, so
 * an unfilled instance never exposes null. No type here validates or converts its input, so
 * whoever consumes these fields must parse any numeric text.
 */
using System;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;

namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// Without a constructor, a new instance carries null strings, zero ints and DateTime.MinValue
    /// in the three date properties until it is filled.
    /// </summary>
    public class CommessaModel
    {
        public string NomeCommessa { get; set; }
        public string Cliente { get; set; }
        public string Descrizione { get; set; }
        public string StatoCommessa { get; set; }
        public int Ordine { get; set; }
        public string StatoCommessaColor { get; set; }
        public string Cantiere { get; set; }
        public string Utente { get; set; }
        public string PathImgStatoCommessa { get; set; }
        public int AnnoArchiviazione { get; set; }
        public int NVoci { get; set; }
        /// <summary>
        /// PkId is an int here, while every other class in this file keeps its PkId as a string.
        /// </summary>
        public int PkId { get; set; }
        public DateTime DataCreazione { get; set; }
        public DateTime DataModifica { get; set; }
        public DateTime DataConsegna { get; set; }
    }

    /// <summary>
    /// The fields suffixed Cantiere repeat the address and contact set of the first group, with
    /// ZonaClima and GradiGiorno added, and are stored independently of it.
    /// </summary>
    public class CommessaCustomerSite
    {
        public string Codice;
        public string RagioneSociale;
        public string Indirizzo;
        public string CAP;
        public string Citta;
        public string Prov;
        public string Stato;
        public string Tel;
        public string Fax;
        public string Cell;  
        public string Email;
        public string PartIva;
        public string CodFiscale;
        public string RagioneSocialeCantiere;
        public string IndirizzoCantiere;
        public string CAPCantiere;
        public string CittaCantiere;
        public string ProvCantiere;
        public string StatoCantiere;
        public string ZonaClima;
        /// <summary>
        /// GradiGiorno is text, not a number, so it must be parsed before any arithmetic.
        /// </summary>
        public string GradiGiorno;
        public string TelCantiere;
        public string RiferimentoCantiere;
        public string EmailCantiere;        
        public string RiferimentoCliente;

        /// <summary>
        /// Every field starts as String.Empty rather than null, so string calls and concatenation
        /// on an unfilled instance do not throw.
        /// </summary>
        public CommessaCustomerSite()
        {
            this.Codice = String.Empty;
            this.RagioneSociale = String.Empty;
            this.Indirizzo = String.Empty;
            this.CAP = String.Empty;
            this.Citta = String.Empty;
            this.Prov = String.Empty;
            this.Stato = String.Empty;
            this.Tel = String.Empty;
            this.Fax = String.Empty;
            this.Cell = String.Empty;           
            this.Email = String.Empty;
            this.PartIva = String.Empty;
            this.CodFiscale = String.Empty;
            this.RagioneSocialeCantiere = String.Empty;
            this.IndirizzoCantiere = String.Empty;
            this.CAPCantiere = String.Empty;
            this.CittaCantiere = String.Empty;
            this.ProvCantiere = String.Empty;
            this.StatoCantiere = String.Empty;
            this.ZonaClima = String.Empty;
            this.GradiGiorno = String.Empty;
            this.TelCantiere = String.Empty;
            this.RiferimentoCantiere = String.Empty;
            this.EmailCantiere = String.Empty;
            this.RiferimentoCliente = String.Empty;
        }
    }
    
    /// <summary>
    /// Every member, PkId included, is a string, so an empty value is the only way to mark a field
    /// as unset.
    /// </summary>
    public class FirmInfoObj
    {
        public string PkId;
        public string RagioneSociale;
        public string Utilizzatore;
        public string Indirizzo;
        public string CAP;
        public string Citta;
        public string Prov;
        public string Stato;
        public string Tel;
        public string Fax;
        public string Email;
        public string PartIva;
        public string PicDx;
        public string PicSx;
        public string Descr1;
        public string Descr2;
        public string AltreInfo;
        public string Cc;
        public string Iban;
        public string Swift;
        public string CodiceFiscale;
        public string InfoEtichettaCE;
        public string CodiceAssistenza;
        public string AltreInfo2;       

        public FirmInfoObj()
        {
            this.PkId = String.Empty;
            this.RagioneSociale = String.Empty;
            this.Utilizzatore = String.Empty;
            this.Indirizzo = String.Empty;
            this.CAP = String.Empty;
            this.Citta = String.Empty;
            this.Prov = String.Empty;
            this.Stato = String.Empty;
            this.Tel = String.Empty;
            this.Fax = String.Empty;
            this.Email = String.Empty;
            this.PartIva = String.Empty;
            this.PicDx = String.Empty;
            this.PicSx = String.Empty;
            this.Descr1 = String.Empty;
            this.Descr2 = String.Empty;
            this.AltreInfo = String.Empty;
            this.Cc = String.Empty;
            this.Iban = String.Empty;
            this.Swift = String.Empty;
            this.CodiceFiscale = String.Empty;
            this.InfoEtichettaCE = String.Empty;
            this.CodiceAssistenza = String.Empty;            
            this.AltreInfo2 = String.Empty;
        }
    }

    /// <summary>
    /// Numeric-looking members such as Prezzo, Quantita, Larghezza and Altezza are strings, so
    /// sorting them compares text, e.g. "10" sorts before "9", and an empty value does not mean
    /// zero.
    /// </summary>
    public class StatoCommesseStruttureObj
    {
        public string PkId;
        public string StatoCommesseId;
        public string Label;
        public string Prezzo;
        public string NumeroPorte;
        public string NumeroFinestre;
        public string NumeroJoint;
        public string SerieProfili;
        public string SeriePannelli;
        public string SerieVetri;
        public string TipoStruttura;
        public string StrOrigine;
        /// <summary>
        /// NumCertificato, Laboratorio, TipoApertura, Voce, Label, Fpc and Descrizione share their
        /// names with GetJobCeInfoObj, but nothing in this file maps one type onto the other.
        /// </summary>
        public string NumCertificato;
        public string Laboratorio;
        public string TipoApertura;
        public string Voce;
        public string TipoAperturaCertificato;
        public string Descrizione;
        public string Fpc;
        public string FlussoProduttivo;
        public string Ubicazione;
        public string Quantita;
        public string Larghezza;
        public string Altezza;
        public string IfcID;

        public StatoCommesseStruttureObj()
        {
            this.PkId = String.Empty;
            this.StatoCommesseId = String.Empty;
            this.Label = String.Empty;
            this.Prezzo = String.Empty;
            this.NumeroPorte = String.Empty;
            this.NumeroFinestre = String.Empty;
            this.NumeroJoint = String.Empty;
            this.SerieProfili = String.Empty;
            this.SeriePannelli = String.Empty;
            this.SerieVetri = String.Empty;
            this.TipoStruttura = String.Empty;
            this.StrOrigine = String.Empty;
            this.NumCertificato = String.Empty;
            this.Laboratorio = String.Empty;
            this.TipoApertura = String.Empty;
            this.Voce = String.Empty;
            this.TipoAperturaCertificato = String.Empty;
            this.Descrizione = String.Empty;
            this.Fpc = String.Empty;
            this.FlussoProduttivo = String.Empty;
            this.Ubicazione = String.Empty;
            this.Quantita = String.Empty;
            this.Larghezza = String.Empty;
            this.Altezza = String.Empty;
            this.IfcID = String.Empty;
        }
    }

    public class ClientiObj
    {
        public string PkId;
        /// <summary>
        /// ConfigPrevId and ConfigPrev are two independent strings, and nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public string ConfigPrevId;
        public string RagSoc;
        public string Riferimento;
        public string Indirizzo;
        public string CAP;
        public string Citta;
        public string Prov;
        public string Stato;
        public string Tel;
        public string Fax;
        public string PartIva;
        public string Pagamento;
        public string BancaAppoggio;
        public string CodFiscale;
        public string CodPagamento;
        /// <summary>
        /// Sconto is text, so any discount arithmetic needs parsing by the consumer first.
        /// </summary>
        public string Sconto;
        public string CodBanca;
        public string Note;
        public string ConfigPrev;
        public string Codice;
        public string Cell;
        public string Titolo;
        public string E_Mail;
        public string Abi;
        public string Cab;
        
        public ClientiObj()
        {
            this.PkId = String.Empty;
            this.ConfigPrevId = String.Empty;
            this.RagSoc = String.Empty;
            this.Riferimento = String.Empty;
            this.Indirizzo = String.Empty;
            this.CAP = String.Empty;
            this.Citta = String.Empty;
            this.Prov = String.Empty;
            this.Stato = String.Empty;
            this.Tel = String.Empty;
            this.Fax = String.Empty;
            this.PartIva = String.Empty;
            this.Pagamento = String.Empty;
            this.BancaAppoggio = String.Empty;
            this.CodFiscale = String.Empty;
            this.CodPagamento = String.Empty;
            this.Sconto = String.Empty;
            this.CodBanca = String.Empty;
            this.Note = String.Empty;
            this.ConfigPrev = String.Empty;
            this.Codice = String.Empty;
            this.Cell = String.Empty;
            this.Titolo = String.Empty;
            this.E_Mail = String.Empty;
            this.Abi = String.Empty;
            this.Cab = String.Empty;
        }
    }

    public class GetJobCeInfoObj
    {
        /// <summary>
        /// DataCreazione is a string here, unlike the DateTime in CommessaModel, so its format
        /// depends entirely on whoever fills it.
        /// </summary>
        public string DataCreazione;
        public string NumCertificato;
        public string Laboratorio;
        public string TipoApertura;
        public string Voce;
        public string Label;
        public string StatoCommStrId;
        public string Fpc;
        public string Descrizione;

        public GetJobCeInfoObj()
        {
            this.DataCreazione = String.Empty;
            this.NumCertificato = String.Empty;
            this.Laboratorio = String.Empty;
            this.TipoApertura = String.Empty;
            this.Voce = String.Empty;
            this.Label = String.Empty;
            this.StatoCommStrId = String.Empty;
            this.Fpc = String.Empty;
            this.Descrizione = String.Empty;
        }
    }

    public class GetPersonJobObj
    {
        public string IdPers;
        public string RagSoc;
        
        public GetPersonJobObj()
        {
            this.IdPers = String.Empty;
            this.RagSoc = String.Empty;
        }
    }
}
