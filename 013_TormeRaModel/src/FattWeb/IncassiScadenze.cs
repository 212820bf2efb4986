/*
 * Maps an IncassiScadenze record to the XPO table CHA_IncassiScadenze. A record holds two dates,
 * an amount, descriptive text, an integer Stato and two reconciliation flags, plus references to
 * StudioAmministratori, ContoCorrenteStudio, CHAFondo, Soggetto and Condominio. Persistent setters
 * go through SetPropertyValue so XPO tracks changes, and the validator has no rules. The trailing
 * TipoModalitaPagamento, Tipo and Segno are auto-properties outside that mechanism.
 */
using System;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Studi;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Model.FattWeb;

public class IncassiScadenzeValidator : AbstractValidator<IncassiScadenze>
{
    public IncassiScadenzeValidator()
    {
        #region Regole
        #endregion
    }
}

[Persistent("CHA_" + nameof(IncassiScadenze))]
[Validator(typeof(IncassiScadenzeValidator))]
public class IncassiScadenze : TrackedEntity<Guid>
{
    #region Private Fields
    /// <summary>
    /// Both dates are non-nullable, so an unset record holds DateTime.MinValue rather than null.
    /// </summary>
    DateTime _dataincasso;
    DateTime _dataContabile;
    /// <summary>
    /// Importo is a non-nullable decimal with no sign or range rule here. Segno is a separate
    /// property and does not change the stored amount.
    /// </summary>
    decimal _importo;
    string _descrizione;
    string _note;
    string _versatoDa;
    int _stato;
    StudioAmministratori _studio;
    ContoCorrenteStudio _contoCorrente;
    CHAFondo _fondo;
    bool _sospendiRiconciliazione;
    Soggetto _soggetto;
    Condominio _condominio;
    bool _riconciliato;


    #endregion
    #region Constructors
    public IncassiScadenze() : base() { }
    public IncassiScadenze(Session session) : base(session) { }
    #endregion
    #region Public Properties
    [DisplayName("DataIncasso")]
    public DateTime DataIncasso {
        get => _dataincasso;
        set => SetPropertyValue(nameof(DataIncasso), ref _dataincasso, value);
    }

    [DisplayName("DataContabile")]
    public DateTime DataContabile {
        get => _dataContabile;
        set => SetPropertyValue(nameof(DataContabile), ref _dataContabile, value);
    }

    [DisplayName("Importo")]
    public decimal Importo {
        get => _importo;
        set => SetPropertyValue(nameof(Importo), ref _importo, value);
    }

    [DisplayName("Descrizione")]
    public string Descrizione {
        get => _descrizione;
        set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
    }

    [DisplayName("Note")]
    public string Note {
        get => _note;
        set => SetPropertyValue(nameof(Note), ref _note, value);
    }
    [DisplayName("VersatoDa")]
    public string VersatoDa {
        get => _versatoDa;
        set => SetPropertyValue(nameof(VersatoDa), ref _versatoDa, value);
    }
    /// <summary>
    /// Stato is a raw int with no named constants here, and a new record starts at 0.
    /// </summary>
    [DisplayName("Stato")]
    public int Stato {
        get => _stato;
        set => SetPropertyValue(nameof(Stato), ref _stato, value);
    }

    [DisplayName("Studio")]
    public StudioAmministratori Studio {
        get => _studio;
        set => SetPropertyValue(nameof(Studio), ref _studio, value);
    }

    [DisplayName("ContoCorrente")]
    public ContoCorrenteStudio ContoCorrente {
        get => _contoCorrente;
        set => SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
    }

    [DisplayName("Fondo")]
    public CHAFondo Fondo {
        get => _fondo;
        set => SetPropertyValue(nameof(Fondo), ref _fondo, value);
    }

    /// <summary>
    /// SospendiRiconciliazione and Riconciliato are stored independently, and nothing here stops
    /// both from being true at once.
    /// </summary>
    [DisplayName("SospendiRiconciliazione")]
    public bool SospendiRiconciliazione {
        get => _sospendiRiconciliazione;
        set => SetPropertyValue(nameof(SospendiRiconciliazione), ref _sospendiRiconciliazione, value);
    }
    [DisplayName("Soggetto")]
    public Soggetto Soggetto {
        get => _soggetto;
        set => SetPropertyValue(nameof(Soggetto), ref _soggetto, value);
    }
    [DisplayName("Condominio")]
    public Condominio Condominio {
        get => _condominio;
        set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
    }

    [DisplayName("Riconciliato")]
    public bool Riconciliato {
        get => _riconciliato;
        set => SetPropertyValue(nameof(Riconciliato), ref _riconciliato, value);
    }

    #endregion
    #region Extended Properties
    /// <summary>
    /// NonPersistent keeps GuidKey out of the table. It returns Id in Guid's default hyphenated
    /// text form.
    /// </summary>
    [NonPersistent]
    public string GuidKey {
        get => Id.ToString();
    }
    /// <summary>
    /// Auto-properties skip SetPropertyValue, so assigning them raises no change notification.
    /// Because they are public, writable and not marked NonPersistent, XPO treats them as mapped
    /// members by default.
    /// </summary>
    public string TipoModalitaPagamento {
        get; set;
    }
    public TipoMovimento Tipo {
        get; set;
    }
    public SegnoMovimento Segno {
        get; set;
    }
    #endregion
    #region Public Methods
    #endregion
}
