/*
 * Stores a record in CHA_ModFatturazione with a Descrizione, a NumMesi and a Tipo, and links
 * ModFatturazioneValidator to it through the Validator attribute.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;

namespace TormeRa.Model.FattWeb {
    public class ModFatturazioneValidator : AbstractValidator<ModFatturazione> {
        public ModFatturazioneValidator() {
            RuleFor(x => x.NumMesi).NotNull();
            // Length(1, 100) matches the Size(100) column, so a 101-character Descrizione is
            // rejected by validation before it could reach the database.
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
            RuleFor(x => x.Tipo).NotNull();
        }
    }

    [Validator(typeof(ModFatturazioneValidator))]
    [Persistent("CHA_ModFatturazione")]
    public class ModFatturazione : TrackedEntity<Guid> {
        public ModFatturazione() {
        }

        public ModFatturazione(Session session)
            : base(session) {
        }

        private string _descrizione;
        private int _numMesi;
        private TipoModFatturazione _tipo;

        [Size(100)]
        [DisplayName("Descrizione")]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue("Descrizione", ref _descrizione, value);
        }


        [DisplayName("NuMMesi")]
        public int NumMesi {
            get => _numMesi;
            set => SetPropertyValue("NumMesi", ref _numMesi, value);
        }

        [DisplayName("Tipo")]
        public TipoModFatturazione Tipo {
            get => _tipo;
            set => SetPropertyValue<TipoModFatturazione>("Tipo", ref _tipo, value);
        }

        /// <summary>
        /// Returns the text form of Id. It has no setter, so it holds no state of its own and XPO
        /// maps it to no column.
        /// </summary>
        public string GuidKey => Id.ToString();
    }
}
