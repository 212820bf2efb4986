/*
 * Links a Pratica to a counterpart already registered elsewhere, either a Soggetto or a Fornitore,
 * chosen by TipoContropartePratica. Changing the type clears both references, so the type must be
 * set before the reference. RiferimentoGriglia then reads or writes whichever reference the type
 * selects, and DescrizioneControparte gives that reference's name for
 * Pratica.DescrizioneControparti.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Condomini.Pratiche
{
    public class ControparteCensitaPraticaValidator : AbstractValidator<ControparteCensitaPratica>
    {
    }

    [Validator(typeof(ControparteCensitaPraticaValidator))]
    public class ControparteCensitaPratica : ConvertedEntity<Guid>
    {
        Pratica _pratica;
        TipoContropartePratica _tipoContropartePratica;
        Fornitore _fornitore;
        Soggetto _soggetto;

        #region Constructor

        public ControparteCensitaPratica() { }
        public ControparteCensitaPratica(Session session) : base(session) { }

        #endregion

        #region Properties

        [Association("Pratica-ControparteCensitaPratica")]
        public Pratica Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue(nameof(Pratica), ref _pratica, value); }
        }

        public TipoContropartePratica TipoContropartePratica
        {
            get { return _tipoContropartePratica; }
            // Any assignment made outside XPO loading clears both Fornitore and Soggetto, even
            // when the type stays the same. While loading, IsLoading skips this step, so stored
            // references survive being read back.
            set
            {
                SetPropertyValue("TipoControparte", ref _tipoContropartePratica, value); 
                if (IsLoading) return;

                Fornitore = null;
                Soggetto = null;
            }
        }

        [Association("Fornitore-ControparteCensitaPratica")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
        }

        [Association("Soggetto-ControparteCensitaPratica")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value);}
        }

        [NonPersistent]
        public object RiferimentoGriglia
        {
            get => TipoContropartePratica == TipoContropartePratica.Soggetto ? (object) Soggetto : (object) Fornitore;
            // The value is cast with as, so an object of the wrong type is stored as null. The
            // reference the type does not select is always cleared, which keeps at most one of the
            // two set.
            set
            {
                if (TipoContropartePratica == TipoContropartePratica.Soggetto)
                {
                    Soggetto = value as Soggetto;
                    Fornitore = null;
                    return;
                }

                Fornitore = value as Fornitore;
                Soggetto = null;
            }
        }

        /// <summary>
        /// Null when the selected reference is unset, for example type Soggetto with no Soggetto
        /// assigned.
        /// </summary>
        public string DescrizioneControparte => TipoContropartePratica == TipoContropartePratica.Soggetto
            ? Soggetto?.Denominazione
            : Fornitore?.Denominazione;

        #endregion
    }


}
