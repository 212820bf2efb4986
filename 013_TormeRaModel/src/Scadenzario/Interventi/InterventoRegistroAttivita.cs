/*
 * Activity-log entry for an Intervento: a date, a reference of up to 400 characters, an unlimited
 * description and an optional origin type. The origin is nullable both in the object and in its
 * column. OrigineDescription turns it into display text.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoRegistroAttivitaValidator))]
    public class InterventoRegistroAttivita : TrackedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private DateTime _data;
        private string _riferimento;
        private string _descrizione;
        private TipoOrigineInterventoAttivita? _origine;
        #endregion

        #region con-de*structor
        public InterventoRegistroAttivita() { }
        public InterventoRegistroAttivita(Session session) : base(session) { }
        #endregion

        #region props

        [Association("Intervento-InterventoRegistroAttivita")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }
        
        /// <summary>
        /// Values longer than 400 characters do not fit this column.
        /// </summary>
        [Size(400)]
        [System.ComponentModel.DisplayName("Riferimento")]
        public String Riferimento
        {
            get { return _riferimento; }
            set { SetPropertyValue(nameof(Riferimento), ref _riferimento, value); }
        }
        
        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Descrizione")]
        public String Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }
        
        /// <summary>
        /// Nullable(true) lets the column hold NULL, which the nullable enum needs for entries that
        /// have no origin.
        /// </summary>
        [System.ComponentModel.DisplayName("Origine")]
        [Nullable(true)]
        public TipoOrigineInterventoAttivita? Origine
        {
            get { return _origine; }
            set { SetPropertyValue(nameof(Origine), ref _origine, value); }
        }
        #endregion
        
        /// <summary>
        /// Computed on each read and has no setter. When Origine is null, or GetDescription returns
        /// null, the ?? yields "-", so a grid shows a dash instead of an empty cell.
        /// </summary>
        public String OrigineDescription => Origine?.GetDescription() ?? "-";
    }
}
