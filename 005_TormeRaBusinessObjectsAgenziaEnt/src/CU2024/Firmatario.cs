/*
 * Describes the signer of the declaration, together with a FluentValidation validator that caps
 * the length of its text fields. CU_2024_Firmatario keeps each value in a backing field behind a
 * ReactiveUI setter and marks it for YAXLib XML serialization, and its constructor gives
 * CodiceCarica a starting value.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    using FluentValidation;
    using FluentValidation.Attributes;
    using ReactiveUI;
    using YAXLib;

    public class CU_2024_FirmatarioValidator : AbstractValidator<CU_2024_Firmatario>
    {
        public CU_2024_FirmatarioValidator()
        {
            // Length(0, n) sets only an upper bound: FluentValidation's length rule lets null
            // through, and an empty string passes because the minimum is 0, so none of these
            // fields is required. For example, a 17-character CodiceFiscale fails, while a null
            // one passes.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [Validator(typeof(CU_2024_FirmatarioValidator))]
    public class CU_2024_Firmatario : BusinessObject
    {
        #region Proprietà

        private string _codiceFiscale;

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => this._codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
        }

        private string _codiceCarica;

        [YAXSerializableField]
        public string CodiceCarica
        {
            get => this._codiceCarica;
            set => this.RaiseAndSetIfChanged(ref this._codiceCarica, value);
        }

        private string _codiceFiscaleSocieta;

        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            get => this._codiceFiscaleSocieta;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscaleSocieta, value);
        }

        private string _cognome;

        [YAXSerializableField]
        public string Cognome
        {
            get => this._cognome;
            set => this.RaiseAndSetIfChanged(ref this._cognome, value);
        }

        private string _nome;

        [YAXSerializableField]
        public string Nome
        {
            get => this._nome;
            set => this.RaiseAndSetIfChanged(ref this._nome, value);
        }

        /// <summary>
        /// A plain bool with no validator rule; it reads and serializes as false until set.
        /// </summary>
        private bool _casiParticolari;

        [YAXSerializableField]
        public bool CasiParticolari
        {
            get => this._casiParticolari;
            set => this.RaiseAndSetIfChanged(ref this._casiParticolari, value);
        }

        #endregion Proprietà

        #region Costruttori

        public CU_2024_Firmatario()
        {
            // The default of "13" has two characters, so it meets the Length(0, 2) rule; because
            // it is assigned through the property, it also raises a change notification during
            // construction.
            this.CodiceCarica = "13";
        }

        #endregion Costruttori
    }
}
