/*
 * Persists one payee row of the 2015 770 form as an XPO entity keyed by Guid. It holds identity
 * and birth data, residence, a Causale code, a reference year and a block of monetary amounts in
 * the CR region. Each property keeps its value in a private backing field and writes through XPO's
 * SetPropertyValue, which stores the new value and raises a change notification when it differs,
 * so the session can detect edits. The Modello reference ties each row to its parent
 * Modello770_2015 through a named XPO association. Validation is attached by attribute and is not
 * called here, so no setter checks the values it receives.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;
using FluentValidation;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2015
{
    /// <summary>
    /// The attribute names the FluentValidation validator type for this entity. It takes effect
    /// only where validators are resolved through the attribute, such as an attribute-based
    /// validator factory, so setting a property never triggers validation.
    /// </summary>
    [Validator(typeof(Modello770_2015_FornitoreValidator))]
    public class Modello770_2015_Fornitore : TrackedEntity<Guid>
    {
        /// <summary>
        /// Passes nothing to the base and leaves session handling to the parameterless base
        /// constructor.
        /// </summary>
        public Modello770_2015_Fornitore()
            : base()
        {

        }

        /// <summary>
        /// Hands the given XPO session to the base constructor. Use this overload when creating or
        /// loading the row inside a session or unit of work so that its changes are saved with the
        /// rest of that session.
        /// </summary>
        public Modello770_2015_Fornitore(Session session) : base(session)
        {

        }

        /// <summary>
        /// XPO pairs this reference with the other end in Modello770_2015 that carries the same
        /// association name, so the string must match that side exactly. Setting the reference
        /// links the row to a parent, and null leaves it unattached.
        /// </summary>
        [Association("Modello770_2015-Modello770_2015_Fornitore")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2015 Modello
        {
            get
            {
                return this._modello;
            }
            set
            {
                // Writing through SetPropertyValue lets the session register the change of parent,
                // which a plain field assignment would not.
                SetPropertyValue(nameof(this.Modello), ref this._modello, value);
            }
        }
        Modello770_2015 _modello;

        /// <summary>
        /// Stored as given and has no Size attribute, so the column uses XPO's default string
        /// length. Any format or checksum rule must come from the validator, not from this setter.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get
            {
                return this._codiceFiscale;
            }
            set
            {
                SetPropertyValue(nameof(this.CodiceFiscale), ref this._codiceFiscale, value);
            }
        }
        string _codiceFiscale;

        [DisplayName("Cognome")]
        public string Cognome
        {
            get
            {
                return this._cognome;
            }
            set
            {
                SetPropertyValue(nameof(this.Cognome), ref this._cognome, value);
            }
        }
        string _cognome;

        [DisplayName("Nome")]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                SetPropertyValue(nameof(this.Nome), ref this._nome, value);
            }
        }
        string _nome;

        /// <summary>
        /// Kept as a free string, and nothing here restricts it to a fixed set of codes.
        /// </summary>
        [DisplayName("Sesso")]
        public string Sesso
        {
            get
            {
                return this._sesso;
            }
            set
            {
                SetPropertyValue(nameof(this.Sesso), ref this._sesso, value);
            }
        }
        string _sesso;

        /// <summary>
        /// Nullable, so an unknown birth date is stored as null instead of DateTime's minimum
        /// value.
        /// </summary>
        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get
            {
                return this._dataNascita;
            }
            set
            {
                SetPropertyValue(nameof(this.DataNascita), ref this._dataNascita, value);
            }
        }
        DateTime? _dataNascita;

        /// <summary>
        /// Birth place and residence are separate free strings, and nothing here checks that a
        /// province matches its comune.
        /// </summary>
        [DisplayName("ComuneNascita")]
        public string ComuneNascita
        {
            get
            {
                return this._comuneNascita;
            }
            set
            {
                SetPropertyValue(nameof(this.ComuneNascita), ref this._comuneNascita, value);
            }
        }
        string _comuneNascita;

        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
        {
            get
            {
                return this._provinciaNascita;
            }
            set
            {
                SetPropertyValue(nameof(this.ProvinciaNascita), ref this._provinciaNascita, value);
            }
        }
        string _provinciaNascita;

        [DisplayName("Comune")]
        public string Comune
        {
            get
            {
                return this._comune;
            }
            set
            {
                SetPropertyValue(nameof(this.Comune), ref this._comune, value);
            }
        }
        string _comune;
							
        [DisplayName("Provincia")]
        public string Provincia
        {
            get
            {
                return this._provincia;
            }
            set
            {
                SetPropertyValue(nameof(this.Provincia), ref this._provincia, value);
            }
        }
        string _provincia;

       
        /// <summary>
        /// This is the only string here with an explicit Size, so XPO maps it to a 20-character
        /// column. Values longer than 20 characters exceed that column.
        /// </summary>
        [Size(20)]
        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get
            {
                return this._codiceComune;
            }
            set
            {
                SetPropertyValue(nameof(this.CodiceComune), ref this._codiceComune, value);
            }
        }
        string _codiceComune;

        [DisplayName("Causale")]
        public string Causale
        {
            get
            {
                return this._causale;
            }
            set
            {
                SetPropertyValue(nameof(this.Causale), ref this._causale, value);
            }
        }
        string _causale;

        /// <summary>
        /// Nullable, so null marks a row with no reference year, unlike the amounts below, which
        /// default to 0. This property and Modello use the XPO DisplayName attribute, not the
        /// System.ComponentModel one aliased at the top.
        /// </summary>
        [DevExpress.Xpo.DisplayName("AnnoRiferimento")]
        public int? AnnoRiferimento
        {
            get
            {
                return this._annoRiferimento;
            }
            set
            {
                SetPropertyValue(nameof(this.AnnoRiferimento), ref this._annoRiferimento, value);
            }
        }
        int? _annoRiferimento;


      
        #region CR

        /// <summary>
        /// Every amount in this region is a non-nullable decimal. An amount that is never set reads
        /// as 0 and cannot be told apart from an explicit zero.
        /// </summary>
        [DisplayName("AmmontareLordoCorrisposto")]
        public decimal AmmontareLordoCorrisposto
        {
            get
            {
                return this.
                    _ammontareLordoCorrisposto;
            }
            set
            {
                SetPropertyValue(nameof(this.AmmontareLordoCorrisposto), ref this.
                     _ammontareLordoCorrisposto, value);
            }
        }
        decimal _ammontareLordoCorrisposto;

        /// <summary>
        /// Stored separately from AltreSommeNSR, and neither is subtracted from
        /// AmmontareLordoCorrisposto anywhere in this class.
        /// </summary>
        [DisplayName("SommeNSRRegimeConvenzionale")]
        public decimal SommeNSRRegimeConvenzionale
        {
            get
            {
                return this.
                    _sommeNSRRegimeConvenzionale;
            }
            set
            {
                SetPropertyValue(nameof(this.SommeNSRRegimeConvenzionale), ref this.
                     _sommeNSRRegimeConvenzionale, value);
            }
        }
        decimal _sommeNSRRegimeConvenzionale;

        /// <summary>
        /// An int code, not an amount, and it reads as 0 when never set.
        /// </summary>
        [DisplayName("AltreSommeNSRCodice")]
        public int AltreSommeNSRCodice
        {
            get
            {
                return this._altreSommeNSRCodice;
            }
            set
            {
                SetPropertyValue(nameof(this.AltreSommeNSRCodice), ref this._altreSommeNSRCodice, value);
            }
        }
        int _altreSommeNSRCodice;

        
        [DisplayName("AltreSommeNSR")]
        public decimal AltreSommeNSR
        {
            get
            {
                return this.
                    _altreSommeNSR;
            }
            set
            {
                SetPropertyValue(nameof(this.AltreSommeNSR), ref this.
                     _altreSommeNSR, value);
            }
        }
        decimal _altreSommeNSR;


        /// <summary>
        /// Stored on its own. The setter does not derive it from the gross amount minus the
        /// excluded sums, so whoever fills the row must keep any such relation.
        /// </summary>
        [DisplayName("Imponibile")]
        public decimal Imponibile
        {
            get
            {
                return this.
                    _imponibile;
            }
            set
            {
                SetPropertyValue(nameof(this.Imponibile), ref this.
                     _imponibile, value);
            }
        }
        decimal _imponibile;

        /// <summary>
        /// The Acconto, Imposta and Sospese trio repeats below for the AddReg and AddCom groups.
        /// Each is a separate stored value, and no sum across them is computed here.
        /// </summary>
        [DisplayName("RitenuteAcconto")]
        public decimal RitenuteAcconto
        {
            get
            {
                return this.
                    _ritenuteAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteAcconto), ref this.
                     _ritenuteAcconto, value);
            }
        }
        decimal _ritenuteAcconto;

        [DisplayName("RitenuteImposta")]
        public decimal RitenuteImposta
        {
            get
            {
                return this.
                    _ritenuteImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteImposta), ref this.
                     _ritenuteImposta, value);
            }
        }
        decimal _ritenuteImposta;


        [DisplayName("RitenuteSospese")]
        public decimal RitenuteSospese
        {
            get
            {
                return this.
                    _ritenuteSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteSospese), ref this.
                     _ritenuteSospese, value);
            }
        }
        decimal _ritenuteSospese;

        [DisplayName("AddRegAcconto")]
        public decimal AddRegAcconto
        {
            get
            {
                return this.
                    _addRegAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegAcconto), ref this.
                     _addRegAcconto, value);
            }
        }
        decimal _addRegAcconto;

        [DisplayName("AddRegImposta")]
        public decimal AddRegImposta
        {
            get
            {
                return this.
                    _addRegImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegImposta), ref this.
                     _addRegImposta, value);
            }
        }
        decimal _addRegImposta;


        [DisplayName("AddRegSospese")]
        public decimal AddRegSospese
        {
            get
            {
                return this.
                    _addRegSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegSospese), ref this.
                     _addRegSospese, value);
            }
        }
        decimal _addRegSospese;

        [DisplayName("AddComAcconto")]
        public decimal AddComAcconto
        {
            get
            {
                return this.
                    _addComAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComAcconto), ref this.
                     _addComAcconto, value);
            }
        }
        decimal _addComAcconto;

        [DisplayName("AddComImposta")]
        public decimal AddComImposta
        {
            get
            {
                return this.
                    _addComImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComImposta), ref this.
                     _addComImposta, value);
            }
        }
        decimal _addComImposta;


        [DisplayName("AddComSospese")]
        public decimal AddComSospese
        {
            get
            {
                return this.
                    _addComSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComSospese), ref this.
                     _addComSospese, value);
            }
        }
        decimal _addComSospese;

        /// <summary>
        /// Amounts for earlier years have their own fields, and nothing here adds them into
        /// Imponibile or RitenuteAcconto.
        /// </summary>
        [DisplayName("ImponibileAnniPrecedenti")]
        public decimal ImponibileAnniPrecedenti
        {
            get
            {
                return this.
                    _imponibileAnniPrecedenti;
            }
            set
            {
                SetPropertyValue(nameof(this.ImponibileAnniPrecedenti), ref this.
                     _imponibileAnniPrecedenti, value);
            }
        }
        decimal _imponibileAnniPrecedenti;

        [DisplayName("RitenuteAnniPrecedenti")]
        public decimal RitenuteAnniPrecedenti
        {
            get
            {
                return this.
                    _ritenuteAnniPrecedenti;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteAnniPrecedenti), ref this.
                     _ritenuteAnniPrecedenti, value);
            }
        }
        decimal _ritenuteAnniPrecedenti;


        /// <summary>
        /// The ContrPrev pair are two independent amounts, and neither is computed from the other.
        /// </summary>
        [DisplayName("ContrPrevErogante")]
        public decimal ContrPrevErogante
        {
            get
            {
                return this.
                    _contrPrevErogante;
            }
            set
            {
                SetPropertyValue(nameof(this.ContrPrevErogante), ref this.
                     _contrPrevErogante, value);
            }
        }
        decimal _contrPrevErogante;

        [DisplayName("ContrPrevPercipiente")]
        public decimal ContrPrevPercipiente
        {
            get
            {
                return this.
                    _contrPrevPercipiente;
            }
            set
            {
                SetPropertyValue(nameof(this.ContrPrevPercipiente), ref this.
                     _contrPrevPercipiente, value);
            }
        }
        decimal _contrPrevPercipiente;


        /// <summary>
        /// SpeseRimborsate and RitenuteRimborsate are stored amounts like the rest of the region
        /// and default to 0.
        /// </summary>
        [DisplayName("SpeseRimborsate")]
        public decimal SpeseRimborsate
        {
            get
            {
                return this.
                    _speseRimborsate;
            }
            set
            {
                // The property name is passed as a literal, not through nameof. Renaming the
                // property will not update this string, and the change notification would then
                // carry the old name.
                SetPropertyValue("SpeseRimborsate", ref this.
                     _speseRimborsate, value);
            }
        }
        decimal _speseRimborsate;

        [DisplayName("RitenuteRimborsate")]
        public decimal RitenuteRimborsate
        {
            get
            {
                return this.
                    _ritenuteRimborsate;
            }
            set
            {
                // Uses the same literal-name pattern as SpeseRimborsate, so this string also needs
                // updating by hand on a rename.
                SetPropertyValue("RitenuteRimborsate", ref this.
                     _ritenuteRimborsate, value);
            }
        }
        decimal _ritenuteRimborsate;
        #endregion
    }


}
