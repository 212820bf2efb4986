/*
 * Maps a purchase-order reference to the XPO table CHA_DatiOrdineAcquisto. It has the same shape
 * as DatiFatturaCollegata: a document id, a date, a CIG code of at most 15 characters, and the
 * FatturaAttiva objects tied to it by association. The attached validator has no rules.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Model.FattWeb;

public class DatiOrdineAcquistoValidator : AbstractValidator<DatiOrdineAcquisto>
{
    public DatiOrdineAcquistoValidator()
    {
        #region Regole
        #endregion
    }
}

[Persistent("CHA_" + nameof(DatiOrdineAcquisto))]
[Validator(typeof(DatiOrdineAcquistoValidator))]
public class DatiOrdineAcquisto : TrackedEntity<Guid>
{
    #region Private Fields
    String _idDocumento;
    DateTime? _data;
    String _codiceCIG;
    #endregion
    #region Constructors
    public DatiOrdineAcquisto() : base() { }
    public DatiOrdineAcquisto(Session session) : base(session) { }
    #endregion
    #region Public Properties

    [Nullable(true)]
    [DisplayName("IdDocumento")]
    public String IdDocumento {
        get { return _idDocumento; }
        set { SetPropertyValue(nameof(IdDocumento), ref _idDocumento, value); }
    }

    [Nullable(true)]
    [DisplayName("Data")]
    public DateTime? Data {
        get { return _data; }
        set { SetPropertyValue(nameof(Data), ref _data, value); }
    }
    /// <summary>
    /// GetCollection loads the FatturaAttiva objects tied to this record by the named association
    /// when the collection is first accessed. Adding an item to the collection sets the other end
    /// of the relation.
    /// </summary>
    [Association("DatiOrdineAcquisto-FatturaAttiva")]
    public XPCollection<FatturaAttiva> FattureAttive {
        get { return GetCollection<FatturaAttiva>(nameof(FattureAttive)); }
    }

    [Size(15)]
    [Nullable(true)]
    [DisplayName("CodiceCIG")]
    public String CodiceCIG {
        get { return _codiceCIG; }
        set { SetPropertyValue(nameof(CodiceCIG), ref _codiceCIG, value); }
    }

    #endregion
}
