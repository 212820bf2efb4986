/*
 * Persists a Lettura tied to a Gestione: a description, an Inizio–Fine date range, a billing state
 * and number, and owned collections of LetturaVoce items, each with roles and bands
 * (LetturaFasciaVoce). SaveToXML writes the description and voci into a modello/voce/ruolo/fascia
 * XML tree. LoadFromXML reads the same tree back, first into a throwaway Lettura in its own
 * UnitOfWork and, only if that succeeds, into this instance, replacing its voci. Deletion detaches
 * the Mastri and TabelleRiparto links before the base delete runs. LetturaValidator requires a
 * description and a date range where Fine does not precede Inizio.
 */
using System.ComponentModel;
using System.Xml.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Gestioni.Letture
{
    /// <summary>
    /// Persistent XPO entity keyed by Guid; every setter goes through SetPropertyValue so that XPO
    /// tracks the change and raises change notifications.
    /// </summary>
    [Validator(typeof(LetturaValidator))]
    public class Lettura : ConvertedEntity<Guid>, ILookupItem, IExternalReference
    {
        private Gestione _gestione;
        /// <summary>
        /// Reference to the owning Gestione; the association name must match the one used on the
        /// Gestione side for XPO to pair the two ends.
        /// </summary>
        [Association("Gestione-Lettura")]
        [DevExpress.Xpo.DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        private DateTime _inizio;
        /// <summary>
        /// Inizio and Fine are stored through StripTimeConverter; LetturaValidator requires both to
        /// be at least SqlServerConstants.MinSqlDate and Fine not to be earlier than Inizio.
        /// </summary>
        [DisplayName("Inizio")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Inizio
        {
            get { return _inizio; }
            set { SetPropertyValue(nameof(Inizio), ref _inizio, value); }
        }

        private DateTime _fine;
        [DisplayName("Fine")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Fine
        {
            get { return _fine; }
            set { SetPropertyValue(nameof(Fine), ref _fine, value); }
        }

        private string _descrizione;
        /// <summary>
        /// Capped at 300 characters in the database column; ToString and DescrizioneLookup both
        /// return this value.
        /// </summary>
        [Size(300)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        private string _note;
        /// <summary>
        /// Unlimited size maps to an unbounded text column; Note is not part of the XML written by
        /// SaveToXML.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

        private TipoFatturazione _statoFatturazione;
        /// <summary>
        /// StatoFatturazione and NumeroFattura are plain persisted values, and neither is exported
        /// to XML.
        /// </summary>
        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
        }

        private string _numeroFattura;
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove: voci are owned by this Lettura, so XPO deletes them with
        /// it and also deletes a voce when it is removed from this collection.
        /// </summary>
        [Aggregated, Association("Lettura-LetturaVoce"), DeleteOnRemove]
        public XPCollection<LetturaVoce> Voci { get { return GetCollection<LetturaVoce>(nameof(Voci)); } }

        /// <summary>
        /// Owned the same way as Voci; intestatari are not exported to XML.
        /// </summary>
        [Aggregated, Association("Lettura-LetturaIntestatario"), DeleteOnRemove]
        public XPCollection<LetturaIntestatario> Intestatari { get { return GetCollection<LetturaIntestatario>(nameof(Intestatari)); } }

        /// <summary>
        /// Mastri and TabelleRiparto are not aggregated, so their objects are not deleted with this
        /// Lettura; OnDeleting hands both links to RimuoviRelazione first.
        /// </summary>
        [Association("Lettura-Mastro")]
        public XPCollection<Mastro> Mastri { get { return GetCollection<Mastro>(nameof(Mastri)); } }
        
        [Association("Lettura-TabellaRiparto")]
        public XPCollection<TabellaRiparto> TabelleRiparto { get { return GetCollection<TabellaRiparto>(nameof(TabelleRiparto)); } }

        /// <summary>
        /// Identifier exposed for IExternalReference, backed by the _externalId field declared
        /// further down.
        /// </summary>
        [DevExpress.Xpo.DisplayName("ExternalId")]
        public Guid ExternalId { get => _externalId; set => SetPropertyValue(nameof(ExternalId), ref _externalId, value); }

        /// <summary>
        /// Runs before XPO deletes the object: the two non-owned associations go through
        /// RimuoviRelazione, then the base deletion proceeds and removes the aggregated Voci and
        /// Intestatari with it.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione(Mastri);
            RimuoviRelazione(TabelleRiparto);
            base.OnDeleting();
        }

        /// <summary>
        /// Trimmed codes of every voce in collection order; for example, voci coded "A1 " and " B2"
        /// give ["A1", "B2"], and an empty collection gives an empty array.
        /// </summary>
        public string[] CodiciRiferimento => Voci.Count == 0 ? new string[0] : Voci.Select(x => x.Codice.Trim()).ToArray();


        /// <summary>
        /// Like CodiciRiferimento but leaves out voci marked ValoreIntermedio; for example, with A
        /// intermediate and B not, only ["B"] is returned.
        /// </summary>
        public string[] CodiciPerTotale => Voci.Count == 0 ? new string[0] : Voci.Where(x => !x.ValoreIntermedio).Select(x => x.Codice.Trim()).ToArray();


        /// <summary>
        /// Returns Descrizione, which AfterConstruction sets to "Nuova Lettura" on new objects.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        /// <summary>
        /// Builds one modello root with the description and one voce element per item in Voci. Each
        /// voce holds its scalar settings as attributes plus ruolo and fascia children. The XML
        /// text is returned and nothing is written to the session.
        /// </summary>
        public string SaveToXML()
        {
            XDocument document = new XDocument();
            XElement root = new XElement("modello");
            // Null strings become empty attributes, because XAttribute does not accept a null
            // value.
            root.Add(new XAttribute("descrizione", Descrizione ?? string.Empty));
            foreach (LetturaVoce voce in Voci)
            {
                XElement xmlvoce = new XElement("voce");
                xmlvoce.Add(new XAttribute("codice", voce.Codice ?? string.Empty));
                // Invariant culture fixes the decimal separator, so 1.5 is written as "1.5" and
                // not "1,5" under an Italian locale, which matches the invariant parsing in
                // ExecuteXmlLoad.
                xmlvoce.Add(new XAttribute("coefficiente", voce.Coefficiente.ToString(CultureInfo.InvariantCulture)));
                // An unset colour is exported as white, so the loader's ColorTranslator.FromHtml
                // gets a colour value instead of an empty one.
                xmlvoce.Add(new XAttribute("colore", ColorTranslator.ToHtml(voce.Colore == Color.Empty ? Color.White : voce.Colore)));
                xmlvoce.Add(new XAttribute("descrizione", voce.Descrizione ?? string.Empty));
                xmlvoce.Add(new XAttribute("ordinamento", voce.Ordinamento.ToString(CultureInfo.InvariantCulture)));
                // Booleans and enum values are written through XAttribute's own conversion;
                // ExecuteXmlLoad reads them back with bool.Parse and Enum.TryParse.
                xmlvoce.Add(new XAttribute("definizioneNucleiFamiliari", voce.DefinizioneVariabileNucleiFamialiri));
                xmlvoce.Add(new XAttribute("definizionePiano", voce.DefinizioneVariabilePiano));
                xmlvoce.Add(new XAttribute("filtroResidenti", voce.FiltroResidenti));
                xmlvoce.Add(new XAttribute("filtroUtilizzoUnita", voce.FiltroUtilizzoUnita));
                xmlvoce.Add(new XAttribute("formula", voce.Formula ?? string.Empty));
                xmlvoce.Add(new XAttribute("valoreIntermedio", voce.ValoreIntermedio));
                xmlvoce.Add(new XAttribute("tipo", voce.Tipo));
                foreach (LetturaRuoloVoce ruolo in voce.Ruoli)
                {
                    XElement xmlRuolo = new XElement("ruolo");
                    // The role is written from the LetturaRuoloVoce's ToString; on load this text
                    // is parsed as a RuoloIntestatario and skipped if it does not parse.
                    xmlRuolo.Add(new XAttribute("codice", ruolo.ToString()));
                    xmlvoce.Add(xmlRuolo);
                }
                foreach (LetturaFasciaVoce fascia in voce.Fasce)
                {
                    XElement xmlFascia = new XElement("fascia");
                    xmlFascia.Add(new XAttribute("min", fascia.Min.ToString(CultureInfo.InvariantCulture)));
                    xmlFascia.Add(new XAttribute("max", fascia.Max.ToString(CultureInfo.InvariantCulture)));
                    xmlFascia.Add(new XAttribute("coefficiente", fascia.Coefficiente.ToString(CultureInfo.InvariantCulture)));
                    // The computed Min-Max label, such as "0-150", is passed to
                    // StringUtils.FirstNotNullNotEmpty as the second candidate after the band's
                    // own label.
                    xmlFascia.Add(new XAttribute("etichettaFascia", StringUtils.FirstNotNullNotEmpty(fascia.EtichettaFascia, fascia.GetEtichettaPredefinita())));
                    xmlvoce.Add(xmlFascia);
                }
                root.Add(xmlvoce);
            }
            document.Add(root);
            
            return document.ToString();
        }

        /// <summary>
        /// Validates by dry run: the XML is first loaded into a new Lettura inside a temporary
        /// UnitOfWork, which is disposed without any commit. Only if that run returns true is the
        /// same XML loaded into this instance. Malformed XML throws from XDocument.Parse during the
        /// dry run, before this object is touched. A missing modello element or a bad voce
        /// attribute returns false the same way.
        /// </summary>
        public bool LoadFromXML(string xml)
        {
            using (var tempUow = new UnitOfWork())
            {
                if (!ExecuteXmlLoad(new Lettura(tempUow), xml))
                {
                    return false;
                }
            }
            // Second pass on the real object; its existing voci are handed to RimuoviRelazione
            // before the new ones are added.
            return ExecuteXmlLoad(this, xml);
        }

        /// <summary>
        /// Shared by both passes. It parses the XML, clears item's voci, then rebuilds them from
        /// each voce element in document order, creating every new object in item's session. It
        /// returns false when there is no modello element or when anything inside the try throws,
        /// such as a missing required attribute or a number that does not parse; voci added before
        /// the failure stay in item.
        /// </summary>
        private static bool ExecuteXmlLoad(Lettura item, string xml)
        {
            XDocument document = XDocument.Parse(xml);
            // Voci are cleared before the root is checked, so a false result for a missing modello
            // still leaves item without voci; on the real object this point is reached only after
            // the dry run succeeded.
            item.RimuoviRelazione(item.Voci);
            // Descendants finds modello at any depth, and only the first match is used.
            XElement root = document.Descendants("modello").FirstOrDefault();
            if (root == null)
            {
                return false;
            }
            try
            {
                // A missing descrizione attribute on modello makes .Value throw here, and the
                // method returns false.
                item.Descrizione = root.Attribute("descrizione").Value;
                foreach (XElement xmlvoce in root.Elements("voce"))
                {
                    LetturaVoce lettura = new LetturaVoce(item.Session);
                    // codice, coefficiente, colore, descrizione, ordinamento, valoreIntermedio and
                    // tipo are required on every voce; a missing one throws on .Value and the
                    // catch turns that into false.
                    lettura.Codice = xmlvoce.Attribute("codice").Value;
                    lettura.Coefficiente = float.Parse(xmlvoce.Attribute("coefficiente").Value, CultureInfo.InvariantCulture);
                    lettura.Colore = ColorTranslator.FromHtml(xmlvoce.Attribute("colore").Value);
                    lettura.Descrizione = xmlvoce.Attribute("descrizione").Value;
                    lettura.Ordinamento = int.Parse(xmlvoce.Attribute("ordinamento").Value, CultureInfo.InvariantCulture);
                    // formula, the two definizione flags and both filters are optional, so XML
                    // without them still loads, and those properties keep the values the new
                    // LetturaVoce was constructed with.
                    if (xmlvoce.Attribute("formula") != null)
                    {
                        lettura.Formula = xmlvoce.Attribute("formula").Value;
                    }
                    if (xmlvoce.Attribute("definizioneNucleiFamiliari") != null)
                    {
                        lettura.DefinizioneVariabileNucleiFamialiri = bool.Parse(xmlvoce.Attribute("definizioneNucleiFamiliari").Value);
                    }
                    if(xmlvoce.Attribute("definizionePiano") != null )
                    {
                        lettura.DefinizioneVariabilePiano = bool.Parse(xmlvoce.Attribute("definizionePiano").Value);
                    }
                    if (xmlvoce.Attribute("filtroResidenti") != null)
                    {
                        FiltroResidenti filtro;
                        // An unknown filter name falls back to Tutti instead of failing the whole
                        // load.
                        lettura.FiltroResidenti = Enum.TryParse(xmlvoce.Attribute("filtroResidenti").Value, out filtro) ? filtro : FiltroResidenti.Tutti;
                    }
                    if (xmlvoce.Attribute("filtroUtilizzoUnita") != null)
                    {
                        FiltroUtilizzoUnita filtro;
                        lettura.FiltroUtilizzoUnita = Enum.TryParse(xmlvoce.Attribute("filtroUtilizzoUnita").Value, out filtro) ? filtro : FiltroUtilizzoUnita.Tutti;
                    }

                    // bool.Parse accepts "true" or "false" in any letter case; any other text
                    // throws and ends the load with false.
                    lettura.ValoreIntermedio = bool.Parse(xmlvoce.Attribute("valoreIntermedio").Value);
                    // An unknown type falls back to Normale; a role code that does not parse is
                    // skipped rather than failing.
                    lettura.Tipo = Enum.TryParse(xmlvoce.Attribute("tipo").Value, out TipoVoceLettura tipo) ? tipo : TipoVoceLettura.Normale;

                    foreach (XElement xmlRuolo in xmlvoce.Elements("ruolo"))
                    {
                        // Enum.TryParse also succeeds on an integer string such as "7", even when
                        // no named role has that value, so such a role is kept.
                        if (Enum.TryParse(xmlRuolo.Attribute("codice").Value, out RuoloIntestatario ruolo))
                        {
                            lettura.Ruoli.Add(new LetturaRuoloVoce(item.Session) { Ruolo = ruolo });
                        }
                    }

                    // min, max and coefficiente are required on every fascia; etichettaFascia is
                    // optional.
                    foreach (XElement xmlFascia in xmlvoce.Elements("fascia"))
                    {
                        LetturaFasciaVoce fascia = new LetturaFasciaVoce(item.Session);
                        fascia.Min = decimal.Parse(xmlFascia.Attribute("min").Value, CultureInfo.InvariantCulture);
                        fascia.Max = decimal.Parse(xmlFascia.Attribute("max").Value, CultureInfo.InvariantCulture);
                        fascia.Coefficiente = float.Parse(xmlFascia.Attribute("coefficiente").Value, CultureInfo.InvariantCulture);
                        // Must follow the Min and Max assignments, because GetEtichettaPredefinita
                        // formats those two values.
                        if(xmlFascia.Attribute("etichettaFascia") != null)
                        {
                            fascia.EtichettaFascia = xmlFascia.Attribute("etichettaFascia").Value;
                        } else
                        {
                            fascia.EtichettaFascia = fascia.GetEtichettaPredefinita();
                        }
                        fascia.Voce = lettura;
                        lettura.Fasce.Add(fascia);
                    }
                    // The voce is linked through its Lettura reference and added to Voci, so it
                    // belongs to whichever Lettura is being loaded: the temporary one or this one.
                    lettura.Lettura = item;
                    item.Voci.Add(lettura);
                }
            }
            catch
            {
                // Any exception from reading attributes or parsing values ends the load with
                // false, and no error detail is kept.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lookup text for ILookupItem; same value as ToString.
        /// </summary>
        public string DescrizioneLookup => Descrizione;

        private Guid _externalId;

        public Lettura() { }
        public Lettura(Session session) : base(session) { }
        /// <summary>
        /// XPO calls this only for newly created objects, not for objects loaded from the database,
        /// so only new records get the default description.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Descrizione = "Nuova Lettura";
        }
    }

    /// <summary>
    /// Descrizione must not be null or empty, and Fine may equal Inizio but not precede it; for
    /// example, Inizio 1 March with Fine 28 February fails.
    /// </summary>
    public class LetturaValidator : AbstractValidator<Lettura>
    {
        public LetturaValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty();
            RuleFor(x => x.Inizio).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            RuleFor(x => x.Fine).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            RuleFor(x => x.Fine).GreaterThanOrEqualTo(x => x.Inizio);
        }
    }
}
