/*
 * Maps the assignment of a Listino to a Condominio and a Soggetto in the XPO table
 * CHA_ListiniClienti, with an Attivo flag. The attached validator has no rules.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Model.FattWeb;

public class ListiniClientiValidator : AbstractValidator<ListiniClienti>
{
    public ListiniClientiValidator()
    {
        #region Regole
        #endregion
    }
}

[Persistent("CHA_" + nameof(ListiniClienti))]
[Validator(typeof(ListiniClientiValidator))]
public class ListiniClienti : TrackedEntity<Guid>
{
    #region Private Fields
    /// <summary>
    /// The field is named _soggetti but backs the Soggetto property. XPO names the column after the
    /// property, not the field.
    /// </summary>
    Listino _listino;
    Condominio _condominio;
    Soggetto _soggetti;
    bool _attivo;
    #endregion
    #region Constructors
    public ListiniClienti() : base() { }
    public ListiniClienti(Session session) : base(session) { }
    #endregion
    #region Public Properties
    [NonPersistent]
    public string GuidKey {
        get => Id.ToString();
    }
    /// <summary>
    /// Listino, Condominio and Soggetto are plain references without Association attributes, and
    /// any of them may be null.
    /// </summary>
    [DisplayName("Listino")]
    public Listino Listino {
        get => _listino;
        set => SetPropertyValue(nameof(Listino), ref _listino, value);
    }
    [DisplayName("Condominio")]
    public Condominio Condominio {
        get => _condominio;
        set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
    }

    [DisplayName("Soggetto")]
    public Soggetto Soggetto {
        get => _soggetti;
        set => SetPropertyValue(nameof(Soggetto), ref _soggetti, value);
    }

    /// <summary>
    /// Attivo defaults to false, so a new assignment is inactive until it is set.
    /// </summary>
    [DisplayName("Attivo")]
    public bool Attivo {
        get => _attivo;
        set => SetPropertyValue(nameof(Attivo), ref _attivo, value);
    }
    #endregion
    #region Public Methods
    #endregion
}
