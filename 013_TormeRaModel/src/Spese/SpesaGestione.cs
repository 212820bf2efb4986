/*
 * Links one Spesa to one Gestione and records, for that pair, the amount, withholdings, deduction
 * flag, forced-zero flag and split type, plus an owned collection of RipartizioneSpesaGestione
 * rows. A composite unique index keeps each Spesa-Gestione pair to a single row. Read-only
 * properties look through the Spesa: if it is a SpesaFattura they read its Fattura's superbonus
 * flag and discount contribution, and for other expense kinds they return false or 0. IsValid
 * decides whether the row counts, and ContributoScontoImporto yields a value only when IsValid is
 * true.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using FluentValidation;
using FluentValidation.Attributes;
namespace TormeRa.Model.Spese {
    [ValidatorAttribute(typeof(SpesaGestioneValidator))]
    public class SpesaGestione : ConvertedEntity<Guid> {
        private Spesa _spesa;
        private Gestioni.Gestione _gestione;
        private bool _detrazione;
        private decimal _importo;
        private decimal _ritenute;
        /// <summary>
        /// Starts false, so a new row with zero amounts is not valid until this flag is set.
        /// </summary>
        private bool _forzaRegistrazioneZero = false;
        private TipoSuddivisione _tipoSuddivisione;
        public SpesaGestione()
            : base() {
        }

        public SpesaGestione(Session session)
            : base(session) {
        }

        [DisplayName("Spesa")]
        [Association("Spesa-SpesaGestione"), Indexed("Gestione", Unique = true)]
        public Spesa Spesa {
            get {
                return _spesa;
            }
            set {
                SetPropertyValue<Spesa>("Spesa", ref _spesa, value);
            }
        }
        
        public bool Superbonus {
            get {
                // A null Spesa is not a SpesaFattura, so it falls through to false, just like any
                // non-invoice expense.
                if (Spesa is SpesaFattura) {
                    var sp = Spesa as SpesaFattura;
                    return sp.Fattura.IsSuperbonus;
                }
                return false;
            }
        }

        public bool IsSpesaFattura {
            get {
                return Spesa is SpesaFattura;
            }
        }

        [DisplayName("Gestione")]
        [Association("Gestione-SpesaGestione")]
        public Gestioni.Gestione Gestione {
            get {
                return _gestione;
            }
            set {
                SetPropertyValue<Gestioni.Gestione>("Gestione", ref _gestione, value);
            }
        }

        [DisplayName("Detrazione")]
        public bool Detrazione {
            get {
                return _detrazione;
            }
            set {
                SetPropertyValue<bool>("Detrazione", ref _detrazione, value);
            }
        }

        [DisplayName("Importo")]
        public decimal Importo {
            get {
                return _importo;
            }
            set {
                SetPropertyValue<decimal>("Importo", ref _importo, value);
            }
        }

        [System.ComponentModel.DisplayName("Ritenute")]
        public decimal Ritenute {
            get {
                return _ritenute;
            }
            set {
                SetPropertyValue<decimal>("Ritenute", ref _ritenute, value);
            }
        }

        [DisplayName("ForzaRegistrazioneZero")]
        public bool ForzaRegistrazioneZero {
            get {
                return _forzaRegistrazioneZero;
            }
            set {
                SetPropertyValue<bool>("ForzaRegistrazioneZero", ref _forzaRegistrazioneZero,value);
            }
        }

        [System.ComponentModel.DisplayName("TipoSuddivisione")]
        public TipoSuddivisione TipoSuddivisione {
            get {
                return _tipoSuddivisione;
            }
            set {
                SetPropertyValue("TipoSuddivisione", ref _tipoSuddivisione, value);
            }
        }

        /// <summary>
        /// Example: Importo 0 and Ritenute 0 give false unless ForzaRegistrazioneZero is set;
        /// Importo 0 with Ritenute 12.50 gives true.
        /// </summary>
        public bool IsValid {
            get {
                return Importo != 0 || Ritenute != 0 || ForzaRegistrazioneZero;
            }
        }

        public decimal ContributoScontoImporto {
            get {
                // Three conditions must all hold for a non-zero result: the row is valid, the
                // expense is an invoice, and that invoice has Sconto set.
                if (IsValid && Spesa is SpesaFattura) {
                    var sp = Spesa as SpesaFattura;
                    if (!sp.Fattura.Sconto) return 0;
                    // A null contribution on the invoice becomes 0.
                    return sp.Fattura.ContributoScontoImporto.GetValueOrDefault();
                }
                return 0;
            }
        }
        /// <summary>
        /// Aggregated makes the split rows part of this object, so XPO deletes them together with
        /// it.
        /// </summary>
        [DevExpress.Xpo.Aggregated, Association("SpesaGestione-RipartizioneSpesaGestione"), TormeRa.Common.Attributes.DeleteOnRemove]
        public XPCollection<RipartizioneSpesaGestione> Ripartizioni {
            get {
                return GetCollection<RipartizioneSpesaGestione>("Ripartizioni");
            }
        }
    }
}
