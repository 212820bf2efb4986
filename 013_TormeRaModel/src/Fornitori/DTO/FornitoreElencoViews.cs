/*
 * Produces the data for a supplier list. SelectQuery writes one SQL statement that flattens each
 * Fornitore with its two addresses, payment condition, default bank account, activity sectors and
 * contacts into a single wide row. FornitoreElencoQueryView has one property for each column alias
 * that statement returns. Sectors and contacts arrive as packed strings, and the contacts string
 * is built with the two separator fields declared here. AnyFatturaCodiceTributoVuoto is a separate
 * existence query on the supplier's invoices.
 */
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Fornitori.DTO
{
    public class FornitoreElencoViewUtils
    {
        /// <summary>
        /// Precedes every contact entry in ContattiGrigliaStuffed. Its length of three characters
        /// is repeated as the 3 in the STUFF call that trims the first separator, so a change in
        /// its length needs a matching change there.
        /// </summary>
        public static string contactsTypeSeparator = "~|!";
        /// <summary>
        /// Sits inside one contact entry, between the Tipologia number and the Riferimento text.
        /// </summary>
        public static string contactsRowSeparator = "|-|-";

        /// <summary>
        /// Returns a query that yields one Id row when the supplier has at least one invoice whose
        /// CodiceTributo is NULL or blank, since ISNULL turns NULL into a blank for the comparison,
        /// and no rows otherwise. Callers therefore test for a row rather than read a value. Single
        /// quotes in fornitoreId are doubled so the id stays inside its SQL string literal.
        /// </summary>
        public static string AnyFatturaCodiceTributoVuoto (string fornitoreId)
        {
            return "SELECT TOP 1 F.Id\r\n" +
                   "                      FROM        [dbo].[Fornitore] F  WITH (NOLOCK)\r\n" +
                   "                      INNER JOIN  [dbo].[Fattura] Fat  WITH (NOLOCK) ON Fat.Fornitore = F.Id\r\n" +
                   "                      WHERE ISNULL(Fat.CodiceTributo, '') = '' AND F.Id = '"+ fornitoreId?.Replace("'", "''") + "'"; 
        }

        /// <summary>
        /// Every join reaches at most one row (address by Id, payment condition by Id, account by a
        /// TOP 1 subquery), so the result has exactly one row per supplier. When queryIds is null
        /// no WHERE clause is added and all suppliers are returned. Otherwise queryIds is placed
        /// verbatim inside where F.Id in (...), so it must already be a valid comma-separated SQL
        /// list of id literals.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            return  "\r\n" +
                    "                   SELECT \r\n" +
                    "                        F.Id\r\n" +
                    "                        ,F.Denominazione\r\n" +
                    "                        ,F.DaCompletare\r\n" +
                    "                        ,F.Codice\r\n" +
                    "                        ,F.Tipo\r\n" +
                    "                        ,F.Titolo\r\n" +
                    "                        ,F.Cognome\r\n" +
                    "                        ,F.Nome\r\n" +
                    "                        ,F.Sesso\r\n" +
                    "                        ,F.DataNascita\r\n" +
                    "                        ,F.CodiceFiscale\r\n" +
                    "                        ,F.PartitaIva\r\n" +
                    "                        ,F.IndirizzoFiscaleUsaIndirizzoNormale\r\n" +
                    "\r\n" +
                    "                        ,IFisc.Via as IFiscVia\r\n" +
                    "                        ,IFisc.Civico as IFiscCivico\r\n" +
                    "                        ,IFisc.Interno as IFiscInterno\r\n" +
                    "                        ,IFisc.Localita as IFiscLocalita\r\n" +
                    "                        ,IFisc.Cap as IFiscCap\r\n" +
                    "                        ,IFisc.Comune as IFiscComune\r\n" +
                    "                        ,IFisc.SiglaProvincia as IFiscSiglaProvincia\r\n" +
                    "                        ,IFisc.Nazione as IFiscNazione\r\n" +
                    "\t\t\t\t\t\t\r\n" +
                    "                        ,I.Via as IndVia\r\n" +
                    "                        ,I.Civico as IndCivico\r\n" +
                    "                        ,I.Interno as IndInterno\r\n" +
                    "                        ,I.Localita as IndLocalita\r\n" +
                    "                        ,I.Cap as IndCap\r\n" +
                    "                        ,I.Comune as IndComune\r\n" +
                    "                        ,I.SiglaProvincia as IndSiglaProvincia\r\n" +
                    "                        ,I.Nazione as IndNazione\r\n" +
                    "\r\n" +
                    "                        ,F.SoggettoModelloAc\r\n" +
                    "                        ,F.SoggettoModello770\r\n" +
                    "                        ,F.CodiceTributo\r\n" +
                    "                        ,F.PercentualeRitenuta\r\n" +
                    "                        ,CP.Descrizione as CondizionePagamentoDescrizione\r\n" +
                    "                        ,CC.IbanEstero as ContoCorrentePredefinitoIbanEstero\r\n" +
                    "                        ,CC.Paese as ContoCorrentePredefinitoPaese\r\n" +
                    "                        ,CC.CinNumerico as ContoCorrentePredefinitoCinNumerico\r\n" +
                    "                        ,CC.Cin as ContoCorrentePredefinitoCin\r\n" +
                    "                        ,CC.Abi as ContoCorrentePredefinitoAbi\r\n" +
                    "                        ,CC.Cab as ContoCorrentePredefinitoCab\r\n" +
                    "                        ,CC.NumeroConto as ContoCorrentePredefinitoNumeroConto\r\n" +
                    "                        ,F.Sospeso\r\n" +
                    "                        ,F.Convenzionato\r\n" +
                    "\r\n" +
                    "                        ,F.DurcDataScadenza\r\n" +
                    "                        ,F.WebEnabled\r\n" +
                    "\r\n" +
                    "                        ,(SELECT Stuff((select REPLACE(REPLACE(SA.Titolo, CHAR(0x001F), ''), CHAR(0x0004), ' T')\r\n" +
                    "                                        FROM  [dbo].[SettoreAttivitaFornitore] SAF with (nolock)\r\n" +
                    "                                        JOIN  [dbo].[SettoreAttivita] SA  with (nolock) on SA.Id = SAF.SettoreAttivita\r\n" +
                    "                                        WHERE SAF.Fornitore = F.Id\r\n" +
                    "                                 FOR XML PATH(''),TYPE).value('text()[1]','nvarchar(max)'),1,0,N'')) AS ElencoSettoriAttivita\r\n" +
                    "\r\n" +
                    "\r\n" +
                    "                        ,F.AliquotaIva\r\n" +
                    "\r\n" +
                    "                        ,(SELECT Stuff((SELECT N'" + contactsTypeSeparator + "' + CONVERT(VARCHAR(2), CF.Tipologia) + '" + contactsRowSeparator + "' +\r\n" +
                    "                                               REPLACE(REPLACE(CF.Riferimento, CHAR(0x001F), ''), CHAR(0x0004), '')\r\n" +
                    "                                        FROM  [dbo].[Contatto] CF WITH (NOLOCK)\r\n" +
                    "                                        JOIN [dbo].[XPObjectType] xpo WITH (NOLOCK) ON CF.ObjectType = xpo.OID\r\n" +
                    "                                        WHERE CF.Fornitore = F.Id and xpo.TypeName = '" + typeof (ContattoFornitore).FullName + "'\r\n" +
                    "                                 FOR XML PATH(''),TYPE).value('text()[1]','nvarchar(max)'),1,3,N'')) AS ContattiGrigliaStuffed\r\n" +
                    "\r\n" +
                    "                        ,F.Causale770\r\n" +
                    "                        ,F.SoggettoRegimeMinimi\r\n" +
                    "                        ,F.Created\r\n" +
                    "                        ,F.Updated\r\n" +
                    "                        ,F.LastMyRaldaVikLogin\r\n" +
                    "                        ,F.MyRaldaVikLoginNumber\r\n" +
                    "                        ,F.MyRaldaVikPushEnabled\r\n" +
                    "                        ,ISNULL(F.SoggettoRegimeMinimiOLDART27, cast(0 as bit)) as SoggettoRegimeMinimiOLDART27NotNull\r\n" +
                    "                        ,IIF(F.Tipologia = 1, cast(1 as bit), cast(0 as bit)) as IsPortiere\r\n" +
                    "                        ,F.LimiteInterventi\r\n" +
                    "                        ,F.LimiteInterventiBloccante\r\n" +
                    "                        ,F.TempisticaAccettazioneInterventi\r\n" +
                    "                    FROM\t[dbo].[Fornitore] F                         with (nolock)    \r\n" +
                    "                    LEFT JOIN   [dbo].[Indirizzo] IFisc\t\t\t\t    with (nolock) on IFisc.Id = F.IndirizzoFiscale\r\n" +
                    "                    LEFT JOIN   [dbo].[Indirizzo] I \t\t\t\t    with (nolock) on I.Id = F.Indirizzo\r\n" +
                    "                    LEFT JOIN   [dbo].[CondizionePagamento] CP\t\t    with (nolock) on CP.Id = F.CondizionePagamento\r\n" +
                    "                    LEFT JOIN   [dbo].[ContoCorrente] CC\t            with (nolock) on CC.Id = \r\n" +
                    "                        (select top 1 Id \r\n" +
                    "                            from ContoCorrente CC2 with (nolock) \r\n" +
                    "\t\t\t\t\t\t    LEFT JOIN  [dbo].[XPObjectType] xpo WITH (NOLOCK) ON xpo.OID = CC.ObjectType\r\n" +
                    "\t\t\t\t\t\t    where CC2.Fornitore = F.Id and CC2.Predefinito = 1\r\n" +
                    "\t\t\t\t\t\t    and xpo.TypeName = '" + typeof (ContoCorrenteFornitore).FullName + "'\r\n" +
                    "                        )\r\n" +
                    "                    "+(queryIds == null ? "" : "where F.Id in (") + queryIds + (queryIds == null ? "" : ")")
                    ;

        }
    }

    /// <summary>
    /// Receives the rows of SelectQuery. Being non-persistent, it gets no table of its own, and Id
    /// carries [Key] because the query yields one row per supplier. Nearly every property is
    /// nullable because LEFT JOINs and nullable columns can return NULL, though
    /// SoggettoRegimeMinimiOLDART27NotNull and IsPortiere are never NULL from the query.
    /// </summary>
    [NonPersistent]
    public class FornitoreElencoQueryView  : XPLiteObject
    {
        public FornitoreElencoQueryView(Session session) : base(session) { }

        [Key]
        public Guid Id { get; set; }
        public String Denominazione { get; set; }
        public Boolean? DaCompletare { get; set; }
        public String Codice { get; set; }
        /// <summary>
        /// A nullable enum filled from F.Tipo. It is distinct from the Tipologia column, which
        /// reaches this class only through IsPortiere.
        /// </summary>
        public TipologiaFornitore? Tipo { get; set; }
        public String Titolo { get; set; }
        public String Cognome { get; set; }
        public String Nome { get; set; }
        public Sesso? Sesso { get; set; }
        public DateTime? DataNascita { get; set; }
        public String CodiceFiscale { get; set; }
        public String PartitaIva { get; set; }
        public Boolean? IndirizzoFiscaleUsaIndirizzoNormale { get; set; }
        /// <summary>
        /// The IFisc columns come from the address in F.IndirizzoFiscale and are all NULL when
        /// there is none. IndirizzoFiscaleUsaIndirizzoNormale is returned next to them, but the
        /// query does not apply it, so both address sets are always read.
        /// </summary>
        public String IFiscVia { get; set; }
        public String IFiscCivico { get; set; }
        public String IFiscInterno { get; set; }
        public String IFiscLocalita { get; set; }
        public String IFiscCap { get; set; }
        public String IFiscComune { get; set; }
        public String IFiscSiglaProvincia { get; set; }
        public String IFiscNazione { get; set; }
        /// <summary>
        /// The Ind columns come from F.Indirizzo and follow the same NULL behaviour.
        /// </summary>
        public String IndVia { get; set; }
        public String IndCivico { get; set; }
        public String IndInterno { get; set; }
        public String IndLocalita { get; set; }
        public String IndCap { get; set; }
        public String IndComune { get; set; }
        public String IndSiglaProvincia { get; set; }
        public String IndNazione { get; set; }
        public Boolean? SoggettoModelloAc { get; set; }
        public Boolean? SoggettoModello770 { get; set; }
        public String CodiceTributo { get; set; }
        public int? PercentualeRitenuta { get; set; }
        public String CondizionePagamentoDescrizione { get; set; }
        /// <summary>
        /// The ContoCorrentePredefinito columns come from one account of the supplier flagged
        /// Predefinito = 1. It is picked by TOP 1 with no ORDER BY, so if several accounts are
        /// flagged the choice is not fixed. All these columns are NULL when none is found.
        /// </summary>
        public String ContoCorrentePredefinitoIbanEstero { get; set; }
        public String ContoCorrentePredefinitoPaese { get; set; }
        public String ContoCorrentePredefinitoCinNumerico { get; set; }
        public String ContoCorrentePredefinitoCin { get; set; }
        public String ContoCorrentePredefinitoAbi { get; set; }
        public String ContoCorrentePredefinitoCab { get; set; }
        public String ContoCorrentePredefinitoNumeroConto { get; set; }
        public Boolean? Sospeso { get; set; }
        public Boolean? Convenzionato { get; set; }
        public DateTime? DurcDataScadenza { get; set; }
        public Boolean? WebEnabled { get; set; }
        /// <summary>
        /// Sector titles joined without separators; NULL when the supplier has no sectors.
        /// </summary>
        public String ElencoSettoriAttivita { get; set; }
        public int? AliquotaIva { get; set; }
        /// <summary>
        /// Packed contacts: each entry is Tipologia, contactsRowSeparator, Riferimento, with
        /// contactsTypeSeparator between entries and none at the start.
        /// </summary>
        public String ContattiGrigliaStuffed { get; set; }
        public String Causale770 { get; set; }
        public Boolean? SoggettoRegimeMinimi { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? Updated { get; set; }
        public DateTime? LastMyRaldaVikLogin { get; set; }
        public Int32? MyRaldaVikLoginNumber { get; set; }
        public Boolean? MyRaldaVikPushEnabled { get; set; }
        /// <summary>
        /// A NULL in the table comes back as false.
        /// </summary>
        public Boolean? SoggettoRegimeMinimiOLDART27NotNull { get; set; }
        /// <summary>
        /// True only when F.Tipologia is 1; any other value, NULL included, gives false.
        /// </summary>
        public Boolean? IsPortiere { get; set; }
        public Int32? LimiteInterventi { get; set; }
        public Boolean? LimiteInterventiBloccante { get; set; }
        public Int32? TempisticaAccettazioneInterventi { get; set; }
    }

}
