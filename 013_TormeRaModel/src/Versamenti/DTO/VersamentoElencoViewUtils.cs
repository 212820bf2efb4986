/*
 * Builds the SQL that loads one summary row per Versamento id, with counts and totals taken from
 * its RiconciliazioneCbi and RipartizioneVersamento rows. The file also defines the row shape, a
 * plain copy of it, and a DTO that derives balance and reconciliation status. Data flows from the
 * query into VersamentoElencoQueryView, then through the DTO constructor together with an already
 * built list of RipartizioneVersamentoElencoDTOViewBL. Sbilancio and both status properties are
 * recomputed on every read from the copied amounts.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using TormeRa.Model.Movimenti;
using TormeRa.Common;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Model.Versamenti.DTO
{
    public class VersamentoElencoViewUtils
    {
        /// <summary>
        /// queryIds goes into IN (...) unchanged and must be a non-empty, comma-separated list of
        /// SQL literals. The type name in the first OUTER APPLY comes from
        /// typeof(RiconciliazioneVersamentoCbi).FullName, so RCV counts only rows XPO stored as
        /// exactly that class. Renaming or moving that class changes the filter.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            // With no matching rows, SUM gives NULL, and ISNULL turns it into 0. For
            // AnyCreataDaPreventivo, NULL > 0 is not true, so IIF yields 0. IsDilazione and
            // HasDistintaGestioneIncassi are 1 exactly when their LEFT JOIN found a row.
            return $@"
                   SELECT V.Id
                         ,S.Denominazione as SoggettoDenominazione
                         ,C.Id as CondominioId
                         ,DM.Codice as DisposizioneMavCodice
                         ,D896.Codice as Disposizione896Codice
                         ,V.DataContabile
                         ,ISNULL(RCV.RiconciliazioniCount, 0) as RicCount
                         ,ISNULL(RCV.RicImporto, 0) as RicImporto
                         ,ISNULL(RPV.RipImporto, 0) as RipImporto
                         ,V.SospendiRiconciliazione
                         ,V.Data
                         ,ISNULL(V.ImportoComplessivo, 0) AS ImportoComplessivo
                         ,V.EffettuatoDa
                         ,F.Descrizione as FondoDescrizione
                         ,V.IncassoNumero
                         ,V.IncassoAnno
                         ,V.MobypayStatoVersamento
			             ,CAST(CASE WHEN D.Id IS NULL THEN 0 ELSE 1 END AS BIT) AS IsDilazione
			             ,CAST(CASE WHEN DGI.Id IS NULL THEN 0 ELSE 1 END AS BIT) AS HasDistintaGestioneIncassi
		                 ,CONVERT(bit, IIF(RPV.AnyCreataDaPreventivo > 0, 1, 0)) AS AnyCreataDaPreventivo

                    FROM	[dbo].[Versamento] V					WITH (NOLOCK)
                    LEFT JOIN   [dbo].[Soggetto] S					WITH (NOLOCK) on S.Id = V.Soggetto
                    LEFT JOIN   [dbo].[Condominio] C				WITH (NOLOCK) on C.Id = V.Condominio
                    LEFT JOIN   [dbo].[DisposizioneMav] DM			WITH (NOLOCK) on DM.Id = V.DisposizioneMav
                    LEFT JOIN   [dbo].[Disposizione896] D896		WITH (NOLOCK) on D896.Id = V.Disposizione896
                    LEFT JOIN   [dbo].[Fondo] F						WITH (NOLOCK) on F.Id = V.Fondo
	                LEFT JOIN	[dbo].[DilazioneRateCondomino] D	WITH (NOLOCK) on D.Id = V.Dilazione
	                LEFT JOIN	[dbo].[DistintaGestioneIncassi] DGI	WITH (NOLOCK) on DGI.Id = V.DistintaGestioneIncassi
	                OUTER APPLY	(
		                SELECT	COUNT(RCBI.Id) AS RiconciliazioniCount,
                                SUM(RCBI.Importo) AS RicImporto
		                FROM	[dbo].[RiconciliazioneCbi] RCBI   WITH (NOLOCK)
                        INNER JOIN XPObjectType XPOType           WITH (NOLOCK) ON XPOType.OID = RCBI.ObjectType
		                WHERE	RCBI.Versamento = V.Id AND
                                XPOType.TypeName = '{typeof(RiconciliazioneVersamentoCbi).FullName}'
	                ) RCV
                    OUTER APPLY	(
		                SELECT SUM(CASE WHEN r.CreataDaPreventivo = 1 THEN 1 ELSE 0 END) AS AnyCreataDaPreventivo,
                               SUM(r.Importo) AS RipImporto
		                FROM	RipartizioneVersamento r   WITH (NOLOCK)
		                WHERE	r.Versamento = V.Id
	                ) RPV
                    WHERE V.Id in ({queryIds})";
        }
    }

    /// <summary>
    /// NonPersistent typed target for the query's rows; each property name equals a column alias.
    /// </summary>
    [NonPersistent]
    public class VersamentoElencoQueryView : XPLiteObject
    {
        public VersamentoElencoQueryView(Session session) : base(session) { }

        [Key]
        public Guid Id { get; set; }
        public string SoggettoDenominazione { get; set; }
        public Guid CondominioId { get; set; }
        public string DisposizioneMavCodice { get; set; }
        public string Disposizione896Codice { get; set; }
        public DateTime? DataContabile { get; set; }
        public int? RicCount { get; set; }
        public decimal? RicImporto { get; set; }
        public decimal? RipImporto { get; set; }
        public bool? SospendiRiconciliazione { get; set; }
        public DateTime? Data { get; set; }
        public decimal? ImportoComplessivo { get; set; }
        public string EffettuatoDa { get; set; }
        public string FondoDescrizione { get; set; }
        public int? IncassoNumero { get; set; }
        public int? IncassoAnno { get; set; }
        public MobypayStatoVersamento? MobypayStatoVersamento { get; set; }
        public bool IsDilazione { get; set; }
        public bool HasDistintaGestioneIncassi { get; set; }
        public bool AnyCreataDaPreventivo { get; set; }
    }
    /// <summary>
    /// Plain copy of the same columns with no XPO base.
    /// </summary>
    public class VersamentoElencoView
    {
        [Key]
        public Guid Id { get; set; }
        public string SoggettoDenominazione { get; set; }
        public Guid CondominioId { get; set; }
        public string DisposizioneMavCodice { get; set; }
        public string Disposizione896Codice { get; set; }
        public DateTime? DataContabile { get; set; }
        public int? RicCount { get; set; }
        public decimal? RicImporto { get; set; }
        public decimal? RipImporto { get; set; }
        public bool? SospendiRiconciliazione { get; set; }
        public DateTime? Data { get; set; }
        public decimal? ImportoComplessivo { get; set; }
        public string EffettuatoDa { get; set; }
        public string FondoDescrizione { get; set; }
        public int? IncassoNumero { get; set; }
        public int? IncassoAnno { get; set; }
        public MobypayStatoVersamento? MobypayStatoVersamento { get; set; }
        public bool IsDilazione { get; set; }
        public bool HasDistintaGestioneIncassi { get; set; }
        public bool AnyCreataDaPreventivo { get; set; }
    }

    public class VersamentoElencoDTOViewBL : VersamentoElencoView
    {
        public VersamentoElencoDTOViewBL() { }
        /// <summary>
        /// Copies every query column and keeps the ripartizioni list by reference, so later changes
        /// to that list show through Ripartizioni.
        /// </summary>
        public VersamentoElencoDTOViewBL(
             VersamentoElencoQueryView item
            ,List<RipartizioneVersamentoElencoDTOViewBL> ripartizioni
            )
        {
            Id = item.Id;
            SoggettoDenominazione = item.SoggettoDenominazione;
            CondominioId = item.CondominioId;
            DisposizioneMavCodice = item.DisposizioneMavCodice;
            Disposizione896Codice = item.Disposizione896Codice;
            DataContabile = item.DataContabile;
            RicCount = item.RicCount;
            RicImporto = item.RicImporto;
            RipImporto = item.RipImporto;
            SospendiRiconciliazione = item.SospendiRiconciliazione;
            ImportoComplessivo = item.ImportoComplessivo;
            Data = item.Data;
            EffettuatoDa = item.EffettuatoDa;
            FondoDescrizione = item.FondoDescrizione;
            IncassoNumero = item.IncassoNumero;
            IncassoAnno = item.IncassoAnno;
            MobypayStatoVersamento = item.MobypayStatoVersamento;
            HasDistintaGestioneIncassi = item.HasDistintaGestioneIncassi;
            IsDilazione = item.IsDilazione;
            AnyCreataDaPreventivo = item.AnyCreataDaPreventivo;

            Ripartizioni = ripartizioni;
        }

        public List<RipartizioneVersamentoElencoDTOViewBL> Ripartizioni { get; set; }

        /// <summary>
        /// Sbilancio treats a missing amount as 0. For example, ImportoComplessivo 100 and
        /// RipImporto 80 give 20, so IsSbilanciato is true; only an exact zero difference counts as
        /// balanced.
        /// </summary>
        public bool IsSbilanciato { get => Sbilancio != 0; }
        public decimal Sbilancio { get => (ImportoComplessivo.GetValueOrDefault() - RipImporto.GetValueOrDefault()); }

        /// <summary>
        /// Sospesa wins only when reconciliation is suspended and RicCount is exactly 0. A null
        /// RicCount fails that test and falls through to mapping StatoRiconciliazione via
        /// StatoRiconciliazioneUtils.GetStatoEsteso.
        /// </summary>
        public StatoRiconciliazioneEsteso StatoRiconciliazioneEsteso
        {
            get
            {
                if (SospendiRiconciliazione.GetValueOrDefault() && RicCount == 0)
                    return StatoRiconciliazioneEsteso.Sospesa;
                return StatoRiconciliazioneUtils.GetStatoEsteso(StatoRiconciliazione);
            }
        }

        /// <summary>
        /// Order matters: the Nessuno check runs first, then exact equality, then the direction
        /// tests. With ImportoComplessivo 100: RicCount 0 gives Nessuno, RicImporto 100 gives Ok,
        /// 60 gives Warning and 120 gives Errore. With -50: -20 gives Warning and -80 gives Errore.
        /// An amount of 0 with RicCount 0 skips Nessuno and, since the query returns RicImporto 0,
        /// ends as Ok.
        /// </summary>
        public StatoRiconciliazione StatoRiconciliazione
        {
            get
            {
                decimal? riconciliatoImporto;

                // These are lifted nullable comparisons: a null ImportoComplessivo counts as != 0,
                // and a null RicCount never equals 0.
                if (ImportoComplessivo != 0 && RicCount == 0)
                    return StatoRiconciliazione.Nessuno;

                riconciliatoImporto = RicImporto;

                if (ImportoComplessivo == riconciliatoImporto)
                    return StatoRiconciliazione.Ok;

                // For negative amounts, a reconciled total still closer to zero gives Warning, and
                // the positive branch mirrors this. Overshooting in either direction, or a null on
                // just one side, makes every lifted < and > false, so the result is Errore.
                if (ImportoComplessivo < 0 && ImportoComplessivo < riconciliatoImporto)
                    return StatoRiconciliazione.Warning;
                if (ImportoComplessivo >= 0 && ImportoComplessivo > riconciliatoImporto)
                    return StatoRiconciliazione.Warning;

                return StatoRiconciliazione.Errore;
            }
        }
    }
}
