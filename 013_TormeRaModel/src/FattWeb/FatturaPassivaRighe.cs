/*
 * Maps one line of a FatturaPassiva to the XPO table CHA_FatturaPassivaRighe. A line has a
 * description, cost type, quantity, unit and total amounts, VAT rate, nature code, a
 * withholding-exclusion flag, notes and a reference back to its FatturaPassiva. Every persistent
 * setter goes through SetPropertyValue so XPO tracks changes, and GuidKey exposes the key as text
 * without adding a column. The amounts are nullable, so a missing value stays null rather than
 * zero. Nothing here derives ImportoTotale from Quantita and Importo; each value is stored as
 * assigned.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo.DB;
using TormeRa.Model.FattWeb.Fatturazione;

namespace TormeRa.Model.FattWeb;

[Persistent("CHA_" + nameof(FatturaPassivaRighe))]
[Validator(typeof(FatturaPassivaRigheValidator))]
public class FatturaPassivaRighe : TrackedEntity<Guid> {

    #region Private Fields
    FatturaPassiva _fatturaPassiva;
    string _descrizione;
    string _tipoCosto;
    decimal? _quantita;
    decimal? _importo;
    decimal? _importoTotale;
    string _codiceTipo;
    string _codiceValore;
    bool _escludiRitenuta;
    string _nota;
    decimal? _tariffa;
    decimal? _aliquotaIva;
    string _tipoNatura;
    #endregion
    #region Constructors
    public FatturaPassivaRighe() : base() { }
    public FatturaPassivaRighe(Session session) : base(session) { }
    #endregion
    #region Public Properties

    /// <summary>
    /// The Persistent attribute renames the foreign-key column to CHA_FatturaPassiva. With no
    /// Association attribute, this is a plain reference and not the child end of a collection.
    /// </summary>
    [DisplayName("FatturaPassiva")]
    [Persistent("CHA_" + nameof(FatturaPassiva))]
    public FatturaPassiva FatturaPassiva {
        get => _fatturaPassiva;
        set => SetPropertyValue(nameof(FatturaPassiva), ref _fatturaPassiva, value);
    }

    /// <summary>
    /// Size(1000) widens this column; the other string properties keep XPO's default length.
    /// </summary>
    [Size(1000)]
    [DisplayName("Descrizione")]
    public string Descrizione {
        get => _descrizione;
        set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
    }

    [DisplayName("TipoCosto")]
    public string TipoCosto {
        get => _tipoCosto;
        set => SetPropertyValue(nameof(TipoCosto), ref _tipoCosto, value);
    }

    [DisplayName("Quantita")]
    public decimal? Quantita {
        get => _quantita;
        set => SetPropertyValue(nameof(Quantita), ref _quantita, value);
    }

    [DisplayName("Importo")]
    public decimal? Importo {
        get => _importo;
        set => SetPropertyValue(nameof(Importo), ref _importo, value);
    }

    [DisplayName("ImportoTotale")]
    public decimal? ImportoTotale {
        get => _importoTotale;
        set => SetPropertyValue(nameof(ImportoTotale), ref _importoTotale, value);
    }

    [DisplayName("CodiceTipo")]
    public string CodiceTipo {
        get => _codiceTipo;
        set => SetPropertyValue(nameof(CodiceTipo), ref _codiceTipo, value);
    }

    [DisplayName("CodiceValore")]
    public string CodiceValore {
        get => _codiceValore;
        set => SetPropertyValue(nameof(CodiceValore), ref _codiceValore, value);
    }

    /// <summary>
    /// This is a non-nullable bool, so a new line starts with false and the column never holds
    /// null.
    /// </summary>
    [DisplayName("EscludiRitenuta")]
    public bool EscludiRitenuta {
        get => _escludiRitenuta;
        set => SetPropertyValue(nameof(EscludiRitenuta), ref _escludiRitenuta, value);
    }

    [DisplayName("Nota")]
    public string Nota {
        get => _nota;
        set => SetPropertyValue(nameof(Nota), ref _nota, value);
    }

    [DisplayName("Tariffa")]
    public decimal? Tariffa {
        get => _tariffa;
        set => SetPropertyValue(nameof(Tariffa), ref _tariffa, value);
    }


    [DisplayName("AliquotaIVA")]
    public decimal? AliquotaIVA {
        get => _aliquotaIva;
        set => SetPropertyValue(nameof(AliquotaIVA), ref _aliquotaIva, value);
    }


    [DisplayName("TipoNatura")]
    public string TipoNatura {
        get => _tipoNatura;
        set => SetPropertyValue(nameof(TipoNatura), ref _tipoNatura, value);
    }
    #endregion
    #region Extended Properties
    /// <summary>
    /// NonPersistent keeps this property out of the table. It formats Id with Guid.ToString, which
    /// gives the 36-character hyphenated form.
    /// </summary>
    [NonPersistent]
    public string GuidKey {
        get => Id.ToString();
    }
    #endregion
    #region Public Methods
    #endregion
}
