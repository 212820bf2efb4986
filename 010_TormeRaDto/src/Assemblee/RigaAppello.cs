/*
 * Holds one roll-call row of an assembly: a subject, registered or external, with its units and
 * presence state. Presence is kept as three private flags that UpdateStato keeps mutually
 * exclusive, and the three bool properties are bindable setters that route through it. The voting
 * rights per deliberation type are not stored but derived on each read from the Delibere flags of
 * the rows in Unita, so Unita must be filled before those getters mean anything.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;

namespace TormeRa.Dto.Assemblee
{
    public class RigaAppello : Observable
    {

        /// <summary>
        /// After any UpdateStato call exactly one of these is true; all three start false, which
        /// GetStatoPresenza reads as Assente.
        /// </summary>
        private bool _presente;
        private bool _assente;
        private bool _delega;

        private bool _Remoto;

        public RigaAppello()
        {
            Unita = new List<RigaAppelloUnita>();
        }

        /// <summary>
        /// Stato delle unita' se queste sovrastantesi tra loro.
        /// </summary>
        public UnitaSovrapposteEnum UnitaSovrapposte
        {
            get;
            set;
        }


        public Soggetto Soggetto 
        {
            get;
            set;
        }

        public string SoggettoEsterno
        {
            get;
            set;
        }

        public string Nominativo 
        {
            get
            {
                // Falls back to the external name when Soggetto is null or has no Denominazione;
                // returns null if both are missing.
                return Soggetto?.Denominazione ?? SoggettoEsterno;
            }
        }


        /// <summary>
        /// Metodo che permette di aggiornare lo stato di un punto partendo da un nuovo stato.
        /// 
        /// </summary>
        /// <param name="stato">Stato Presenza</param>
        public void UpdateStato(StatoPresenza stato)
        {
            // Each handled state sets its own flag and clears the other two; a value matched by
            // none of these cases leaves the flags unchanged.
            switch(stato)
            {
                case StatoPresenza.Presente:
                    _presente = true;
                    _delega = false;
                    _assente = false;
                    break;

                case StatoPresenza.Assente:
                    _presente = false;
                    _delega = false;
                    _assente = true;
                    break;

                case StatoPresenza.Delega:
                    _presente = false;
                    _delega = true;
                    _assente = false;
                    break;
            }
        }

        

        

        public bool Presente
        {
            get
            {
                return _presente;
            }
            set
            {
                // Clearing Presente marks the row Assente, not Delega. Only the name "Presente" is
                // notified, although the Assente and Delega flags can change in the same call.
                UpdateStato(value ? StatoPresenza.Presente : StatoPresenza.Assente);
                NotifyPropertyChanged("Presente");
            }
        }

        public bool Assente
        {
            get
            {
                return _assente;
            }
            set
            {
                // Clearing Assente makes the row Presente.
                UpdateStato(value ? StatoPresenza.Assente : StatoPresenza.Presente);
                NotifyPropertyChanged("Assente");
            }
        }

        public bool Delega
        {
            get
            {
                return _delega;
            }
            set
            {
                // Clearing Delega falls back to Assente.
                UpdateStato(value ? StatoPresenza.Delega : StatoPresenza.Assente);
                NotifyPropertyChanged("Delega");
            }
        }

        public string CodiceConvocazione 
        {
            get;
            set;
        }

        public string Delegato 
        {
            get;
            set;
        }


        public DirittoDiVoto DelibereOrdinarie
        {
            get
            {
                // With no units the right is Nessuno; otherwise all units flagged gives Totale and
                // some flagged gives Parziale, e.g. 3 units with 2 DelibereOrdinarie true yields
                // Parziale.
                if (Unita.Count == 0)
                {
                    return DirittoDiVoto.Nessuno;
                }

                if (Unita.All(x => x.DelibereOrdinarie))
                {
                    return DirittoDiVoto.Totale;
                }

                if (Unita.Any(x => x.DelibereOrdinarie))
                {
                    return DirittoDiVoto.Parziale;
                }
                
                return DirittoDiVoto.Nessuno;
            }
        }


        public DirittoDiVoto DelibereStraordinarie
        {
            get
            {

                // Same three-way rule as DelibereOrdinarie, applied to each unit's
                // DelibereStraordinarie flag.
                if (Unita.Count == 0)
                {
                    return DirittoDiVoto.Nessuno;
                }

                if (Unita.All(x => x.DelibereStraordinarie))
                {
                    return DirittoDiVoto.Totale;
                }

                if (Unita.Any(x => x.DelibereStraordinarie))
                {
                    return DirittoDiVoto.Parziale;
                }

                return DirittoDiVoto.Nessuno;
            }
        }

        public DirittoDiVoto DelibereConduzione
        {
            get
            {
                // Same rule on DelibereConduzione; these getters recompute on every read and raise
                // no change notification.
                if (Unita.Count == 0)
                {
                    return DirittoDiVoto.Nessuno;
                }

                if (Unita.All(x => x.DelibereConduzione))
                {
                    return DirittoDiVoto.Totale;
                }

                if (Unita.Any(x => x.DelibereConduzione))
                {
                    return DirittoDiVoto.Parziale;
                }

                return DirittoDiVoto.Nessuno;
            }
        }

        /// <summary>
        /// Numero di unità per il soggetto
        /// </summary>
        public int NumeroUnita
        {
            get
            {
                return Unita.Count;
            }
        }

       

        /// <summary>
        /// Must not be set to null: NumeroUnita and the Delibere getters call Count and LINQ on it.
        /// </summary>
        public List<RigaAppelloUnita> Unita { get; set; }


        /// <summary>
        /// Returns the same list instance as Unita, not a copy.
        /// </summary>
        public List<RigaAppelloUnita> Unita2
        {
            get
            {
                return Unita;
            }
        }

        #region Resituisce lo Stato del Soggetto

        public StatoPresenza GetStatoPresenza()
        {
            // Since UpdateStato keeps the flags exclusive, this returns the one flag that is set,
            // and Assente when none has been set yet.
            if (Presente) return StatoPresenza.Presente;
            if (Delega) return StatoPresenza.Delega;
            return StatoPresenza.Assente;
        }
        #endregion



        public bool Remoto
        {
            set
            {
                // Unlike the presence properties, this stores through Observable.SetProperty with
                // its own name.
                SetProperty(ref this._Remoto, value, "Remoto");
            }
            get
            {
                return this._Remoto;
            }
        }
    }
}
