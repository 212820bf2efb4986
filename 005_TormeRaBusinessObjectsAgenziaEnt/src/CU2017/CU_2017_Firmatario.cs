/*
 * Holds five strings as a ReactiveUI-observable, YAXLib-serializable object and pairs it with a
 * FluentValidation validator that caps each string's length. The constructor presets one of the
 * values.
 */
using FluentValidation;
using FluentValidation.Attributes;
using YAXLib;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017
{
    [ValidatorAttribute(typeof(CU_2017_FirmatarioValidator))]
    public class CU_2017_Firmatario : BusinessObject
    {
        public CU_2017_Firmatario()
        {
            // New instances carry CodiceCarica "13" until a caller sets another value, and "13"
            // fits the validator's two-character limit.
            CodiceCarica = "13";
        }
        string _codiceFiscale;
        [YAXSerializableField]
        public string CodiceFiscale
        {
            // 31
            get { return this._codiceFiscale; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
            }
        }
        string _codiceCarica;
        [YAXSerializableField]
        public string CodiceCarica
        {
            // 32
            get { return this._codiceCarica; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceCarica, value);
            }
        }
        string _codiceFiscaleSocieta;
        /// <summary>
        /// Codice fiscale della societa che ha elaborato la dichiarazione
        /// </summary>
        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            // 33
            get { return this._codiceFiscaleSocieta; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscaleSocieta, value);
            }
        }
        string _cognome;
        [YAXSerializableField]
        public string Cognome
        {
            // 34
            get { return this._cognome; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._cognome, value);
            }
        }
        string _nome;
        [YAXSerializableField]
        public string Nome
        {
            // 35
            get { return this._nome; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._nome, value);
            }
        }

    }

    public class CU_2017_FirmatarioValidator : AbstractValidator<CU_2017_Firmatario>
    {
        /// <summary>
        /// Each rule sets only an upper bound. Length(0, n) accepts empty text and FluentValidation
        /// skips null, so no field is required. A 17-character CodiceFiscale fails, while a
        /// 16-character one or none at all passes. Only character counts are checked, never
        /// content.
        /// </summary>
        public CU_2017_FirmatarioValidator()
        {
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }

    }
}
