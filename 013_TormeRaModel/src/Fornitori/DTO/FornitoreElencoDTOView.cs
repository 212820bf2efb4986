/*
 * Carries supplier rows for a list view. FornitoreElencoView is a flat record keyed by Id whose
 * fields mirror supplier master data, two addresses, bank coordinates, statistics and login data.
 * FornitoreElencoDTOViewBL fills that record from a FornitoreElencoQueryView plus three separately
 * supplied statistic dates. It then derives display strings: a forfettario flag, formatted
 * ordinary and fiscal addresses, an IBAN, and a multi-line contact list decoded from
 * ContattiGrigliaStuffed. The derived properties are recomputed on every read and keep no state of
 * their own.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Common;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Fornitori.DTO
{
    /// <summary>
    /// Flat record with public setters. Every field except Id is nullable or a reference type, so a
    /// missing source value stays null.
    /// </summary>
    public class FornitoreElencoView
    {
        public FornitoreElencoView()
        {
        }

        [Key]
        public Guid Id { get; set; }

        public string Denominazione { get; set; }

        public Nullable<Boolean> DaCompletare { get; set; }

        public string Codice { get; set; }

        public TipologiaFornitore? Tipo { get; set; }

        public string Titolo { get; set; }

        public string Cognome { get; set; }

        public string Nome { get; set; }

        public Sesso? Sesso { get; set; }

        public DateTime? DataNascita { get; set; }

        public string CodiceFiscale { get; set; }

        public string PartitaIva { get; set; }

        public Boolean? IndirizzoFiscaleUsaIndirizzoNormale { get; set; }

        public string IFiscVia { get; set; }

        public string IFiscCivico { get; set; }

        public string IFiscInterno { get; set; }

        public string IFiscLocalita { get; set; }

        public string IFiscCap { get; set; }

        public string IFiscComune { get; set; }

        public string IFiscSiglaProvincia { get; set; }

        public string IFiscNazione { get; set; }

        public string IndVia { get; set; }

        public string IndCivico { get; set; }

        public string IndInterno { get; set; }

        public string IndLocalita { get; set; }

        public string IndCap { get; set; }

        public string IndComune { get; set; }

        public string IndSiglaProvincia { get; set; }

        public string IndNazione { get; set; }

        public Nullable<Boolean> SoggettoModelloAc { get; set; }

        public Nullable<Boolean> SoggettoModello770 { get; set; }

        public string CodiceTributo { get; set; }

        public Nullable<Int32> PercentualeRitenuta { get; set; }

        public string CondizionePagamentoDescrizione { get; set; }

        public string ContoCorrentePredefinitoIbanEstero { get; set; }

        public string ContoCorrentePredefinitoPaese { get; set; }

        public string ContoCorrentePredefinitoCinNumerico { get; set; }

        public string ContoCorrentePredefinitoCin { get; set; }

        public string ContoCorrentePredefinitoAbi { get; set; }

        public string ContoCorrentePredefinitoCab { get; set; }

        public string ContoCorrentePredefinitoNumeroConto { get; set; }

        public Boolean? Sospeso { get; set; }

        public Boolean? Convenzionato { get; set; }

        /// <summary>
        /// These three statistic dates are not copied from the query item; the BL constructor takes
        /// them as separate arguments.
        /// </summary>
        public DateTime? StatUltimaDataFattura { get; set; }

        public DateTime? StatUltimaDataSpesa { get; set; }

        public DateTime? StatUltimaDataPagamento { get; set; }

        public DateTime? DurcDataScadenza { get; set; }

        public Boolean? WebEnabled { get; set; }

        public string ElencoSettoriAttivita { get; set; }

        public Nullable<Int32> AliquotaIva { get; set; }

        /// <summary>
        /// Packed contact records, decoded by ContattiGriglia using the separators in
        /// FornitoreElencoViewUtils.
        /// </summary>
        public string ContattiGrigliaStuffed { get; set; }

        public string Causale770 { get; set; }

        public Boolean? SoggettoRegimeMinimi { get; set; }

        public DateTime? Created { get; set; }

        public DateTime? Updated { get; set; }

        public DateTime? LastMyRaldaVikLogin { get; set; }

        public Nullable<Int32> MyRaldaVikLoginNumber { get; set; }

        public Boolean? MyRaldaVikPushEnabled { get; set; }

        public Boolean? SoggettoRegimeMinimiOLDART27NotNull { get; set; }

        public Boolean? IsPortiere { get; set; }
        public Int32? LimiteInterventi { get; set; }
        public bool? LimiteInterventiBloccante { get; set; }
        public int? TempisticaAccettazioneInterventi { get; set; }
    }

    public class FornitoreElencoDTOViewBL : FornitoreElencoView
    {
        /// <summary>
        /// A null SoggettoRegimeMinimi reads as false.
        /// </summary>
        public Boolean SoggettoForfettario => SoggettoRegimeMinimi.GetValueOrDefault();

        /// <summary>
        /// Builds the address in fixed steps, and null parts concatenate as empty strings. Example:
        /// IndVia "V", IndCivico "3", no interno, IndLocalita equal to IndComune "C" ignoring case,
        /// IndCap "K", IndSiglaProvincia "P" and no nazione give "V, 3 ,K C (P)".
        /// </summary>
        public string IndirizzoDescrizione
        {
            get
            {
                string result = IndVia;

                if (!string.IsNullOrWhiteSpace(IndCivico))
                {
                    result = result + ", " + IndCivico + " ";
                }
                if (!string.IsNullOrWhiteSpace(IndInterno))
                {
                    // After a civico this produces two spaces before "(int.", and its trailing
                    // space sits before the comma added next.
                    result = result + " (int. " + IndInterno + ") ";
                }

                // The comma is appended unconditionally, so with no via, civico or interno the
                // result starts with ",".
                result += ",";
                    
                // The località is written only when it is present and differs from the comune
                // under an invariant, case-insensitive comparison, so "abc" and "ABC" are not
                // repeated.
                if (!string.IsNullOrEmpty(IndLocalita) && string.Compare(IndLocalita, IndComune, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    result = result + IndLocalita + ",";
                }

                // Cap, comune and provincia are always written. If all three are null, the tail is
                // two spaces followed by "()".
                result = result + IndCap + " " + IndComune + " (" + IndSiglaProvincia + ")";

                // Nazione is appended after a comma only when non-empty; a whitespace-only value
                // still passes this check.
                if (!string.IsNullOrEmpty(IndNazione))
                {
                    result = result + "," + IndNazione;
                }
                return result;
            }
        }

        /// <summary>
        /// Applies the same steps as IndirizzoDescrizione to the IFisc fields;
        /// IndirizzoFiscaleUsaIndirizzoNormale is not consulted here.
        /// </summary>
        public string IndirizzoFiscaleDescrizione
        {
            get
            {
                string result = IFiscVia;

                if (!string.IsNullOrWhiteSpace(IFiscCivico))
                {
                    result = result + ", " + IFiscCivico + " ";
                }
                if (!string.IsNullOrWhiteSpace(IFiscInterno))
                {
                    result = result + " (int. " + IFiscInterno + ") ";
                }

                result += ",";
                
                if (!string.IsNullOrEmpty(IFiscLocalita) && string.Compare(IFiscLocalita, IFiscComune, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    result = result + IFiscLocalita + ",";
                }

                result = result + IFiscCap + " " + IFiscComune + " (" + IFiscSiglaProvincia + ")";

                if (!string.IsNullOrEmpty(IFiscNazione))
                {
                    result = result + "," + IFiscNazione;
                }
                return result;
            }
        }

        public string ContoCorrentePredefinitoIban
        {
            get
            {
                // IsNullOrWhiteSpace on its own already covers the null and empty cases, so any
                // blank foreign IBAN selects the composed form.
                if (string.IsNullOrEmpty(ContoCorrentePredefinitoIbanEstero) || string.IsNullOrWhiteSpace(ContoCorrentePredefinitoIbanEstero))
                {
                    // Composes the IBAN from its parts, separated by spaces. SafePadRight and
                    // SafePadLeft are given widths 2, 2, 1, 5, 5 and 12, which sum to 27, the
                    // length of an Italian IBAN, plus 5 separating spaces.
                    return string.Format("{0} {1} {2} {3} {4} {5}",
                        ContoCorrentePredefinitoPaese.SafePadRight(2, ' '),
                        ContoCorrentePredefinitoCinNumerico.SafePadLeft(2, ' '),
                        ContoCorrentePredefinitoCin.SafePadLeft(1, ' '),
                        ContoCorrentePredefinitoAbi.SafePadLeft(5, ' '),
                        ContoCorrentePredefinitoCab.SafePadLeft(5, ' '),
                        ContoCorrentePredefinitoNumeroConto.SafePadLeft(12, ' '));
                }

                // A non-blank foreign IBAN is returned exactly as stored, without grouping.
                return ContoCorrentePredefinitoIbanEstero;
            }
        }

        public string ContattiGriglia
        {
            get
            {
                // Null or blank packed data gives an empty string, not null.
                if (string.IsNullOrWhiteSpace(ContattiGrigliaStuffed))
                {
                    return string.Empty;
                }

                // Splits into records on the type separator, dropping empty and blank entries, so
                // there may be no rows at all.
                IEnumerable<string> rows = ContattiGrigliaStuffed.Split(
                    new[] { FornitoreElencoViewUtils.contactsTypeSeparator },
                    StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrWhiteSpace(x));

                List<ContattoElencoModel> contactRows = new List<ContattoElencoModel>();
                foreach (string currRow in rows)
                {
                    // RemoveEmptyEntries shifts the fields: in a record whose type part is empty,
                    // the reference lands at index 0, where it is tried as the type, and
                    // Riferimento stays unset.
                    string[] data = currRow.Split(new[] { FornitoreElencoViewUtils.contactsRowSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    ContattoElencoModel row = new ContattoElencoModel();
                    // A record that splits to nothing still adds a row, with neither field
                    // assigned.
                    if (data.Any())
                    {
                        // Enum.TryParse is case-sensitive and also accepts numeric strings, so a
                        // digit string parses even if it matches no named TipoContatto. On
                        // failure, Tipologia keeps its initial value.
                        if (Enum.TryParse(data[0], out TormeRa.Common.Enums.TipoContatto type))
                        {
                            row.Tipologia = type;
                        }

                        // Only the first two fields are read, and any further fields in a record
                        // are ignored.
                        if (data.Length > 1)
                        {
                            row.Riferimento = data[1];
                        }
                    }

                    contactRows.Add(row);
                }

                // OrderBy is stable, so contacts of the same type keep their stored order. Each
                // line is the short type description, a colon and the reference, joined by
                // Environment.NewLine with no trailing newline.
                return string.Join(Environment.NewLine, contactRows.OrderBy(x => x.Tipologia)
                    .Select(c => $"{c.Tipologia.GetDescrizioneBreve()}: {c.Riferimento}"));
            }
        }

        public FornitoreElencoDTOViewBL()
        { }

        /// <summary>
        /// Copies the list fields from the query item one by one. A field added to
        /// FornitoreElencoView must also be copied here, or it stays at its default.
        /// </summary>
        public FornitoreElencoDTOViewBL(FornitoreElencoQueryView item, DateTime? dataUltimoPag, DateTime? dataUltimaFat, DateTime? dataUltimaSpe)
        {
            Id = item.Id;
            Denominazione = item.Denominazione;
            DaCompletare = item.DaCompletare;
            Codice = item.Codice;
            Tipo = item.Tipo;
            Titolo = item.Titolo;
            Cognome = item.Cognome;
            Nome = item.Nome;
            Sesso = item.Sesso;
            DataNascita = item.DataNascita;
            CodiceFiscale = item.CodiceFiscale;
            PartitaIva = item.PartitaIva;
            IndirizzoFiscaleUsaIndirizzoNormale = item.IndirizzoFiscaleUsaIndirizzoNormale;
            IFiscVia = item.IFiscVia;
            IFiscCivico = item.IFiscCivico;
            IFiscInterno = item.IFiscInterno;
            IFiscLocalita = item.IFiscLocalita;
            IFiscCap = item.IFiscCap;
            IFiscComune = item.IFiscComune;
            IFiscSiglaProvincia = item.IFiscSiglaProvincia;
            IFiscNazione = item.IFiscNazione;
            IndVia = item.IndVia;
            IndCivico = item.IndCivico;
            IndInterno = item.IndInterno;
            IndLocalita = item.IndLocalita;
            IndCap = item.IndCap;
            IndComune = item.IndComune;
            IndSiglaProvincia = item.IndSiglaProvincia;
            IndNazione = item.IndNazione;
            SoggettoModelloAc = item.SoggettoModelloAc;
            SoggettoModello770 = item.SoggettoModello770;
            CodiceTributo = item.CodiceTributo;
            PercentualeRitenuta = item.PercentualeRitenuta;
            CondizionePagamentoDescrizione = item.CondizionePagamentoDescrizione;
            ContoCorrentePredefinitoAbi = item.ContoCorrentePredefinitoAbi;
            ContoCorrentePredefinitoCab = item.ContoCorrentePredefinitoCab;
            ContoCorrentePredefinitoCin = item.ContoCorrentePredefinitoCin;
            ContoCorrentePredefinitoCinNumerico = item.ContoCorrentePredefinitoCinNumerico;
            ContoCorrentePredefinitoIbanEstero = item.ContoCorrentePredefinitoIbanEstero;
            ContoCorrentePredefinitoNumeroConto = item.ContoCorrentePredefinitoNumeroConto;
            ContoCorrentePredefinitoPaese = item.ContoCorrentePredefinitoPaese;
            Sospeso = item.Sospeso;
            Convenzionato = item.Convenzionato;
            // The date parameters are ordered dataUltimoPag, dataUltimaFat, dataUltimaSpe, which
            // differs from the order of these assignments. Callers must pass them by parameter
            // order, so dataUltimoPag goes to StatUltimaDataPagamento.
            StatUltimaDataFattura = dataUltimaFat;
            StatUltimaDataSpesa = dataUltimaSpe;
            StatUltimaDataPagamento = dataUltimoPag;
            DurcDataScadenza = item.DurcDataScadenza;
            WebEnabled = item.WebEnabled;
            AliquotaIva = item.AliquotaIva;
            Causale770 = item.Causale770;
            SoggettoRegimeMinimi = item.SoggettoRegimeMinimi;
            Created = item.Created;
            Updated = item.Updated;
            ContattiGrigliaStuffed = item.ContattiGrigliaStuffed;
            LastMyRaldaVikLogin = item.LastMyRaldaVikLogin;
            MyRaldaVikLoginNumber = item.MyRaldaVikLoginNumber;
            ElencoSettoriAttivita = item.ElencoSettoriAttivita;
            MyRaldaVikPushEnabled = item.MyRaldaVikPushEnabled;
            IsPortiere = item.IsPortiere;
            SoggettoRegimeMinimiOLDART27NotNull = item.SoggettoRegimeMinimiOLDART27NotNull;
            LimiteInterventi = item.LimiteInterventi;
            LimiteInterventiBloccante = item.LimiteInterventiBloccante;
            TempisticaAccettazioneInterventi = item.TempisticaAccettazioneInterventi;
        }
    }
}
