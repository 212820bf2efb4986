/*
 * Groups the Versamenti of a Condominio and, unless IgnoreOnSavingChanges is set, rebuilds its
 * Movimenti from them on each save. OnSaving groups the Versamenti by Fondo. For each group it
 * books the amount placed in the distinta out of that Fondo into FondoDestinazione, and any
 * remainder out of the same Fondo into FondoDestinazioneCassa. Importo and ImportoVersato are
 * recomputed on each read from the loaded collections, and the validator requires Importo above
 * zero.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

#endregion

// ReSharper disable once CheckNamespace
namespace TormeRa.Model.Movimenti;

/// <summary>
/// Distinta di gestione incassi 
/// </summary>
[Validator(typeof(DistintaGestioneIncassiValidator))]
public class DistintaGestioneIncassi : ConvertedEntity<Guid>
{
    public DistintaGestioneIncassi()
    {
    }

    public DistintaGestioneIncassi(Session session) : base(session)
    {
    }

    [Association("Condominio-DistintaGestioneIncassi"), DevExpress.Xpo.DisplayName("Condominio")]
    public Condominio Condominio
    {
        get => _condominio;
        set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
    }

    [Association("Fondo-DistintaGestioneIncassi"), DevExpress.Xpo.DisplayName("FondoDestinazione")]
    public Fondo FondoDestinazione
    {
        get => _fondoDestinazione;
        set => SetPropertyValue(nameof(FondoDestinazione), ref _fondoDestinazione, value);
    }

    /// <summary>
    /// Receives the remainder booked in OnSaving when a group's ImportoComplessivo differs from its
    /// ImportoInDistinta; unlike FondoDestinazione it carries no Association.
    /// </summary>
    public virtual Fondo FondoDestinazioneCassa
    {
        get => _fondoDestinazioneCassa;
        set => SetPropertyValue(nameof(FondoDestinazioneCassa), ref _fondoDestinazioneCassa, value);
    }

    [DisplayName("Numero")]
    public int Numero
    {
        get => _numero;
        set => SetPropertyValue(nameof(Numero), ref _numero, value);
    }

    [DisplayName("Anno")]
    public int Anno
    {
        get => _anno;
        set => SetPropertyValue(nameof(Anno), ref _anno, value);
    }

    [DisplayName("Data"), ValueConverter(typeof(StripTimeConverter))]
    public DateTime Data
    {
        get => _data;
        set => SetPropertyValue(nameof(Data), ref _data, value);
    }

    [Size(500), DisplayName("DescrizioneMovimento")]
    public string DescrizioneMovimento
    {
        get => _descrizioneMovimento;
        set => SetPropertyValue(nameof(DescrizioneMovimento), ref _descrizioneMovimento, value);
    }

    [DisplayName("ConsentiVersamentoParziale")]
    public bool ConsentiVersamentoParziale
    {
        get => _consentiVersamentoParziale;
        set => SetPropertyValue(nameof(ConsentiVersamentoParziale), ref _consentiVersamentoParziale, value);
    }

    /// <summary>
    /// Not stored, so it reads false on objects loaded from the database and has to be set on the
    /// instance before each save it should affect.
    /// </summary>
    [NonPersistent]
    public bool IgnoreOnSavingChanges { get; set; }

    [Aggregated, Association("DistintaGestioneIncassi-Versamento")]
    public XPCollection<Versamento> Versamenti
    {
        get => GetCollection<Versamento>(nameof(Versamenti));
    }

    /// <summary>
    /// With DeleteOnRemove, removing a Movimento from this collection deletes it, and Aggregated
    /// ties each Movimento's lifetime to the distinta.
    /// </summary>
    [Aggregated, Association("DistintaGestioneIncassi-Movimento"), DeleteOnRemove]
    public XPCollection<Movimento> Movimenti
    {
        get => GetCollection<Movimento>(nameof(Movimenti));
    }

    protected override void OnSaving()
    {
        // The rebuild is skipped, but base.OnSaving still runs so the base save logic is kept.
        if (IgnoreOnSavingChanges)
        {
            base.OnSaving();
            return;
        }

        // The loop below adds fresh Movimenti on every save, so the current ones pass through
        // RimuoviRelazione first.
        RimuoviRelazione(Movimenti);
        // Versamenti sharing a Fondo form one group, and a null Fondo forms its own group; ToList
        // materializes the groups before the loop starts adding Movimenti.
        foreach (var fondoVersamenti in Versamenti.GroupBy(v => v.Fondo).Select(vG => new {Fondo = vG.Key, Versamenti = vG.ToList()}).ToList())
        {
            var importo = fondoVersamenti.Versamenti.Sum(x => x.ImportoComplessivo);
            // An ImportoInDistinta without a value counts as 0, so a Versamento not yet placed in
            // the distinta adds its whole ImportoComplessivo to the remainder.
            var importoVersato = fondoVersamenti.Versamenti.Sum(x => x.ImportoInDistinta.GetValueOrDefault());
            // The amount placed in the distinta leaves the group's Fondo as an Uscita, and the
            // matching Entrata below puts it into FondoDestinazione.
            var movimentoVersamentoVoce = new Movimento(Session)
            {
                Tipo = TipoMovimento.Movimento,
                Fondo = fondoVersamenti.Fondo,
                Data = Data,
                Descrizione = DescrizioneMovimento,
                Segno = SegnoMovimento.Uscita,
                Importo = importoVersato,
                DistintaGestioneIncassi = this
            };
            Movimenti.Add(movimentoVersamentoVoce);

            var movimentoCassa = new Movimento(Session)
            {
                Tipo = TipoMovimento.Movimento,
                Fondo = FondoDestinazione,
                Data = Data,
                Descrizione = DescrizioneMovimento,
                Segno = SegnoMovimento.Entrata,
                Importo = importoVersato,
                DistintaGestioneIncassi = this
            };
            Movimenti.Add(movimentoCassa);

            // Example: Versamenti of 100 and 50 with ImportoInDistinta 100 and 30 give importo 150
            // and importoVersato 130. That produces Uscita and Entrata of 130, then Uscita and
            // Entrata of 20 into FondoDestinazioneCassa; when the two sums are equal, only two
            // Movimenti are made.
            if (importo - importoVersato != 0)
            {
                var movimentoDaCassaAtInterni = new Movimento(Session)
                {
                    Tipo = TipoMovimento.Movimento,
                    Fondo = fondoVersamenti.Fondo,
                    Data = Data,
                    Descrizione = DescrizioneMovimento,
                    Segno = SegnoMovimento.Uscita,
                    Importo = importo - importoVersato,
                    DistintaGestioneIncassi = this
                };
                Movimenti.Add(movimentoDaCassaAtInterni);
                movimentoCassa = new Movimento(Session)
                {
                    Tipo = TipoMovimento.Movimento,
                    Fondo = FondoDestinazioneCassa,
                    Data = Data,
                    Descrizione = DescrizioneMovimento,
                    Segno = SegnoMovimento.Entrata,
                    Importo = importo - importoVersato,
                    DistintaGestioneIncassi = this
                };
                Movimenti.Add(movimentoCassa);
            }
        }


        base.OnSaving();
    }

    /// <summary>
    /// Both collections pass through RimuoviRelazione before base.OnDeleting runs the deletion.
    /// </summary>
    protected override void OnDeleting()
    {
        RimuoviRelazione(Movimenti);
        RimuoviRelazione(Versamenti);
        base.OnDeleting();
    }

    public int NumeroVersamenti
    {
        get => Versamenti.Count;
    }

    /// <summary>
    /// Summed from the loaded Versamenti on each read; the validator rejects a distinta whose
    /// Importo is not above zero, including one with no Versamenti.
    /// </summary>
    public decimal Importo
    {
        get => Versamenti.Sum(x => x.ImportoComplessivo);
    }

    /// <summary>
    /// Somma dei movimenti per i quali Fondo.GestioneIncassi, senza consideretare ML
    /// </summary>
    public virtual decimal ImportoVersato
    {
        // Segno is not checked, so Importo of Uscita and Entrata Movimenti on such funds are added
        // together alike.
        get => Movimenti.Where(m => m.Fondo.GestioneIncassi).Sum(m => m.Importo);
    }

    private Condominio _condominio;
    private Fondo _fondoDestinazione;
    private Fondo _fondoDestinazioneCassa;
    private int _numero;
    private int _anno;
    private DateTime _data;
    private string _descrizioneMovimento;
    private bool _consentiVersamentoParziale;
}
