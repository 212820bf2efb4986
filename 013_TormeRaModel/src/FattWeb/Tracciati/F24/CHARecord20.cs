using FileHelpers;
using System;
using System.Web;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    /// <summary>
    /// One fixed-width line of record type 20, with fields in declaration order; unlike records 10
    /// and 40, TipoRecord is writable after construction.
    /// </summary>
    [FixedLengthRecord]
    public sealed class CHARecord20
    {
        //Tipo record a 20
        [FieldFixedLength(2)]
        public string TipoRecord;

        //Numero progressivo delega
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public Int32 ProgressivoDelega;

        //Comune di domicilio fiscale
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Comune;

        //Sigla della provincia del domicilio fiscale
        [FieldFixedLength(2)]
        public string Provincia;

        //Indirizzo
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Indirizzo;

        //Data di pagamento
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        //se non è compilata la data, il campo va valorizzato con le pos. 
        //Da 26 ad 29 dell’elemento di riferimento di ogni carattere
        public DateTime DataPagamento;

        //Indicare 0 se il periodo d’imposta a cui si riferiscono i versamenti 
        //deleghe coincide con l’anno di versamento indicato nelle posizioni 
        //da 28 a 30 della Riga Erario e da 9 a 14 delle Righe degli altri enti.
        //Nel caso in cui non coincida, indicare 1
        [FieldFixedLength(1)]
        public string FlagAnnoImposta;

        //Secondo codice fiscale del contribuente (minore o nascituro)  
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SecondoCodiceFiscale;   

        //Codice identificativo
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        //Per le persone fisiche valorizzare il campo nel seguente modo:
        //PF non residente in Italia e privo di codice fiscale: ‘NI’
        //PF residente all’estero in stato U.E.: ‘EU’
        //PF residente all’estero in stato non U.E.: ‘EE’
        //PF residente in Italia con: ‘SP’
        //- partita IVA per l’attività didattica a favore di cittadini italiani residenti all’estero 
        //- atti cittadini esteri residenti all’estero in stato U.E.  
        //- atti cittadini esteri residenti all’estero in stato non U.E.
        //- in nessuna delle precedenti fattispecie (codice %CF-27)
        public string CodiceIdentificativo;

        //Codice di controllo (filler)
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        //Codice di controllo (filler)
        [FieldFixedLength(21)]
        public readonly string Filler100To120 = "";

        /// <summary>
        /// Fixes the type code "20"; the other fields remain null or default until the caller sets
        /// them.
        /// </summary>
        public CHARecord20()
        {
            TipoRecord = "20";
        }
    }
}
