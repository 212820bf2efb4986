/*
 * Describes one rate together with its payment totals, joined with the Gestione, unit, holder and
 * person it belongs to. NonPersistent tells XPO to create no table for it. GetStato folds the two
 * state enums into one extended state, and IsInApprovazione builds on it. Two computed totals give
 * the amount due and what was paid before the current payment.
 */
using DevExpress.Xpo;
using TormeRa.Common.Enums;

namespace TormeRa.Model.Gestioni.Rate.DTO;

[NonPersistent]
public class RataVersamentoNuovo : XPLiteObject
{
    public RataVersamentoNuovo(Session session) : base(session)
    {
    }

    [Key]
    public System.Guid Id { get; set; }

    public Gestioni.StatoGestione StatoGestione { get; set; }
    public StatoConsuntivo? StatoConsuntivo { get; set; }
    public String Descrizione { get; set; }
    public DateTime? DataScadenza { get; set; }
    public Decimal Importo { get; set; }
    public Decimal Arrotondamenti { get; set; }
    public Decimal Conguaglio { get; set; }
    public Decimal TotaleVersato { get; set; }
    public Decimal VersamentoCorrenteImporto { get; set; }
    public string GestioneDescrizione { get; set; }
    public TipoGestione GestioneTipo { get; set; }
    public Gestioni.StatoGestione GestioneStato { get; set; }
    public DateTime GestioneInizio { get; set; }
    public System.Guid IntestatarioId { get; set; }
    public String IntestatarioCodiceUnitaInGestione { get; set; }
    public RuoloIntestatario UltimoTipoRuolo { get; set; }
    public System.Guid ClassificazioneId { get; set; }
    public Boolean ClassificazionePertinenza { get; set; }
    public String SoggettoDenominazione { get; set; }
    public System.Guid SoggettoId { get; set; }
    public String UIInterno { get; set; }
    public String UICodice { get; set; }
    public String CorpoCodice { get; set; }
    public Boolean PraticaLegaleInCorso { get; set; }

    /// <summary>
    /// Only InAttesaApprovazione makes StatoConsuntivo decide the result; Aperto, Confermato, null
    /// or any other value falls through to a choice on StatoGestione alone. For example,
    /// InAttesaApprovazione with Aperta gives InAttesaDiApprovazioneAperta, and Confermato with
    /// Aperta gives Aperta.
    /// </summary>
    public StatoGestioneEstesa GetStato()
    {
        switch (StatoConsuntivo)
        {
            case TormeRa.Common.Enums.StatoConsuntivo.Aperto:
            case TormeRa.Common.Enums.StatoConsuntivo.Confermato:
                break;
            case TormeRa.Common.Enums.StatoConsuntivo.InAttesaApprovazione:
                if (StatoGestione == Gestioni.StatoGestione.Aperta)
                    return StatoGestioneEstesa.InAttesaDiApprovazioneAperta;
                else
                    return StatoGestioneEstesa.InAttesaDiApprovazioneChiusa;
        }

        if (StatoGestione == Gestioni.StatoGestione.Aperta)
            return StatoGestioneEstesa.Aperta;

        return StatoGestioneEstesa.Chiusa;
    }

    public Boolean IsInApprovazione()
    {
        StatoGestioneEstesa stato = GetStato();

        return (stato == StatoGestioneEstesa.InAttesaDiApprovazioneAperta ||
                stato == StatoGestioneEstesa.InAttesaDiApprovazioneChiusa);
    }

    /// <summary>
    /// Amount due, for example 100 + 0.50 rounding + (-10) adjustment = 90.50.
    /// </summary>
    public Decimal TotaleRata => this.Importo + this.Arrotondamenti + this.Conguaglio;

    /// <summary>
    /// Paid before the current payment, for example TotaleVersato 300 minus a current payment of 50
    /// = 250.
    /// </summary>
    public Decimal GiaVersato => this.TotaleVersato - this.VersamentoCorrenteImporto;
}
