/*
 * Offers template choices in three picker dialogs built on ObjectPickerDialog. Each constructor
 * computes the full candidate list once and hands it, with a title, to the base dialog. Each class
 * overrides Testo to show an element's description text. ModelloPicker lists the office's
 * templates for one definition ahead of the built-in ones, and it keeps the office and definition
 * so it can later fetch the office's letterhead. CopertinaModelPicker puts the generic built-in
 * covers first, and CondominioPickerDialog queries the active condominiums through the default XPO
 * session.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Forms.Input;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;

namespace TormeRa.Reporting.MODELLI
{
    /// <summary>Picks a template of one type: the office's own ones, then the built-in ones.</summary>
    public class ModelloPicker : ObjectPickerDialog<ModelloDocumentoTmp>
    {
        /// <summary>
        /// These are set only after the base constructor has received the list, so they serve
        /// GetCartaIntestata and not the list itself.
        /// </summary>
        private readonly StudioAmministratori _studio;
        private readonly DefinizioneModello _definizione;

        /// <summary>
        /// List order is display order: an office with templates A and B and a built-in template P
        /// gives A, B, P. ToList materialises the list before the base constructor runs.
        /// </summary>
        public ModelloPicker(StudioAmministratori studio, DefinizioneModello definizione)
            : base(definizione.Descrizione, ModelliUtils.GetModelliDisponibili(studio, definizione).Concat(ModelliUtils.GetModelliPredefiniti(definizione)).ToList(), false, null, null)
        {
            _studio = studio;
            _definizione = definizione;
        }

        /// <summary>
        /// A null element yields null text instead of throwing.
        /// </summary>
        protected override string Testo(ModelloDocumentoTmp elemento) => elemento?.Descrizione;

        /// <summary>The office's letterhead for the template type, or null when the type has none.</summary>
        public ModelloDocumentoTmp GetCartaIntestata() =>
            _definizione.TipoCartaIntestata == null ? null : ModelliUtils.GetModelloPredefinitoStudio(_studio, _definizione.TipoCartaIntestata, null);
    }

    /// <summary>Picks a cover: the generic built-in ones, then the office's specific ones.</summary>
    public class CopertinaModelPicker : ObjectPickerDialog<ModelloDocumentoTmp>
    {
        public CopertinaModelPicker(Condominio condominio)
            : base("Copertina", Elenco(condominio), false, null, null)
        {
        }

        private static List<ModelloDocumentoTmp> Elenco(Condominio condominio)
        {
            // Generic covers come first, and the office's specific ones are appended to this same
            // list.
            var ret = ModelliUtils.GetModelliPredefiniti(DefinizioneModello.Copertine.COPERTINA_GENERICA);
            // Without a condominium, or with one that has no office, only the generic built-in
            // covers are offered.
            if (condominio?.Studio != null)
                ret.AddRange(ModelliUtils.GetModelliDisponibili(condominio.Studio, DefinizioneModello.Copertine.COPERTINA_SPECIFICA));
            return ret;
        }

        protected override string Testo(ModelloDocumentoTmp elemento) => elemento?.Descrizione;
    }

    /// <summary>Picks one of the active condominiums.</summary>
    public class CondominioPickerDialog : ObjectPickerDialog<Condominio>
    {
        /// <summary>
        /// The query reads XpoDefault.Session, keeps only condominiums not flagged Disattivato,
        /// sorts them by Codice and materialises the result once, at construction.
        /// </summary>
        public CondominioPickerDialog()
            : base("Condominio", new XPQuery<Condominio>(XpoDefault.Session).Where(c => !c.Disattivato).OrderBy(c => c.Codice).ToList(), false, null, null)
        {
        }

        protected override string Testo(Condominio elemento) => elemento?.DescrizioneLookup;

        /// <summary>
        /// Typed shortcut to the base dialog's current selection.
        /// </summary>
        public Condominio Condominio => GetElementoSelezionato();
    }
}
