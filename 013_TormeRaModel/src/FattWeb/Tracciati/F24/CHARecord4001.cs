using FileHelpers;
using System;
using System.Web;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    /// <summary>
    /// One fixed-width treasury row, type 40 with subtype 01; the field widths follow the bank
    /// layout and the declaration order is the output order.
    /// </summary>
    [FixedLengthRecord]
    public sealed class CHARecord4001
    {
        //Tipo record fisso a 40
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        //Numero progressivo delega
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public Int32 ProgressivoDelega;

        //Sottotipo record fisso a ’01’
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SubtipoRecord;

        //Numero d’ordine del tributo da versare
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public Int32 ProgressivoTributo;

        //Codice del tributo
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceTributo;

        //Riferimenti del tributo
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string RiferimentiTributo;

        //Importo a debito versato
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TormeRa.Tracciati.Converters.TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoADebitoVersato;

        //Importo a credito compensato
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TormeRa.Tracciati.Converters.TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoACreditoCompensato;

        //Codice ufficio
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceUfficio;

        //Codice atto  
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceAtto;

        //Codice di controllo (filler)
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        //Codice di controllo (filler)
        [FieldFixedLength(50)]
        public readonly string Filler71To120 = "";

        /// <summary>
        /// Sets the type and subtype the layout requires; TipoRecord is readonly, while
        /// SubtipoRecord could still be changed by a caller.
        /// </summary>
        public CHARecord4001()
        {
            TipoRecord = "40";
            SubtipoRecord = "01";
        }
    }
}
