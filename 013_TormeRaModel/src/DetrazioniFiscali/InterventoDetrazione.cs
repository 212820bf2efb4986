/*
 * Persistent XPO entity for one deduction intervention of a PraticaDetrazioneFiscale in a given
 * year, linking its SpesaDetrazione records and owning its precompiled import rows. Through
 * IDocumentoEsportabile it supplies a fixed export folder and a PDF file name built from the
 * condominium name and the year.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using DevExpress.Xpo;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class InterventoDetrazione : TrackedEntity<Guid>, IDocumentoEsportabile
    {
        public InterventoDetrazione()
            : base()
        {
        }

        public InterventoDetrazione(Session session)
            : base(session)
        {
        }

        private PraticaDetrazioneFiscale _pratica;
        [Association("PraticaDetrazioneFiscale-InterventoDetrazione")]
        public PraticaDetrazioneFiscale Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue("Pratica", ref _pratica, value); }
        }

        private string _descrizione;

        [Size(200)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        private int _annoRiferimento;

        public int AnnoRiferimento
        {
            get { return _annoRiferimento; }
            set { SetPropertyValue("AnnoRiferimento", ref _annoRiferimento, value); }
        }

        /// <summary>
        /// Plain stored integer; nothing in this class assigns or checks it.
        /// </summary>
        private int _progressivoTracciato;
        public int ProgressivoTracciato
        {
            get { return _progressivoTracciato; }
            set { SetPropertyValue("ProgressivoTracciato", ref _progressivoTracciato, value); }
        }


        /// <summary>
        /// Not aggregated, so deleting this intervention leaves its SpesaDetrazione records in
        /// place.
        /// </summary>
        [Association("InterventoDetrazione-SpesaDetrazione")]
        public XPCollection<SpesaDetrazione> Spese => GetCollection<SpesaDetrazione>("Spese");

        /// <summary>
        /// Aggregated: these rows are deleted with this intervention, but lacking DeleteOnRemove
        /// they are only unlinked when removed from the collection.
        /// </summary>
        [Aggregated, Association("InterventoDetrazione-ProspettoDetrazioneImportiCalcolatiPrecompilata")]
        public XPCollection<ProspettoDetrazioneImportiPrecompilata> ImportiPrecompilata => GetCollection<ProspettoDetrazioneImportiPrecompilata>("ImportiPrecompilata");

        /// <summary>
        /// Same constant folder for every intervention, regardless of pratica or year.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            return "DetrazioneFiscale";
        }

        /// <summary>
        /// The year follows "DetrazioneFiscale" with no separator; for Denominazione Alfa the name
        /// is "Alfa - DetrazioneFiscale" plus the year plus ".pdf", then passed through
        /// SafeRemoveFileNameInvalidChars.
        /// </summary>
        public string NomeFileConEstensione => string.Format("{0} - DetrazioneFiscale{1}.pdf", Pratica.Condominio.Denominazione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();

    }
}
