/*
 * Describes the signer of the declaration as a reactive, YAXLib-serializable object, with a
 * FluentValidation validator attached through the Validator attribute that caps the length of each
 * of its five text fields.
 */
using FluentValidation.Attributes;
using YAXLib;
using DevExpress.Data.Filtering;
using FluentValidation;
using System.Xml.Serialization;
using TormeRa.Core;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    public class CU_2021_FirmatarioValidator : AbstractValidator<CU_2021_Firmatario>
    {
        public CU_2021_FirmatarioValidator()
        {
            // Every rule has a minimum of 0, and FluentValidation's Length rule passes null, so
            // all five fields may be left empty or unset; only strings over the maximum fail, such
            // as a 17-character CodiceFiscale.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [Validator(typeof(CU_2021_FirmatarioValidator))]
    public class CU_2021_Firmatario : BusinessObject
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;

        public CU_2021_Firmatario()
        {
            // The default is set through the property and is two characters long, so it passes the
            // 0–2 length rule; any later assignment replaces it.
            this.CodiceCarica = "13";
        }

        [YAXSerializableField]
        public string CodiceFiscale { get => _codiceFiscale; set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }

        [YAXSerializableField]
        public string CodiceCarica { get => _codiceCarica; set => this.RaiseAndSetIfChanged(ref _codiceCarica, value); }

        [YAXSerializableField]
        public string CodiceFiscaleSocieta { get => _codiceFiscaleSocieta; set => this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value); }

        [YAXSerializableField]
        public string Cognome { get => _cognome; set => this.RaiseAndSetIfChanged(ref _cognome, value); }

        [YAXSerializableField]
        public string Nome { get => _nome; set => this.RaiseAndSetIfChanged(ref _nome, value); }
    }
}
