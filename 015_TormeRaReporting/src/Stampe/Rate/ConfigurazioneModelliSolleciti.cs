/*
 * Loads a fixed set of document templates for a studio so reporting code can pick one by recipient
 * group and reminder stage. Each template is resolved once, in the constructor, through
 * ModelliUtils.GetModelloPredefinitoStudio, from a definition key plus a stage string. The result
 * is five groups of three properties, one each for the PRIMO, SECONDO and SUCCESSIVI stages.
 */
using TormeRa.Model.Studi;
using TormeRa.Reporting.MODELLI;

namespace TormeRa.Reporting.Stampe.Rate
{
    public class ConfigurazioneModelliSolleciti
    {
        /// <summary>
        /// Makes fifteen lookups against the same studio, one per property, so building this object
        /// costs fifteen calls. Each value is whatever the lookup returns for that definition and
        /// stage, with no fallback of its own.
        /// </summary>
        public ConfigurazioneModelliSolleciti(StudioAmministratori studio)
        {
            Primo = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.INQUILINO, "PRIMO");
            Secondo = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.INQUILINO, "SECONDO");
            Successivi = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.INQUILINO, "SUCCESSIVI");

            // Same three stage strings as the INQUILINO group, but with the PROPRIETARIO
            // definition of Solleciti.
            PrimoProprietario = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.PROPRIETARIO, "PRIMO");
            SecondoProprietario = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.PROPRIETARIO, "SECONDO");
            SuccessiviProprietario = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.Solleciti.PROPRIETARIO, "SUCCESSIVI");

            // These two groups use SollecitiPraticaLegale instead of Solleciti, so the PL
            // properties can resolve to different templates than the matching non-PL ones.
            PrimoPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.INQUILINO, "PRIMO");
            SecondoPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.INQUILINO, "SECONDO");
            SuccessiviPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.INQUILINO, "SUCCESSIVI");

            PrimoProprietarioPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.PROPRIETARIO, "PRIMO");
            SecondoProprietarioPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.PROPRIETARIO, "SECONDO");
            SuccessiviProprietarioPL = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.SollecitiPraticaLegale.PROPRIETARIO, "SUCCESSIVI");

            // The ESTRATTOCONTO definition sits directly under Rate, not under Solleciti, but uses
            // the same three stage strings.
            EstrattocontoPrimo = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.ESTRATTOCONTO, "PRIMO");
            EstrattocontoSecondo = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.ESTRATTOCONTO, "SECONDO");
            EstrattocontoSuccessivi = ModelliUtils.GetModelloPredefinitoStudio(studio, MODELLI.DefinizioneModello.Rate.ESTRATTOCONTO, "SUCCESSIVI");
        }
        /// <summary>
        /// Every property has a public setter, so a caller can replace a resolved template after
        /// construction.
        /// </summary>
        public ModelloDocumentoTmp Primo { get; set; }
        public ModelloDocumentoTmp Secondo { get; set; }
        public ModelloDocumentoTmp Successivi { get; set; }

        public ModelloDocumentoTmp PrimoProprietario { get; set; }
        public ModelloDocumentoTmp SecondoProprietario { get; set; }
        public ModelloDocumentoTmp SuccessiviProprietario { get; set; }

        public ModelloDocumentoTmp PrimoPL { get; set; }
        public ModelloDocumentoTmp SecondoPL { get; set; }
        public ModelloDocumentoTmp SuccessiviPL { get; set; }

        public ModelloDocumentoTmp PrimoProprietarioPL { get; set; }
        public ModelloDocumentoTmp SecondoProprietarioPL { get; set; }
        public ModelloDocumentoTmp SuccessiviProprietarioPL { get; set; }

        public ModelloDocumentoTmp EstrattocontoPrimo { get; set; }
        public ModelloDocumentoTmp EstrattocontoSecondo { get; set; }
        public ModelloDocumentoTmp EstrattocontoSuccessivi { get; set; }
    }
}
