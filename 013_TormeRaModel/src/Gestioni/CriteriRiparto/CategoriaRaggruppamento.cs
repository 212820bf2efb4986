/*
 * Models a named category that groups raggruppamenti under one gestione and answers whether an
 * intestatario appears in any of them. The category owns its raggruppamenti through an aggregated
 * XPO association, so they are deleted with it and also deleted when removed from the collection.
 * Gestione is the single-object end of the Gestione-CategoriaRaggruppamento association.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Condomini;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    [ValidatorAttribute(typeof(CategoriaRaggruppamentoValidator))]
    public class CategoriaRaggruppamento : Entity<Guid>, IExternalReference
    {
        private string _descrizione;
        private Gestione _gestione;
        private Guid _externalId;

        /// <summary>
        /// Scans each raggruppamento and each entry of its Intestatari collection, comparing that
        /// entry's Id with intestatario.Id. Any stops at the first match and yields false when the
        /// category has no raggruppamenti. intestatario must not be null, since its Id is read
        /// inside the lambda.
        /// </summary>
        public bool IntestatarioPresente(IntestatarioUnitaImmobiliare intestatario)
        {
            return (Raggruppamenti.Any(r => r.Intestatari.Any(i => i.Id == intestatario.Id)));
        }
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue<string>("Descrizione", ref _descrizione, value); }
        }
        [DisplayName("Gestione")]
        [Association("Gestione-CategoriaRaggruppamento")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue<Gestione>("Gestione", ref _gestione, value); }
        }
        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue<Guid>("ExternalId", ref _externalId, value); }
        }

        [Aggregated, Association("CategoriaRaggruppamento-Raggruppamento"), DeleteOnRemove]
        public XPCollection<Raggruppamento> Raggruppamenti
        {
            get { return GetCollection<Raggruppamento>("Raggruppamenti"); }
        }

        public CategoriaRaggruppamento()
        {
        }

        public CategoriaRaggruppamento(Session session)
            : base(session)
        {
        }
    }

    public class CategoriaRaggruppamentoValidator : AbstractValidator<CategoriaRaggruppamento>
    {
        public CategoriaRaggruppamentoValidator()
        {
        }
    }
}
