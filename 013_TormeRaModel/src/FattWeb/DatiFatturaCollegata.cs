/*
 * Maps a DatiFatturaCollegata record to the XPO table CHA_DatiFatturaCollegata. It holds a
 * document id, a date and a CIG code, and exposes the FatturaAttiva objects linked to it through a
 * one-to-many association. Its validator has no rules, so any instance passes validation.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Model.FattWeb {

    public class DatiFatturaCollegataValidator : AbstractValidator<DatiFatturaCollegata> {
        public DatiFatturaCollegataValidator() {
            #region Regole
            #endregion
        }
    }

    [Persistent("CHA_" + nameof(DatiFatturaCollegata))]
    [Validator(typeof(DatiFatturaCollegataValidator))]
    public class DatiFatturaCollegata : TrackedEntity<Guid>
    {
        #region Private Fields
        String _idDocumento;
        DateTime? _data;
        String _codiceCIG;
        #endregion
        #region Constructors
        public DatiFatturaCollegata() : base() { }
        public DatiFatturaCollegata(Session session) : base(session) { }
        #endregion
        #region Public Properties

        [Nullable(true)]
        [DisplayName("IdDocumento")]
        public String IdDocumento {
            get { return _idDocumento; }
            // Going through SetPropertyValue lets XPO record the change and raise a
            // property-changed notification. A plain field assignment would leave the object
            // unmarked for saving.
            set { SetPropertyValue(nameof(IdDocumento), ref _idDocumento, value); }
        }

        [Nullable(true)]
        [DisplayName("Data")]
        public DateTime? Data {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }
        /// <summary>
        /// The same association name string must appear on the FatturaAttiva side, or XPO cannot
        /// pair the two ends of the relation.
        /// </summary>
        [Association("DatiFatturaCollegata-FatturaAttiva")]
        public XPCollection<FatturaAttiva> FattureAttive {
            get { return GetCollection<FatturaAttiva>(nameof(FattureAttive)); }
        }

        /// <summary>
        /// Size(15) limits the column to 15 characters.
        /// </summary>
        [Size(15)]
        [Nullable(true)]
        [DisplayName("CodiceCIG")]
        public String CodiceCIG {
            get { return _codiceCIG; }
            set { SetPropertyValue(nameof(CodiceCIG), ref _codiceCIG, value); }
        }

        #endregion
    }
}
