/*
 * Defines a raggruppamento, a described group inside a CategoriaRaggruppamento that ties together
 * intestatari, conti, assembly votes and interventions through link entities. Its validator
 * requires a category and a description of 3 to 100 characters, which matches the Size(100)
 * column. Link records are deleted when taken out of their collection, and the text shown for a
 * raggruppamento is its description.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Condomini;
using TormeRa.Common.Attributes;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    public class RaggruppamentoValidator : AbstractValidator<Raggruppamento>
    {
        public RaggruppamentoValidator()
        {
            RuleFor(x => x.CategoriaRaggruppamento).NotNull();
            // NotEmpty rejects null, empty and whitespace-only text, and Length(3, 100) then
            // bounds the character count. For example, "AB" fails, while a 100-character text
            // passes and fits the Size(100) column exactly.
            RuleFor(x => x.Descrizione).NotEmpty().Length(3, 100);
        }
    }

    [ValidatorAttribute(typeof(RaggruppamentoValidator))]
    public class Raggruppamento : ConvertedEntity<Guid>, IExternalReference
    {
        private CategoriaRaggruppamento _categoriaRaggruppamento;
        private string _descrizione;
        private Guid _externalId;

        [DisplayName("Gestione")]
        [Association("CategoriaRaggruppamento-Raggruppamento")]
        public CategoriaRaggruppamento CategoriaRaggruppamento
        {
            get { return _categoriaRaggruppamento; }
            set { SetPropertyValue<CategoriaRaggruppamento>("CategoriaRaggruppamento", ref _categoriaRaggruppamento, value); }
        }
        [DisplayName("Descrizione")]
        [Size(100)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue<string>("Descrizione", ref _descrizione, value); }
        }

        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue<Guid>("ExternalId", ref _externalId, value); }
        }
        /// <summary>
        /// Aggregated makes these link rows part of the raggruppamento, so they are deleted along
        /// with it. DeleteOnRemove also deletes a row when it is taken out of this collection,
        /// rather than just clearing its reference.
        /// </summary>
        [Aggregated, Association("Raggruppamento-RaggruppamentoIntestatario"), DeleteOnRemove]
        public XPCollection<RaggruppamentoIntestatario> Intestatari
        {
            get { return GetCollection<RaggruppamentoIntestatario>("Intestatari"); }
        }

        [Aggregated, Association("Raggruppamento-ContoRaggruppamento"), DeleteOnRemove]
        public XPCollection<ContoRaggruppamento> Conti
        {
            get { return GetCollection<ContoRaggruppamento>("Conti"); }
        }
        /// <summary>
        /// Unlike the other three collections this one is not Aggregated. DeleteOnRemove still
        /// deletes a vote link once it is removed from the collection.
        /// </summary>
        [Association("Raggruppamento-AssembleaVotazioneRaggruppamento"), DeleteOnRemove]
        public XPCollection<AssembleaVotazioneRaggruppamento> AssembleeVotazioni
        {
            get { return GetCollection<AssembleaVotazioneRaggruppamento>("AssembleeVotazioni"); }
        }

        [Aggregated, Association("Raggruppamento-InterventoRaggruppamento"), DeleteOnRemove]
        public XPCollection<InterventoRaggruppamento> Interventi
        {
            get { return GetCollection<InterventoRaggruppamento>("Interventi"); }
        }

        public Raggruppamento()
        {
        }

        public Raggruppamento(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Returns Descrizione unchanged, so an instance with no description yet shows as null.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }
    }
}
