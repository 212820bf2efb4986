/*
 * Defines an XPO persistent record of an invoice tied to a Studio and a Fornitore, mapped to the
 * table CHA_FatturaPassiva and carrying dates, protocol numbers, status codes and a set of
 * monetary amounts. Every settable property writes through SetPropertyValue, so XPO sees each
 * change and raises a change notification for it. The class holds no calculation logic: totals,
 * VAT, withholdings and net amounts are stored as assigned and are never derived from one another
 * here. Three read-only properties build strings from stored fields on each read. The attached
 * validator declares no rules.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Core;
using TormeRa.Common.Extensions;
using TormeRa.Model.Studi;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb.Fatturazione
{
    public class FatturaPassivaValidator : AbstractValidator<FatturaPassiva>
    {
        /// <summary>
        /// Adds no RuleFor rules, so validating a FatturaPassiva through this validator always
        /// yields a valid result with no errors.
        /// </summary>
        public FatturaPassivaValidator()
        {
           
        }
    }




    /// <summary>
    /// Validator links the entity to its FluentValidation validator for attribute-based lookup;
    /// Persistent stores it under the table name CHA_FatturaPassiva instead of the default name
    /// taken from the class.
    /// </summary>
    [Validator(typeof(FatturaPassivaValidator))]
    [Persistent("CHA_FatturaPassiva")]
    public class FatturaPassiva : TrackedEntity<Guid>
    {

        /// <summary>
        /// Parameterless constructor; which session the object ends up in is left to the base
        /// class.
        /// </summary>
        public FatturaPassiva()
        { }


        /// <summary>
        /// Binds the object to the given XPO session, through which it is loaded and saved; objects
        /// that reference Studio or Fornitore should share that same session.
        /// </summary>
        public FatturaPassiva(Session session)
            : base(session)
        { }




        /// <summary>
        /// The client is kept only as text here (name, CodiceFiscaleCliente, PartitaIvaCliente),
        /// not as an object reference like Studio and Fornitore, so these values are not kept in
        /// step with any other record.
        /// </summary>
        string _ragioneSocialeCliente;
        [DisplayName("RagioneSocialeCliente")]
        public string RagioneSocialeCliente
        {
            get => _ragioneSocialeCliente;
            set => SetPropertyValue(nameof(RagioneSocialeCliente), ref _ragioneSocialeCliente, value);
        }

        StudioAmministratori _studio;
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get => _studio;
            set => SetPropertyValue(nameof(Studio), ref _studio, value);
        }



     

        /// <summary>
        /// Reference to a supplier object; assigning it stores only the link, and none of the
        /// supplier's data is copied into this record.
        /// </summary>
        Anagrafiche.Fornitore _fornitore;
        [DisplayName("Fornitore")]
        public Anagrafiche.Fornitore Fornitore
        {
            get => _fornitore;
            set => SetPropertyValue(nameof(Fornitore), ref _fornitore, value);
        }

        string _tipodocumento;
        public string TipoDocumento
        {
            get => _tipodocumento;
            set => SetPropertyValue(nameof(TipoDocumento), ref _tipodocumento, value);
        }

        /// <summary>
        /// Non-nullable: an instance whose date was never set holds DateTime.MinValue, whereas
        /// DataPagamento below can be null to mean no date.
        /// </summary>
        DateTime _dataEmissione;
        [DisplayName("DataEmissione")]
        public DateTime DataEmissione
        {
            get => _dataEmissione;
            set => SetPropertyValue(nameof(DataEmissione), ref _dataEmissione, value);
        }

        /// <summary>
        /// Nullable, so null means no payment date has been recorded; code that reads it has to
        /// handle the missing value.
        /// </summary>
        DateTime? _dataPagamento;
        [DisplayName("DataPagamento")]
        public DateTime? DataPagamento
        {
            get => _dataPagamento;
            set => SetPropertyValue(nameof(DataPagamento), ref _dataPagamento, value);
        }

        DateTime _dataRicezione;
        [DisplayName("DataRicezione")]
        public DateTime DataRicezione
        {
            get => _dataRicezione;
            set => SetPropertyValue(nameof(DataRicezione), ref _dataRicezione, value);
        }

        /// <summary>
        /// Combined with Serie by GetProtocollo; an unset number reads as 0.
        /// </summary>
        int _numeroProtocollo;
        [DisplayName("NumeroProtocollo")]
        public int NumeroProtocollo
        {
            get => _numeroProtocollo;
            set => SetPropertyValue(nameof(NumeroProtocollo), ref _numeroProtocollo, value);
        }


        string _serie;
        [DisplayName("Serie")]
        public string Serie
        {
            get => _serie;
            set => SetPropertyValue(nameof(Serie), ref _serie, value);
        }

        /// <summary>
        /// Kept as a string, unlike NumeroProtocollo, so it can be null; GetProtocolloFornitore
        /// branches on exactly that case.
        /// </summary>
        string _numeroProtocolloFornitore;
        [DisplayName("NumeroProtocolloFornitore")]
        public string NumeroProtocolloFornitore
        {
            get => _numeroProtocolloFornitore;
            set => SetPropertyValue(nameof(NumeroProtocolloFornitore), ref _numeroProtocolloFornitore, value);
        }

        string _serieFornitore;
        [DisplayName("SerieFornitore")]
        public string SerieFornitore
        {
            get => _serieFornitore;
            set => SetPropertyValue(nameof(SerieFornitore), ref _serieFornitore, value);
        }


        string _note;
        [DisplayName("Note")]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        /// <summary>
        /// Raw integer with no range check or enum in this class; any int value is accepted and
        /// saved.
        /// </summary>
        int _stato;
        [DisplayName("Stato")]
        public int Stato 
        { 
            get => _stato; 
            set => SetPropertyValue(nameof(Stato), ref _stato, value);
        }

        /// <summary>
        /// Raw integer like Stato, accepted without any check.
        /// </summary>
        int _esito;
        [DisplayName("Esito")]
        public int Esito
        {
            get => _esito;
            set => SetPropertyValue(nameof(Esito), ref _esito, value);
        }

        string _codiceFiscaleCliente;
        [DisplayName("CodiceFiscaleCliente")]
        public string CodiceFiscaleCliente
        {
            get => _codiceFiscaleCliente;
            set => SetPropertyValue(nameof(CodiceFiscaleCliente), ref _codiceFiscaleCliente, value);
        }

        string _partitaIvaCliente;
        [DisplayName("PartitaIvaCliente")]
        public string PartitaIvaCliente
        {
            get => _partitaIvaCliente;
            set => SetPropertyValue(nameof(PartitaIvaCliente), ref _partitaIvaCliente, value);
        }

        /// <summary>
        /// decimal(10,2) allows at most eight digits before the point and two after, so the largest
        /// value the column holds is 99999999.99; the same limit applies to every amount declared
        /// with this DbType.
        /// </summary>
        decimal _importoTotale;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoTotale")]
        public decimal ImportoTotale
        {
            get => _importoTotale;
            set => SetPropertyValue(nameof(ImportoTotale), ref _importoTotale, value);
        }

        decimal _corrispettivo;
        [DbType("decimal(10,2)")]
        [DisplayName("Corrispettivo")]
        public decimal Corrispettivo
        {
            get => _corrispettivo;
            set => SetPropertyValue(nameof(Corrispettivo), ref _corrispettivo, value);
        }

        decimal _onorario;
        [DbType("decimal(10,2)")]
        [DisplayName("Onorario")]
        public decimal Onorario
        {
            get => _onorario;
            set => SetPropertyValue(nameof(Onorario), ref _onorario, value);
        }

        decimal _imponibileIva;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileIva")]
        public decimal ImponibileIva
        {
            get => _imponibileIva;
            set => SetPropertyValue(nameof(ImponibileIva), ref _imponibileIva, value);
        }

        decimal _rimborsiIva;
        [DbType("decimal(10,2)")]
        [DisplayName("RimborsiIva")]
        public decimal RimborsiIva
        {
            get => _rimborsiIva;
            set => SetPropertyValue(nameof(RimborsiIva), ref _rimborsiIva, value);
        }

        decimal _rimborsiRitenutaIva;
        [DbType("decimal(10,2)")]
        [DisplayName("RimborsiRitenutaIva")]
        public decimal RimborsiRitenutaIva
        {
            get => _rimborsiRitenutaIva;
            set => SetPropertyValue(nameof(RimborsiRitenutaIva), ref _rimborsiRitenutaIva, value);
        }

        /// <summary>
        /// Stored with two decimals like the amounts; nothing in this class applies it to
        /// ImponibileIva to produce ImportoIva.
        /// </summary>
        decimal _aliquotaIva;
        [DbType("decimal(10,2)")]
        [DisplayName("AliquotaIva")]
        public decimal AliquotaIva
        {
            get => _aliquotaIva;
            set => SetPropertyValue(nameof(AliquotaIva), ref _aliquotaIva, value);
        }

        decimal _speseIva;
        [DbType("decimal(10,2)")]
        [DisplayName("SpeseIva")]
        public decimal SpeseIva
        {
            get => _speseIva;
            set => SetPropertyValue(nameof(SpeseIva), ref _speseIva, value);
        }

        decimal _speseIvaEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("SpeseIvaEsclusa")]
        public decimal SpeseIvaEsclusa
        {
            get => _speseIvaEsclusa;
            set => SetPropertyValue(nameof(SpeseIvaEsclusa), ref _speseIvaEsclusa, value);
        }

        /// <summary>
        /// The percentage and its amount below are independent fields; changing one does not update
        /// the other.
        /// </summary>
        decimal _percentualeCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("PercentualeCassaPrevidenziale")]
        public decimal PercentualeCassaPrevidenziale
        {
            get => _percentualeCassaPrevidenziale;
            set => SetPropertyValue(nameof(PercentualeCassaPrevidenziale), ref _percentualeCassaPrevidenziale, value);
        }

        decimal _importoCassaPrevidenziale;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoCassaPrevidenziale")]
        public decimal ImportoCassaPrevidenziale
        {
            get => _importoCassaPrevidenziale;
            set => SetPropertyValue(nameof(ImportoCassaPrevidenziale), ref _importoCassaPrevidenziale, value);
        }

        decimal _percentualeRivalsaInps;
        [DbType("decimal(10,2)")]
        [DisplayName("PercentualeRivalsaInps")]
        public decimal PercentualeRivalsaInps
        {
            get => _percentualeRivalsaInps;
            set => SetPropertyValue(nameof(PercentualeRivalsaInps), ref _percentualeRivalsaInps, value);
        }

        decimal _importoRivalsaInps;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRivalsaInps")]
        public decimal ImportoRivalsaInps
        {
            get => _importoRivalsaInps;
            set => SetPropertyValue(nameof(ImportoRivalsaInps), ref _importoRivalsaInps, value);
        }

        decimal _importoIva;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoIva")]
        public decimal ImportoIva
        {
            get => _importoIva;
            set => SetPropertyValue(nameof(ImportoIva), ref _importoIva, value);
        }

        decimal _importoIvato;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoIvato")]
        public decimal ImportoIvato
        {
            get => _importoIvato;
            set => SetPropertyValue(nameof(ImportoIvato), ref _importoIvato, value);
        }

        decimal _importoRitenute;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute
        {
            get => _importoRitenute;
            set => SetPropertyValue(nameof(ImportoRitenute), ref _importoRitenute, value);
        }
        decimal _imponibileIrpef;
        [DbType("decimal(10,2)")]
        [DisplayName("ImponibileIRPEF")]
        public decimal ImponibileIRPEF
        {
            get => _imponibileIrpef;
            set => SetPropertyValue(nameof(ImponibileIRPEF), ref _imponibileIrpef, value);
        }

        bool _versamentiRitenute;
        [DbType("decimal(10,2)")]
        [DisplayName("VersamentiRitenute")]
        public bool VersamentiRitenute
        {
            get => _versamentiRitenute;
            set => SetPropertyValue(nameof(VersamentiRitenute), ref _versamentiRitenute, value);
        }

        decimal _ritenutePercentuale;
        [DbType("decimal(10,2)")]
        [DisplayName("RitenutePercentuale")]
        public decimal RitenutePercentuale
        {
            get => _ritenutePercentuale;
            set => SetPropertyValue(nameof(RitenutePercentuale), ref _ritenutePercentuale, value);
        }

        decimal _rimborsiRitenuteIvaEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("RimborsiRitenuteIvaEsclusa")]
        public decimal RimborsiRitenuteIvaEsclusa
        {
            get => _rimborsiRitenuteIvaEsclusa;
            set => SetPropertyValue(nameof(RimborsiRitenuteIvaEsclusa), ref _rimborsiRitenuteIvaEsclusa, value);
        }

        decimal _rimborsiIvaEsclusa;
        [DbType("decimal(10,2)")]
        [DisplayName("RimborsiIvaEsclusa")]
        public decimal RimborsiIvaEsclusa
        {
            get => _rimborsiIvaEsclusa;
            set => SetPropertyValue(nameof(RimborsiIvaEsclusa), ref _rimborsiIvaEsclusa, value);
        }

        /// <summary>
        /// Stored as assigned, not computed from ImportoTotale, ImportoRitenute or the other
        /// amounts.
        /// </summary>
        decimal _importoNetto;
        [DbType("decimal(10,2)")]
        [DisplayName("ImportoNetto")]
        public decimal ImportoNetto
        {
            get => _importoNetto;
            set => SetPropertyValue(nameof(ImportoNetto), ref _importoNetto, value);
        }

        /// <summary>
        /// Plain flag, false on a new instance; nothing in this class sets it.
        /// </summary>
        bool _inviata;
        [DisplayName("Inviata")]
        public bool Inviata
        {
            get => _inviata;
            set => SetPropertyValue(nameof(Inviata), ref _inviata, value);
        }


        /// <summary>
        /// Cost type reference, saved with the invoice like Studio and Fornitore.
        /// </summary>
        TipoCosto _tipoCosto;
        [DisplayName("TipoCosto")]
        public TipoCosto TipoCosto
        {
            get => _tipoCosto;
            set => SetPropertyValue(nameof(TipoCosto), ref _tipoCosto, value);
        }

        /// <summary>
        /// Nullable and without a DbType, so the column type follows XPO's default decimal mapping;
        /// null means no stamp duty amount was recorded, as distinct from 0.
        /// </summary>
        decimal? _importoImpostaBollo;
        [DisplayName("ImportoImpostaBollo")]
        public decimal? ImportoImpostaBollo
        {
            get => _importoImpostaBollo;
            set => SetPropertyValue(nameof(ImportoImpostaBollo), ref _importoImpostaBollo, value);
        }

        /// <summary>
        /// Plain flag, false on a new instance, independent of Stato and Esito.
        /// </summary>
        bool _verificata;
        [DisplayName("Verificata")]
        public bool Verificata
        {
            get => _verificata;
            set => SetPropertyValue(nameof(Verificata), ref _verificata, value);
        }


        string _condizionepagamento;
        [DisplayName("CondizionePagamento")]
        public string CondizionePagamento
        {
            get => _condizionepagamento;
            set => SetPropertyValue(nameof(CondizionePagamento), ref _condizionepagamento, value);
        }

        /// <summary>
        /// Builds "number/series" on each read, e.g. NumeroProtocollo 15 and Serie "A" give "15/A";
        /// a null Serie gives "15/".
        /// </summary>
        public string GetProtocollo
        {
            get => NumeroProtocollo.ToString() + "/" + Serie;
        }

        /// <summary>
        /// With NumeroProtocolloFornitore "123" and SerieFornitore "B" returns "123/B"; when the
        /// number is null it returns SerieFornitore alone, which may itself be null.
        /// </summary>
        public string GetProtocolloFornitore
        {
            get {
                if (NumeroProtocolloFornitore == null)
                    return SerieFornitore;
                else
                    return NumeroProtocolloFornitore.ToString() + "/" + SerieFornitore;
                    }
        }
        /// <summary>
        /// Exposes the inherited Id as a string, e.g. for use as a key in string-based lookups.
        /// </summary>
        public string GuidKey
        {
            get => Id.ToString();
        }



        /// <summary>
        /// Stored independently of DataScadenzaPagamento: nothing here adds these days to a date,
        /// so the two can disagree unless the code that sets them keeps them aligned.
        /// </summary>
        int _giorniterminipagamento;
        [DisplayName("GiorniTerminiPagamento")]
        public int GiorniTerminiPagamento
        {
            get => _giorniterminipagamento;
            set => SetPropertyValue(nameof(GiorniTerminiPagamento), ref _giorniterminipagamento, value);
        }

        /// <summary>
        /// Non-nullable, so an unset due date reads as DateTime.MinValue rather than null.
        /// </summary>
        DateTime _datascadenzapagamento;
        [DisplayName("DataScadenzaPagamento")]
        public DateTime DataScadenzaPagamento
        {
            get => _datascadenzapagamento;
            set => SetPropertyValue(nameof(DataScadenzaPagamento), ref _datascadenzapagamento, value);
        }







    }
}
