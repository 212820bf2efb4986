/*
 * Holds the signer section of a CU 2025 declaration, together with its length validator. The
 * validator limits each text field to a maximum length and lets empty values pass. The constructor
 * presets the role code, so a new signer already carries a value that CU_2025.CambiaDatiFirmatario
 * may later overwrite. Every setter raises change notifications only when the value differs.
 */
using FluentValidation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
    public class CU_2025_FirmatarioValidator : AbstractValidator<CU_2025_Firmatario>
    {
        public CU_2025_FirmatarioValidator()
        {
            // The length limits accept 0, so blank values pass, and null also passes because
            // FluentValidation's Length rule ignores it.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [FluentValidation.Attributes.Validator(typeof(CU_2025_FirmatarioValidator))]
    public class CU_2025_Firmatario : BusinessObject
    {
        public CU_2025_Firmatario() : base()
        {
            // The preset fits the 2-character limit above, and a batch update with the signer flag
            // on replaces it even with null.
            CodiceCarica = "13";
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        [YAXSerializableField]
        public string CodiceCarica
        {
            get => _codiceCarica;
            set => this.RaiseAndSetIfChanged(ref _codiceCarica, value);
        }

        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            get => _codiceFiscaleSocieta;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value);
        }

        [YAXSerializableField]
        public string Cognome
        {
            get => _cognome;
            set => this.RaiseAndSetIfChanged(ref _cognome, value);
        }

        [YAXSerializableField]
        public string Nome
        {
            get => _nome;
            set => this.RaiseAndSetIfChanged(ref _nome, value);
        }

        /// <summary>
        /// Stored separately, and CU_2025.IsCasiParticolariEnabled does not read it.
        /// </summary>
        [YAXSerializableField]
        public bool CasiParticolari
        {
            get => _casiParticolari;
            set => this.RaiseAndSetIfChanged(ref _casiParticolari, value);
        }

        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;
        private bool _casiParticolari;
    }
}
