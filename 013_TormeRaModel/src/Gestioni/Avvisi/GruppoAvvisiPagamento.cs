/*
 * Groups the payment notices generated together for one Condominio, with a sequence number, a
 * generation date and an optional description. Each AvvisoPagamento points back here through the
 * shared association name. Its amounts, like those of its AvvisoRata links, are computed at this
 * group's DataGenerazione.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Avvisi
{
    [Validator(typeof(GruppoAvvisiPagamentoValidator))]
    public class GruppoAvvisiPagamento : ConvertedEntity<Guid>
    {
        #region Proprietà
        private Condominio _condominio;
        private int _numeroGruppo;
        private DateTime _dataGenerazione;
        private string _descrizione;
        #endregion

        #region Costruttori
        public GruppoAvvisiPagamento() : base() { }
        public GruppoAvvisiPagamento(Session session) : base(session) { }
        #endregion

        #region Generali
        /// <summary>
        /// Associazione al Condominio
        /// </summary>
        [Association("Condominio-GruppoAvvisiPagamento")]
        [DisplayName(nameof(Condominio))]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }
        /// <summary>
        /// Numero relativo al gruppo
        /// </summary>
        [DisplayName(nameof(NumeroGruppo))]
        public int NumeroGruppo
        {
            // Stored as given; nothing here assigns the number or checks that it is unique.
            get => _numeroGruppo;
            set => SetPropertyValue(nameof(NumeroGruppo), ref _numeroGruppo, value);
        }

        /// <summary>
        /// Data di generazione del gruppo
        /// </summary>
        [DisplayName(nameof(DataGenerazione))]
        public DateTime DataGenerazione
        {
            // This is the reference date for AvvisoPagamento.TotaleAvviso and for
            // AvvisoRata.Residuo and Versato, so changing it changes every amount those notices
            // report.
            get => _dataGenerazione;
            set => SetPropertyValue(nameof(DataGenerazione), ref _dataGenerazione, value);
        }

        /// <summary>
        /// Descrizione opzionale del raggruppamento
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName(nameof(Descrizione))]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }


        /// <summary>
        /// Aggregated makes the notices owned by the group. Deleting the group deletes them and,
        /// through their own aggregated collections, their AvvisoRata links.
        /// </summary>
        [Aggregated, Association("GruppoAvvisiPagamento-AvvisoPagamento")]
        [DeleteOnRemove]
        public XPCollection<AvvisoPagamento> Avvisi
        {
            get => GetCollection<AvvisoPagamento>(nameof(Avvisi));
        }

        #endregion
    }
}
