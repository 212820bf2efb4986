/*
 * Holds two bindable row types for a ripartizione istantanea: one amount per intestatario, and one
 * split carrying its role flags. Every property writes through the shared Observable.SetProperty
 * on a private backing field, so change handling lives in that base.
 */
using TormeRa.Model.Gestioni;
using System;

namespace TormeRa.Dto.Rate
{
    /// <summary>
    /// Carries both IdIntestatario and IdSoggetto, together with the Codice, Corpo, Unita, Ruolo
    /// and Denominazione shown beside its Importo.
    /// </summary>
    public class RipartizioneIstantaneaImportoIntestatario : Common.Observable
    {
        Guid _idIntestatario;
        public Guid IdIntestatario { get { return _idIntestatario; } set { this.SetProperty(ref _idIntestatario, value); } }

        Guid _idSoggetto;
        public Guid IdSoggetto { get { return _idSoggetto; } set { this.SetProperty(ref _idSoggetto, value); } }

        int _codice;
        public int Codice { get { return _codice; } set { this.SetProperty(ref _codice, value); } }

        string _corpo;
        public string Corpo { get { return _corpo; } set { this.SetProperty(ref _corpo, value); } }

        string _unita;
        public string Unita { get { return _unita; } set { this.SetProperty(ref _unita, value); } }

        RuoloIntestatario _ruolo;
        public RuoloIntestatario Ruolo { get { return _ruolo; } set { this.SetProperty(ref _ruolo, value); } }

        string _denominazione;
        public string Denominazione { get { return _denominazione; } set { this.SetProperty(ref _denominazione, value); } }

        decimal _importo;
        public decimal Importo { get { return _importo; } set { this.SetProperty(ref _importo, value); } }
    }

    /// <summary>
    /// The four role booleans are independent, so any combination, all false included, can be held;
    /// nothing here checks them against Importo.
    /// </summary>
    public class RipartizioneIstantaneaRipartizione : Common.Observable
    {
        decimal _importo;
        public decimal Importo { get { return _importo; } set { this.SetProperty(ref _importo, value); } }

        string _descrizione;
        public string Descrizione { get { return _descrizione; } set { this.SetProperty(ref _descrizione, value); } }

        bool _conduzione;
        public bool Conduzione { get { return _conduzione; } set { this.SetProperty(ref _conduzione, value); } }

        bool _usufrutto;
        public bool Usufrutto { get { return _usufrutto; } set { this.SetProperty(ref _usufrutto, value); } }

        bool _proprieta;
        public bool Proprieta { get { return _proprieta; } set { this.SetProperty(ref _proprieta, value); } }

        bool _nudaProprieta;
        public bool NudaProprieta { get { return _nudaProprieta; } set { this.SetProperty(ref _nudaProprieta, value); } }
    }
}
