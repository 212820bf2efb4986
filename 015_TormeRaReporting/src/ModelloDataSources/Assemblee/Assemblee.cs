/*
 * Provides the data objects that assembly documents are merged with: the constitution roll with
 * its quorum check, other attendees, the convocation with its two dates and agenda, and a vote
 * with its tallies. Each class registers its merge field names through a static FillMergeFields,
 * which builds MergeFieldDefinition nodes under a given parent. Row types add their own fields
 * beneath collection or complex nodes. The top-level sources are filled either with test data
 * derived from an index or from assembly model objects. Filtered lists and totals are recomputed
 * from the base lists Tutti and Voti on every read, so those lists are the single source for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Reporting.Destinatari;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    public class CostituzioneAssemblea : BaseModelloDataSource
    {
        public CostituzioneAssemblea()
        {
            this.Tutti = new List<PresenzaCostituzione>();
        }

        /// <summary>
        /// Tutti, Presenti and Assenti share the PresenzaCostituzione row layout, so the same row
        /// fields are registered under each collection node. The counts follow as plain fields of
        /// the parent.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            PresenzaCostituzione.FillMergeFields(new MergeFieldDefinition(parent, "Tutti", "Tutti", MergeFieldType.Collection));
            PresenzaCostituzione.FillMergeFields(new MergeFieldDefinition(parent, "Presenti", "Presenti", MergeFieldType.Collection));
            PresenzaCostituzione.FillMergeFields(new MergeFieldDefinition(parent, "Assenti", "Assenti", MergeFieldType.Collection));

            new MergeFieldDefinition(parent, "NrConvocati", "Nr. Convocati");
            new MergeFieldDefinition(parent, "MmConvocati", "Mm. Convocati");
            new MergeFieldDefinition(parent, "NrPresenti", "Nr. Presenti");
            new MergeFieldDefinition(parent, "MmPresenti", "Mm. Presenti");
            new MergeFieldDefinition(parent, "NrAssenti", "Nr. Assenti");
            new MergeFieldDefinition(parent, "MmAssenti", "Mm. Assenti");
        }

        /// <summary>
        /// Adds one sample row for template previews: present, not delegated, 100 millesimi, and in
        /// person or remote at random.
        /// </summary>
        public void Add(int index)
        {
            var x = new PresenzaCostituzione();
            // Takes the next number after the largest Nr already in Tutti, with 0 passed as the
            // default. For example, rows numbered 1 and 2 give 3.
            x.Nr = this.Tutti.MaxOrDefault(p => p.Nr, 0) + 1;
            x.Unita = TestData("UI", index);
            x.Millesimi = 100m;
            x.Denominazione = TestData("DENOMINAZIONE", index);
            x.Assente = false;
            x.Delega = false;
            x.PresenteValue = true;
            x.Delegato = TestData("DELEGATO", index);
            x.RemotoValue = new Random().Next(2) == 0;

            this.Tutti.Add(x);
        }

        /// <summary>
        /// Copies one attendance record into a numbered row. A record whose Id is already in Tutti
        /// is ignored, so calling this twice for the same person adds one row.
        /// </summary>
        public void Add(Model.Assemblee.PresenzaSoggetto presenza, decimal millesimi)
        {
            if (this.Tutti.Any(p => p.Id == presenza.Id))
                return;

            // A single unit shows its own code. Otherwise the unit count is shown after R with
            // three digits, so three units give R003.
            var ru = presenza.Unita.Count == 1 ? presenza.Unita.First().Unita.Codice : string.Format("R{0:000}", presenza.Unita.Count);
            // At most one of Assente, Delega and PresenteValue is true, matching the three states.
            // Any other Stato leaves all three false, and such a row then appears in neither
            // Presenti nor Assenti.
            var x = new PresenzaCostituzione()
            {
                Id = presenza.Id,
                Nr = this.Tutti.MaxOrDefault(p => p.Nr, 0) + 1,
                Unita = ru,
                Millesimi = millesimi,
                Denominazione = presenza.Soggetto.Denominazione,
                Assente = presenza.Stato == Model.Assemblee.StatoPresenza.Assente,
                Delega = presenza.Stato == Model.Assemblee.StatoPresenza.Delega,
                PresenteValue = presenza.Stato == Model.Assemblee.StatoPresenza.Presente,
                Delegato = presenza.Delegato,
                RemotoValue = presenza.Remoto
            };

            this.Tutti.Add(x);
        }

        /// <summary>
        /// The convocati and presenti counts are set by the caller and are not derived from Tutti,
        /// so they can differ from the list contents.
        /// </summary>
        public int NrConvocati { get; set; }
        public decimal MmConvocati { get; set; }
        public int NrPresenti { get; set; }
        public decimal MmPresenti { get; set; }

        /// <summary>
        /// Derived by subtraction. With 20 convocati and 14 presenti, NrAssenti is 6; with 1000 and
        /// 640 millesimi, MmAssenti is 360.
        /// </summary>
        public int NrAssenti { get { return this.NrConvocati - this.NrPresenti; } }
        public decimal MmAssenti { get { return this.MmConvocati - this.MmPresenti; } }

        public List<PresenzaCostituzione> Tutti { get; set; }

        /// <summary>
        /// Delegated rows count as present. Each read builds a new list, so adding to the result
        /// does not change Tutti.
        /// </summary>
        public List<PresenzaCostituzione> Presenti
        {
            get { return this.Tutti.Where(x => x.PresenteValue || x.Delega).ToList(); }
        }

        public List<PresenzaCostituzione> Assenti
        {
            get { return this.Tutti.Where(x => x.Assente).ToList(); }
        }

        /// <summary>
        /// The assembly is constituted only if both the head count ratio and the millesimi ratio
        /// reach the quorum, given as a fraction.
        /// </summary>
        public bool IsCostituita(decimal quorum)
        {
            if (this.Tutti.Count == 0)
                return false; // non assemblea stampata senza presenze

            if (this.Presenti.Count == 0)
                return false; // non assemblea stampata senza nessun presenti 

            // NrConvocati and MmConvocati must be nonzero here, because decimal.Divide throws on a
            // zero divisor. For example, with quorum 0.5, 7 present of 12 gives 0.583 and passes,
            // but 480 of 1000 millesimi gives 0.48 and fails, so the result is false.
            var res_nr = decimal.Divide(this.NrPresenti, this.NrConvocati) >= quorum;
            var res_mm = decimal.Divide(this.MmPresenti, this.MmConvocati) >= quorum;

            return res_nr && res_mm;
        }
    }

    /// <summary>
    /// Holds attendees outside the constitution roll. Rows carry no millesimi, so there are no
    /// counts or quorum here.
    /// </summary>
    public class AltrePresenzeAssemblea : BaseModelloDataSource
    {
        public AltrePresenzeAssemblea()
        {
            this.Tutti = new List<AltraPresenza>();
        }

        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            AltraPresenza.FillMergeFields(new MergeFieldDefinition(parent, "Tutti", "Tutti", MergeFieldType.Collection));
            AltraPresenza.FillMergeFields(new MergeFieldDefinition(parent, "Presenti", "Presenti", MergeFieldType.Collection));
            AltraPresenza.FillMergeFields(new MergeFieldDefinition(parent, "Assenti", "Assenti", MergeFieldType.Collection));
        }

        /// <summary>
        /// Adds one sample row for previews, numbered after the largest existing Nr. It is always
        /// present, in person or remote at random.
        /// </summary>
        public void Add(int index)
        {
            var x = new AltraPresenza();
            x.Nr = this.Tutti.MaxOrDefault(p => p.Nr, 0) + 1;
            x.Denominazione = TestData("DENOMINAZIONE", index);
            x.Assente = false;
            x.Delega = false;
            x.PresenteValue = true;
            x.Delegato = TestData("DELEGATO", index);
            x.RemotoValue = new Random().Next(2) == 0;

            this.Tutti.Add(x);
        }

        /// <summary>
        /// Follows the same duplicate check by Id, unit code rule and state mapping as
        /// CostituzioneAssemblea.Add, but records no millesimi.
        /// </summary>
        public void Add(Model.Assemblee.PresenzaSoggetto presenza)
        {
            if (this.Tutti.Any(p => p.Id == presenza.Id))
                return;

            var ru = presenza.Unita.Count == 1 ? presenza.Unita.First().Unita.Codice : string.Format("R{0:000}", presenza.Unita.Count);

            var x = new AltraPresenza();
            x.Id = presenza.Id;
            x.Nr = this.Tutti.MaxOrDefault(p => p.Nr, 0) + 1;
            x.Unita = ru;
            x.Denominazione = presenza.Soggetto.Denominazione;
            x.Assente = presenza.Stato == Model.Assemblee.StatoPresenza.Assente;
            x.Delega = presenza.Stato == Model.Assemblee.StatoPresenza.Delega;
            x.PresenteValue = presenza.Stato == Model.Assemblee.StatoPresenza.Presente;
            x.Delegato = presenza.Delegato;
            x.RemotoValue = presenza.Remoto;

            this.Tutti.Add(x);
        }

        public List<AltraPresenza> Tutti { get; set; }

        /// <summary>
        /// Delegated rows count as present. Each read returns a new list built from Tutti.
        /// </summary>
        public List<AltraPresenza> Presenti
        {
            get { return this.Tutti.Where(x => x.PresenteValue || x.Delega).ToList(); }
        }

        public List<AltraPresenza> Assenti
        {
            get { return this.Tutti.Where(x => x.Assente).ToList(); }
        }
    }

    /// <summary>
    /// Holds one row of the constitution roll. The merge field Presente is registered, but
    /// PresenteValue and RemotoValue are not.
    /// </summary>
    public class PresenzaCostituzione
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Nr");
            new MergeFieldDefinition(parent, "Unita");
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "Millesimi");
            new MergeFieldDefinition(parent, "Assente");
            new MergeFieldDefinition(parent, "Presente");
            new MergeFieldDefinition(parent, "Delega");
            new MergeFieldDefinition(parent, "Delegato");
        }

        public Guid Id { get; set; }
        public int Nr { get; set; }
        public string Unita { get; set; }
        public string Denominazione { get; set; }
        public decimal Millesimi { get; set; }
        public bool Assente { get; set; }
        public bool PresenteValue { get; set; }
        public bool RemotoValue { get; set; }
        /// <summary>
        /// Shows R for a remote attendee, X for one in person and - otherwise. A delegated row has
        /// PresenteValue false, so it shows - although Presenti includes it.
        /// </summary>
        public string Presente { get { return this.PresenteValue ? (this.RemotoValue ? "R" : "X") : "-"; } }
        public bool Delega { get; set; }
        public string Delegato { get; set; }
    }

    /// <summary>
    /// Holds one attendee row without millesimi. Unita is filled by Add(presenza) but is not
    /// registered as a merge field.
    /// </summary>
    public class AltraPresenza
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Nr");
            new MergeFieldDefinition(parent, "Unita");
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "Assente");
            new MergeFieldDefinition(parent, "Presente");
            new MergeFieldDefinition(parent, "Delega");
            new MergeFieldDefinition(parent, "Delegato");
        }

        public Guid Id { get; set; }
        public int Nr { get; set; }
        public string Unita { get; set; }
        public string Denominazione { get; set; }
        public bool Assente { get; set; }
        public bool Delega { get; set; }
        public string Delegato { get; set; }
        public bool PresenteValue { get; set; }
        public bool RemotoValue { get; set; }
        /// <summary>
        /// Shows R for remote and X for in person. Unlike PresenzaCostituzione, an absent or
        /// delegated row shows an empty string instead of -.
        /// </summary>
        public string Presente { get { return this.PresenteValue ? (this.RemotoValue ? "R" : "X") : ""; } }
    }

    /// <summary>
    /// Holds the convocation notice: the condominium, the first and second meeting dates with place
    /// and virtual access details, the assembly type and the numbered agenda.
    /// </summary>
    public class Convocazione : BaseModelloDataSource, IModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            GiornataConvocazione.FillMergeFields(new MergeFieldDefinition(parent, "PrimaConvocazione", "Prima Convocazione", MergeFieldType.Complex));
            GiornataConvocazione.FillMergeFields(new MergeFieldDefinition(parent, "SecondaConvocazione", "Seconda Convocazione", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "TipoAssemblea", "Tipo Assemblea");
            RigaOrdineDelGiorno.FillMergeFields(new MergeFieldDefinition(parent, "OrdineDelGiorno", "Ordine del Giorno", MergeFieldType.Collection));
        }

        /// <summary>
        /// Builds sample data. The second convocation falls one day after the first, which is
        /// today, and the agenda has ten rows numbered 1 to 10.
        /// </summary>
        public Convocazione(int index)
        {
            this.Condominio = new Condominio(index);
            this.PrimaConvocazione = new GiornataConvocazione(DateTime.Today, "LUOGO PRIMA CONVOCAZIONE", "LUOGO VIRTUALE", "LINK ASSEMBLEA VIRTUALE PRIMA CONVOCAZIONE", "PASSWORD ASSEMBLEA VIRTUALE PRIMA CONVOCAZIONE");
            this.SecondaConvocazione = new GiornataConvocazione(DateTime.Today.AddDays(1), "LUOGO SECONDA CONVOCAZIONE", "LUOGO VIRTUALE", "LINK ASSEMBLEA VIRTUALE SECONDA CONVOCAZIONE", "PASSWORD ASSEMBLEA VIRTUALE SECONDA CONVOCAZIONE");
            this.TipoAssemblea = TestData("TIPO ASSEMBLEA", index);

            var rows = new List<RigaOrdineDelGiorno>();
            for (int i = 1; i <= 10; i++)
                rows.Add(new RigaOrdineDelGiorno(i, TestData("RIGA ORDINE DEL GIORNO", i)));
            this.OrdineDelGiorno = rows.ToArray();

            this.Note = TestData("NOTE", index);
        }

        /// <summary>
        /// Copies the assembly's condominium, both convocation days, notes and agenda. The agenda
        /// is ordered by GetRighe.
        /// </summary>
        public Convocazione(Model.Assemblee.Assemblea assemblea)
        {
            this.Condominio = new Condominio(assemblea.Gestione.Condominio);
            this.PrimaConvocazione = new GiornataConvocazione(assemblea.PrimaConvocazioneData, assemblea.PrimaConvocazioneSede, assemblea.LuogoVirtualePrimaConvocazione, assemblea.LinkVirtualePrimaConvocazione, assemblea.PasswordAssembleaVirtualePrimaConvocazione);
            this.SecondaConvocazione = new GiornataConvocazione(assemblea.SecondaConvocazioneData, assemblea.SecondaConvocazioneSede, assemblea.LuogoVirtualeSecondaConvocazione, assemblea.LinkVirtualeSecondaConvocazione, assemblea.PasswordAssembleaVirtualeSecondaConvocazione);
            // Only TipoAssemblea.Ordinaria maps to ordinaria; every other type becomes
            // straordinaria.
            this.TipoAssemblea = assemblea.Tipo == Model.Assemblee.TipoAssemblea.Ordinaria ? "ordinaria" : "straordinaria";

            this.OrdineDelGiorno = RigaOrdineDelGiorno.GetRighe(assemblea.RigheOrdineDelGiorno.ToList());
            this.Note = assemblea.Note;
        }

        public Condominio Condominio { get; set; }
        public string TipoAssemblea { get; set; }
        public GiornataConvocazione PrimaConvocazione { get; set; }
        public GiornataConvocazione SecondaConvocazione { get; set; }
        public RigaOrdineDelGiorno[] OrdineDelGiorno { get; set; }
        public string Note { get; set; }
    }

    /// <summary>
    /// Holds one convocation day. Data, place, virtual place, link and password are all exposed as
    /// merge fields.
    /// </summary>
    public class GiornataConvocazione
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Data");
            new MergeFieldDefinition(parent, "Luogo");
            new MergeFieldDefinition(parent, "LuogoVirtuale");
            new MergeFieldDefinition(parent, "LinkAssembleaVirtuale");
            new MergeFieldDefinition(parent, "PasswordAssembleaVirtuale");
        }

        public GiornataConvocazione(DateTime data, string luogo, string luogoVirtuale, string linkAssembleaVirtuale, string passwordAssembleaVirtuale)
        {
            this.Data = data;
            this.Luogo = luogo;
            this.LuogoVirtuale = luogoVirtuale;
            this.LinkAssembleaVirtuale = linkAssembleaVirtuale;
            this.PasswordAssembleaVirtuale = passwordAssembleaVirtuale;
        }

        public DateTime Data { get; set; }
        public string Luogo { get; set; }
        public string LuogoVirtuale { get; set; }
        public string LinkAssembleaVirtuale { get; set; }
        public string PasswordAssembleaVirtuale { get; set; }
    }

    /// <summary>
    /// Holds one agenda line. NumeroRiga is exposed to templates under the display name NR.
    /// </summary>
    public class RigaOrdineDelGiorno
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "NumeroRiga", "NR");
            new MergeFieldDefinition(parent, "Descrizione");
        }

        public RigaOrdineDelGiorno(int numeroRiga, string descrizione)
        {
            this.NumeroRiga = numeroRiga;
            this.Descrizione = descrizione;
        }

        public int NumeroRiga { get; set; }
        public string Descrizione { get; set; }

        /// <summary>
        /// Orders the model rows by Ord and uses Ord itself as the number, so gaps in Ord stay in
        /// the output. An empty list yields three placeholder rows numbered 1 to 3, so the agenda
        /// section is never empty.
        /// </summary>
        public static RigaOrdineDelGiorno[] GetRighe(List<Model.Assemblee.OrdineDelGiorno> righeOrdineDelGiorno)
        {
            if (righeOrdineDelGiorno.Count > 0)
            {
                var query = from j in righeOrdineDelGiorno
                            orderby j.Ord
                            select new RigaOrdineDelGiorno(j.Ord, j.Descrizione);

                return query.ToArray();
            }
            else
            {
                var rows = new List<RigaOrdineDelGiorno>();
                for (int i = 1; i <= 3; i++)
                    rows.Add(new RigaOrdineDelGiorno(i, "riga ordine del giorno"));
                return rows.ToArray();
            }
        }
    }

    /// <summary>
    /// Holds one vote on an agenda item: every voter row, the lists filtered by choice, and totals
    /// of millesimi and heads per choice. It also holds the overall outcome with the quorums
    /// reported by the caller.
    /// </summary>
    public class Votazione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            RigaVoto.FillMergeFields(new MergeFieldDefinition(parent, "Voti", "Voti", MergeFieldType.Collection));
            RigaVoto.FillMergeFields(new MergeFieldDefinition(parent, "VotiSi", "Voti Si", MergeFieldType.Collection));
            RigaVoto.FillMergeFields(new MergeFieldDefinition(parent, "VotiNo", "Voti No", MergeFieldType.Collection));
            RigaVoto.FillMergeFields(new MergeFieldDefinition(parent, "VotiAstenuti", "Voti Astenuti", MergeFieldType.Collection));
            RigaVoto.FillMergeFields(new MergeFieldDefinition(parent, "VotiNoEAstenuti", "Voti No e Astenuti", MergeFieldType.Collection));
            // The Votanti lists hold plain names, so they are registered as collections with no
            // child fields.
            new MergeFieldDefinition(parent, "Votanti", "Votanti", MergeFieldType.Collection);
            new MergeFieldDefinition(parent, "VotantiSi", "Votanti Favorevoli", MergeFieldType.Collection);
            new MergeFieldDefinition(parent, "VotantiNo", "Votanti Contrari", MergeFieldType.Collection);
            new MergeFieldDefinition(parent, "VotantiAstenuti", "Votanti Astenuti", MergeFieldType.Collection);
            new MergeFieldDefinition(parent, "Approvata");
            new MergeFieldDefinition(parent, "QuorumMillesimi", "Quorum Millesimi");
            new MergeFieldDefinition(parent, "QuorumVoti", "Quorum Voti");
            new MergeFieldDefinition(parent, "TotaleMillesimiSi");
            new MergeFieldDefinition(parent, "TotaleMillesimiNo");
            new MergeFieldDefinition(parent, "TotaleMillesimiAstenuti");
            new MergeFieldDefinition(parent, "TotaleMillesimiNoEAstenuti");
            new MergeFieldDefinition(parent, "TotaleVotiSi");
            new MergeFieldDefinition(parent, "TotaleVotiNo");
            new MergeFieldDefinition(parent, "TotaleVotiAstenuti");
            new MergeFieldDefinition(parent, "TotaleVotiNoEAstenuti");
        }

        /// <summary>
        /// Builds sample data with ten favourable, ten contrary and ten abstaining voters at 100
        /// millesimi each. TotaleMillesimiSi is then 1000 and TotaleVotiSi is 10. Nr and both
        /// quorums stay 0.
        /// </summary>
        public Votazione(int index)
        {
            Voti = new List<RigaVoto>();
            for (int i = 0; i < 10; i++)
                Voti.Add(new RigaVoto() { Si = true, Denominazione = "VOTANTE", Millesimi = 100 });
            for (int i = 0; i < 10; i++)
                Voti.Add(new RigaVoto() { No = true, Denominazione = "VOTANTE", Millesimi = 100 });
            for (int i = 0; i < 10; i++)
                Voti.Add(new RigaVoto() { Astenuto = true, Denominazione = "VOTANTE", Millesimi = 100 });

            Approvata = true;
        }

        /// <summary>
        /// Lists voters sorted by name and numbers them from 1 in that order. The outcome is taken
        /// from the two supplied results and is not recomputed from the rows.
        /// </summary>
        public Votazione(List<Dto.Assemblee.RigaVotazione> righeVotazione, Dto.Assemblee.RisultatoVotazione<decimal> rigaMillesimi, Dto.Assemblee.RisultatoVotazione<int> rigaVoti)
        {
            this.Voti = new List<RigaVoto>();

            var index = 1;

            foreach (var riga in righeVotazione.OrderBy(x => x.Soggetto.Denominazione))
            {
                var x = new RigaVoto();
                x.Nr = index++;
                x.Denominazione = riga.Soggetto.Denominazione;
                x.Delegato = riga.Delegato;
                // At most one of Si, No and Astenuto is set, from StatoVotazione. Any other state
                // leaves all three false.
                x.Si = riga.StatoVotazione == Model.Assemblee.StatoVotazione.Favorevole;
                x.No = riga.StatoVotazione == Model.Assemblee.StatoVotazione.Contrario;
                x.Astenuto = riga.StatoVotazione == Model.Assemblee.StatoVotazione.Astenuto;
                x.Millesimi = riga.Millesimi;

                this.Voti.Add(x);
            }

            // The vote is approved only when both the millesimi result and the head count result
            // are approved.
            this.Approvata = rigaMillesimi.Approvata && rigaVoti.Approvata;
            this.QuorumMillesimi = rigaMillesimi.Quorum;
            this.QuorumVoti = rigaVoti.Quorum;
        }

        public bool Approvata { get; set; }
        public decimal QuorumMillesimi { get; set; }
        public int QuorumVoti { get; set; }
        /// <summary>
        /// The totals are summed from the filtered lists on each read. For example, three contrary
        /// voters at 120 and two abstainers at 80 give TotaleMillesimiNoEAstenuti 520 and
        /// TotaleVotiNoEAstenuti 5.
        /// </summary>
        public decimal TotaleMillesimiSi { get { return this.VotiSi.Sum(x => x.Millesimi); } }
        public decimal TotaleMillesimiNo { get { return this.VotiNo.Sum(x => x.Millesimi); } }
        public decimal TotaleMillesimiAstenuti { get { return this.VotiAstenuti.Sum(x => x.Millesimi); } }
        public decimal TotaleMillesimiNoEAstenuti { get { return this.VotiNoEAstenuti.Sum(x => x.Millesimi); } }
        public int TotaleVotiSi { get { return this.VotiSi.Count; } }
        public int TotaleVotiNo { get { return this.VotiNo.Count; } }
        public int TotaleVotiAstenuti { get { return this.VotiAstenuti.Count; } }
        public int TotaleVotiNoEAstenuti { get { return this.VotiNoEAstenuti.Count; } }

        public List<RigaVoto> Voti { get; set; }
        public List<RigaVoto> VotiSi { get { return this.Voti.Where(x => x.Si).ToList(); } }
        public List<RigaVoto> VotiNo { get { return this.Voti.Where(x => x.No).ToList(); } }
        public List<RigaVoto> VotiAstenuti { get { return this.Voti.Where(x => x.Astenuto).ToList(); } }
        /// <summary>
        /// Joins contrary and abstaining rows, keeping their order in Voti. Each of these getters
        /// returns a new list, so changes must be made on Voti.
        /// </summary>
        public List<RigaVoto> VotiNoEAstenuti { get { return this.Voti.Where(x => x.Astenuto || x.No).ToList(); } }

        /// <summary>
        /// Lists names only, in Voti order, for templates that print plain name lists.
        /// </summary>
        public List<string> Votanti { get { return this.Voti.Select(x => x.Denominazione).ToList(); } }
        public List<string> VotantiSi { get { return this.VotiSi.Select(x => x.Denominazione).ToList(); } }
        public List<string> VotantiNo { get { return this.VotiNo.Select(x => x.Denominazione).ToList(); } }
        public List<string> VotantiAstenuti { get { return this.VotiAstenuti.Select(x => x.Denominazione).ToList(); } }
    }

    /// <summary>
    /// Holds one voter row. Si, No and Astenuto are exposed as separate boolean merge fields.
    /// </summary>
    public class RigaVoto
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Nr");
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "Delegato");
            new MergeFieldDefinition(parent, "Si");
            new MergeFieldDefinition(parent, "No");
            new MergeFieldDefinition(parent, "Astenuto");
            new MergeFieldDefinition(parent, "Millesimi");
        }

        public int Nr { get; set; }
        public string Denominazione { get; set; }
        public string Delegato { get; set; }
        public bool Si { get; set; }
        public bool No { get; set; }
        public bool Astenuto { get; set; } // se si, no, astenuto tutti a false sono assenti
        public decimal Millesimi { get; set; }
    }
}
