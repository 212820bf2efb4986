/*
 * Holds the Firmatario data as five reactive, YAXLib-serializable string properties, with
 * CU_2019_FirmatarioValidator bound to the class through FluentValidation's Validator attribute.
 * The validator checks only upper length bounds, so every field is optional. A null value passes,
 * because FluentValidation's Length rule skips null.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    public class CU_2019_FirmatarioValidator : AbstractValidator<CU_2019_Firmatario>
    {
        /// <summary>
        /// Each rule allows from 0 up to n characters, so an empty string also passes. For example,
        /// an 11-character CodiceFiscaleSocieta passes and a 12-character one fails, and a
        /// CodiceFiscale fails only above 16 characters.
        /// </summary>
        public CU_2019_FirmatarioValidator()
        {
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [Validator(typeof(CU_2019_FirmatarioValidator))]
    public class CU_2019_Firmatario : BusinessObject
    {
        #region FIELDS

        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;

        #endregion FIELDS

        #region CTORS

        public CU_2019_Firmatario()
        {
            // The default is assigned through the property, so it goes through
            // RaiseAndSetIfChanged like any later change. Its two characters fit the Length(0, 2)
            // rule on CodiceCarica.
            CodiceCarica = "13"; // default codice carica 13: legale rappresentante.
        }

        #endregion CTORS

        #region PROPERTIES

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceCarica
        {
            get
            {
                return _codiceCarica;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceCarica, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscaleSocieta
        {
            get
            {
                return _codiceFiscaleSocieta;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Cognome
        {
            get
            {
                return _cognome;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _cognome, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _nome, value);
            }
        }

        #endregion PROPERTIES
    }
}
