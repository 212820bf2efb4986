/*
 * Models the vote on one deliberation: RigaVotazione is one subject's row, whose single
 * StatoVotazione drives the Favorevole, Contrario and Astenuto flags and the split of its
 * millesimi among yes, no and abstain. VotoSoggetto takes a snapshot of a row, and
 * StatoVotazioneSalvato translates the state into the saved outcome enum. RisultatoVotazione<T>
 * carries totals and the outcome for binding, with T chosen by the caller; it computes nothing
 * itself.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;

namespace TormeRa.Dto.Assemblee
{
    public class VotoSoggetto
    {
        /// <summary>
        /// Copies the row's values at construction, so later changes to the row's StatoVotazione
        /// are not seen here; a null row throws.
        /// </summary>
        public VotoSoggetto(RigaVotazione rigaVotazione)
        {
            Soggetto = rigaVotazione.Soggetto;
            StatoVotazione = rigaVotazione.StatoVotazione;
        }
        public Soggetto Soggetto { get; set; }

        public StatoVotazione StatoVotazione { get; set; }

    }

    public class RigaVotazione : Observable
    {

        private StatoVotazione _statoVotazione;

        public Guid Id 
        {
            get;
            set;
        }
           
        public Soggetto Soggetto
        {
            get;
            set;
        }


        /// <summary>
        /// Counted in full into whichever of MillesimiSi, MillesimiNo or MillesimiAst matches
        /// StatoVotazione, and into none if the state is none of the three.
        /// </summary>
        public decimal Millesimi
        {
            get;
            set;
        }

        public string Delegato
        {
            get;
            set;
        }

        /// <summary>
        /// At most one of the three millesimi getters is non-zero, since all test the one
        /// StatoVotazione: e.g. Millesimi 125.5 with Favorevole gives Si 125.5, No 0, Ast 0. None
        /// of them raises a change notification of its own.
        /// </summary>
        public decimal MillesimiSi
        {
            get
            {
                return Favorevole ? Millesimi : 0;
            }
        }

        public decimal MillesimiNo
        {
            get
            {
                return Contrario ? Millesimi : 0;
            }
        }

        public decimal MillesimiAst
        {
            get
            {
                return Astenuto ? Millesimi : 0;
            }
        }

        /// <summary>
        /// Contiene l'origine della risposta del soggetto. (Web, Offline, Manuale)
        /// </summary>
        public string Origine 
        {
            get;
            set;
        }

        public StatoVotazione StatoVotazione
        {
            set
            {
                // The three bool setters all write here, so bindings get only a "StatoVotazione"
                // notification from them.
                SetProperty(ref this._statoVotazione, value, "StatoVotazione");
            }
            get
            {
                return this._statoVotazione;
            }
        }


        public EsitoAssembleaVotazioneVoto? StatoVotazioneSalvato()
        {
            // Maps the three voting states to the saved outcome; any other StatoVotazione value
            // gives null.
            switch (StatoVotazione)
            {
                case StatoVotazione.Favorevole:
                    return EsitoAssembleaVotazioneVoto.Approvato;
               

                case StatoVotazione.Contrario:
                    return EsitoAssembleaVotazioneVoto.NonApprovato;

                    
                case StatoVotazione.Astenuto:
                    return EsitoAssembleaVotazioneVoto.Astenuto;

            }
            return null;
        }


        /// <summary>
        /// Restituisce true se lo stato della votazione del soggetto è = Favorevole.
        /// Restituisce false in tutti gli altri casi.
        /// </summary>
        public bool Favorevole
        {
            get
            {
                return StatoVotazione == StatoVotazione.Favorevole;
            }
            set
            {
                // Setting false records Contrario, not Astenuto.
                StatoVotazione = value ? StatoVotazione.Favorevole : StatoVotazione.Contrario;
            }
        }


        /// <summary>
        /// Restituisce true se lo stato della votazione del soggetto è = Contrario.
        /// Restituisce false in tutti gli altri casi.
        /// </summary>
        public bool Contrario
        {
            get
            {
                return StatoVotazione == StatoVotazione.Contrario;
            }
            set
            {
                // Setting false records Favorevole.
                StatoVotazione = value ? StatoVotazione.Contrario : StatoVotazione.Favorevole;
            }
        }


        /// <summary>
        /// Restituisce true se lo stato della votazione del soggetto è = Astenuto.
        /// Restituisce false in tutti gli altri casi.
        /// </summary>
        public bool Astenuto
        {
            get
            {
                return StatoVotazione == StatoVotazione.Astenuto;
            }
            set
            {
                // Setting false records Contrario, so clearing Astenuto does not bring back an
                // earlier Favorevole.
                StatoVotazione = value ? StatoVotazione.Astenuto : StatoVotazione.Contrario;
            }
        }

    }

    public class RisultatoVotazione<T> : Observable
    {

        /// <summary>
        /// Backing fields for the bindable properties below; each is written only through
        /// SetProperty.
        /// </summary>
        private T _quorum;
        private T _favorevoli;
        private T _contrari;
        private T _astenuti;
        private bool _approvata;

        public T Quorum
        {
            set
            {
                SetProperty(ref this._quorum, value, "Quorum");
            }
            get
            {
                return this._quorum;
            }
        }


        public T Favorevoli
        {
            set
            {
                SetProperty(ref this._favorevoli, value, "Favorevoli");
            }
            get
            {
                return this._favorevoli;
            }
        }

        public T Contrari
        {
            set
            {
                SetProperty(ref this._contrari, value, "Contrari");
            }
            get
            {
                return this._contrari;
            }
        }

        public T Astenuti
        {
            set
            {
                SetProperty(ref this._astenuti, value, "Astenuti");
            }
            get
            {
                return this._astenuti;
            }
        }

        /// <summary>
        /// Set by the caller; nothing in this class derives it from the totals.
        /// </summary>
        public bool Approvata 
        {
            set
            {
                SetProperty(ref this._approvata, value, "Approvata");
            }
            get
            {
                return this._approvata;
            }
        }

    }
}
