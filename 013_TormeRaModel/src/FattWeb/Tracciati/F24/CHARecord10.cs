using FileHelpers;
using System;
using System.Web;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    /// <summary>
    /// One fixed-width line of record type 10; FileHelpers writes the fields in declaration order,
    /// so reordering or resizing a field shifts every following position.
    /// </summary>
    [FixedLengthRecord]
    public sealed class CHARecord10
    {
        //Tipo record fisso a 10
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        //Numero progressivo delega
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public Int32 ProgressivoDelega;

        //Il codice fiscale del contribuente
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscale;

        //Il cognome del contribuente
        //Nota: nel caso di soggetti (anche minorenni) che hanno soltanto
        //la denominazione devono essere compilati solo il campo
        //“Cognome” (tipo record 10) e i campi del tipo record 70
        [FieldFixedLength(24)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CognomeRagioneSociale;

        //Il nome del contribuente
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeRagioneSociale;

        //Numero assegnato di diritto dalla banca (FattWeb) quando delega
        //giunge al terminale (progressivo)
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public Int32 ProtocolloDelega;

        //Codice di controllo (filler)
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        //Codice sesso del contribuente ‘M’ (maschile), ‘F’ (femminile)
        //Nel caso di soggetti che hanno soltanto la denominazione va
        //lasciato bianco
        [FieldFixedLength(1)]
        public string Sesso = "";

        //Comune di nascita 
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ComuneNascita = "";

        //Sigla della provincia di nascita del contribuente
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ProvinciaNascita = "";

        //Data di nascita del contribuente
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DataNascita = "";

        //Codice di controllo (filler)
        [FieldFixedLength(7)]
        public readonly string Filler114To120 = "";
        /// <summary>
        /// The record type is readonly and can only be set here, so every instance writes "10".
        /// </summary>
        public CHARecord10()
        {
            TipoRecord = "10";
        }
    }
}
