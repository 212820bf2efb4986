/*
 * Keeps an index of meetings (ArchivioCondominio rows) in the application data layer, built from
 * per-condominium SQLite files in Folder_DbAssemblee. Import extracts the files from a .chsdb zip
 * into that folder and reindexes each one, while refresh wipes the whole index and rebuilds it
 * from every *.sqlite file there. Opening minutes, changing state and exporting each check that
 * the file exists, call AggiornaDatabase, then open their own data layer on that file. Index
 * writes go through separate units of work, so the grid only shows them after AggiornaElenco runs
 * again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Extensions;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Ionic.Zip;
using TormeRa.Utils;
using TormeRa.Common.Utils;
using System.IO;
using TormeRa.Model.Assemblee;
using TormeRa.CoreUI.Logging;
using TormeRa.Dto.Assemblee.AssembleaOffline;
using YAXLib;
using TormeRa.Forms.Input;
using System.Xml.Serialization;
using System.Xml;
using TormeRa.Components;

namespace TormeRa.AssembleaOffline
{
	public partial class AssembleeManager : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Long-lived unit of work whose query feeds the grid; the rows shown belong to it, which
		/// is why bbCambiaStato can edit a row and commit through it.
		/// </summary>
		UnitOfWork uow;
		/// <summary>
		/// Check-mark selection on gridView, read by the delete button and cleared after every list
		/// reload.
		/// </summary>
		GridCheckMarksSelection _selection;

		public AssembleeManager()
		{
			uow = new UnitOfWork(Program.AppSettings.AppDataLayer);

			InitializeComponent();

			this.Icon = TormeRa.AssembleaOffline.Properties.Resources.app;

			gridView.DefaultAlternateStyle();

			icbeStato.SmallImages = ImageLists16.StatoAssemblea;
			icbeStato.AddEnumExtension(typeof(StatoAssemblea), addblank: true);

			_selection = new GridCheckMarksSelection(gridView); 

			// Replaces the caption set in InitializeComponent, adding the running product version.
			this.Text = string.Format("RaldaVik Suite ~ Assemblee Offline v. {0}", System.Windows.Forms.Application.ProductVersion);
		}

		private void AssembleeManager_Load(object sender, EventArgs e)
		{
			// Closes any SplashScreenManager form still open before the first list load.
			DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);

			AggiornaElenco();
		}

		private void AggiornaElenco()
		{

			try {

				// wm.End is called in both the try and the catch rather than in finally, so every
				// path that started the wait indicator also ends it.
				wm.Start();

				// Reloads through the same form-level uow and materialises the list with ToList,
				// replacing the previous data source.
				grid.DataSource = uow.Query<ArchivioCondominio>().Select(i => i).ToList(); //nomefile, condominio, gestione, prima convocazione, seconda convocazione assemblea)								

				wm.End();
			}
			catch (Exception ex)
			{
				wm.End();
				LogUI.ReportException(ex, "CARICAMENTO DATI", true, true);
			}
			finally
			{
				// Runs even after a failed load so check marks never refer to rows from a replaced
				// list.
				_selection.ClearSelection();
			}
		}

		private void bbImportaArchivio_Click(object sender, EventArgs e)
		{
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					wm.Start();
					wm.Message("Apertura archivio");

					// Password and encryption are set on the archive before the entries are
					// extracted.
					using (ZipFile zt = ZipFile.Read(ofd.FileName))
					{
						zt.Password = FileUtils.GetZipPsw;
						zt.Encryption = FileUtils.GetZipEncryptionAlgorithm;


						foreach (ZipEntry zeD in zt.Entries)
						{
							wm.Message("Estrazione database condominio");

							// This full path is both where the entry is written and the NomeFile
							// value stored in the index.
							string nomefile = Path.Combine(Program.AppSettings.Folder_DbAssemblee, zeD.FileName);

							// Entries whose resolved path falls outside the folder, e.g. a name
							// like "../x.sqlite", are skipped and never extracted.
							if (!IsInsideFolder(Program.AppSettings.Folder_DbAssemblee, nomefile)) continue;

							//estrear il db assemblee e inserirlo in Folder_DbAssemblee
							zeD.Extract(Program.AppSettings.Folder_DbAssemblee, ExtractExistingFileAction.OverwriteSilently);

							// Each extracted entry is opened as a SQLite meeting database and
							// indexed right away.
							wm.Message("Caricamento dati nuovo archivio");

							//caricare  archivi presenti nei database e elimina consultando Folder_DbAssemblee
							AggiornaArchiviCondominio(nomefile);
						}
					}

					wm.End();

					Msg.Information("Importazione completata");

				}
				catch (Exception ex)
				{
					wm.End();

					LogUI.ReportException(ex, "IMPORTAZIONE ARCHIVIO CHSDB", true, true);
				}
				finally
				{
					// Reloads even after an error, so entries indexed before the failure still
					// appear.
					AggiornaElenco();
				}
			}
		}

		/// <summary>
		/// Root is normalised to end in exactly one separator so a sibling folder with the same
		/// prefix fails the test: folder "C:\Db" gives root "C:\Db\", which is not a prefix of
		/// "C:\DbOld\a.sqlite". An empty or null folder means the current directory; comparison
		/// ignores case.
		/// </summary>
		private static bool IsInsideFolder(string folder, string path)
		{
			string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Replaces the index rows of one file: deletes the rows whose NomeFile equals fileName,
		/// then adds one row per Assemblea read from the file. Deletes and inserts share memuow and
		/// a single commit, so an exception before CommitChanges leaves the old rows in place.
		/// </summary>
		private void AggiornaArchiviCondominio(string fileName)
		{
			//aggiornamento archivio ultima modifica folder_dbassemblee
			//carica dati base
			using (IDataLayer cvlayer = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(fileName), typeof(Assemblea).Assembly, true))
			{
				using (UnitOfWork memuow = new UnitOfWork(Program.AppSettings.AppDataLayer))
				{
					// Rows are matched on the exact path string passed in.
					List<ArchivioCondominio> archiviesiste = memuow.Query<ArchivioCondominio>().Where(i => i.NomeFile == fileName).ToList();

					memuow.Delete(archiviesiste);

					using (UnitOfWork cvUow = new UnitOfWork(cvlayer))
					{
						//carica dati
						foreach (Assemblea assemblea in cvUow.Query<Assemblea>().Select(a=>a).ToList())
						{
							ArchivioCondominio arch = new ArchivioCondominio(memuow);
							arch.NomeFile = fileName;
							arch.Studio = assemblea.Gestione.Condominio.Studio.Denominazione.SafeLeft(400);
							arch.Condominio = assemblea.Gestione.Condominio.Denominazione.SafeLeft(400);
							arch.Gestione = assemblea.Gestione.Descrizione.SafeLeft(400);
							arch.Data = assemblea.DataPreparazione;
							arch.PrimaConvocazione = assemblea.PrimaConvocazioneData;
							arch.SecondaConvocazione = assemblea.SecondaConvocazioneData;
							arch.Oggetto = assemblea.OggettoConvocazione;
							arch.VerbalePrima = assemblea.VerbalePrimaConvocazionePresente;
							arch.VerbaleSeconda = assemblea.VerbaleSecondaConvocazionePresente;
							arch.IdAssemblea = assemblea.Id;
							arch.Stato = assemblea.Stato;
							arch.CodiciDelegati = assemblea.CodiciDelegati;
						}
						//chiudi DB
					}

					// The single commit that makes both the deletions and the new rows visible.
					memuow.CommitChanges();
				}
			}			
		}

		private void bbAggiornaArchivi_Click(object sender, EventArgs e)
		{
			AggiornaArchivi();
		}

		/// <summary>
		/// Deletes the entire index and commits before rescanning the folder; if one file throws,
		/// the files after it in the loop stay unindexed until the next refresh.
		/// </summary>
		void AggiornaArchivi()
		{
			try
			{
				wm.Start();

				wm.Message("Aggiornamento archivi");

				using (UnitOfWork cleaner = new UnitOfWork(Program.AppSettings.AppDataLayer))
				{
					List<ArchivioCondominio> archiviesiste = cleaner.Query<ArchivioCondominio>().Select(r => r).ToList();

					cleaner.Delete(archiviesiste);

					cleaner.CommitChanges();
				}

				//aggiornamento archivio ultima modifica folder_dbassemblee
				foreach (string fileName in Directory.GetFiles(Program.AppSettings.Folder_DbAssemblee, "*.sqlite"))
				{
					//carica dati base
					wm.Message("Apertura " + fileName);

					// Each file gets its own data layer and unit of work inside
					// AggiornaArchiviCondominio.
					AggiornaArchiviCondominio(fileName);
				}

				wm.End();
			}
			catch (Exception ex)
			{
				wm.End();

				LogUI.ReportException(ex, "AGGIORNAMENTO ARCHIVI CHSDB", true, true);
			}
			finally
			{
				// Reloads the grid whether the rebuild succeeded or not.
				AggiornaElenco();
			}
		}

		private void bbApriVerbale_Click(object sender, EventArgs e)
		{
			ArchivioCondominio itm = gridView.GetItem<ArchivioCondominio>();

			if (Msg.MsgIfTrue(itm == null, "Selezionare un'elemento dall'elenco")) return;

			if (!FileUtils.EsisteFile(itm.NomeFile))
			{
				Msg.Error("Il file di archivio non esiste, eseguire l'aggiornamento archivi", this);
				return;
			}

			//aggiorna il databaase
			AggiornaDatabase(itm.NomeFile);

			//apri l'assemblea aperta
			TipoSvolgimentoDialog tipoSvd = new TipoSvolgimentoDialog();
			if (tipoSvd.ShowDialog() == DialogResult.OK)
			{
				// Editing first-call minutes when second-call minutes already exist needs explicit
				// confirmation.
				if ((tipoSvd.TipoSvolgimento == TipoSvolgimento.PrimaConvocazione) && itm.VerbaleSeconda)
				{
					if (!Msg.Confirm("Modifica il verbale di prima convocazione dopo aver già creato quello di seconda convocazione? ")) return;
				}

				using (IDataLayer cvlayer = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(itm.NomeFile), typeof(Assemblea).Assembly, false))
				{
					using (UnitOfWork cvUow = new UnitOfWork(cvlayer))
					{
						//verifica se l'assemblea è presente
						Assemblea assemblea = cvUow.GetObjectByKey<Assemblea>(itm.IdAssemblea);

						// Returning here disposes the unit of work and layer without reloading the
						// list.
						if (Msg.MsgIfTrue(assemblea == null, "Assemblea selezionata non presente in archivio, eseguire aggiornamento archivi")) return;
					}

					try
					{
						// Sessions created without an explicit data layer use
						// XpoDefault.DataLayer, so VerbaleAssembleaDialog, given only the id,
						// works on this file; it is reset to null in finally so nothing keeps
						// using the layer after it is disposed.
						XpoDefault.DataLayer = cvlayer;

						VerbaleAssembleaDialog vrb = new VerbaleAssembleaDialog(itm.IdAssemblea, tipoSvd.TipoSvolgimento);
						vrb.ShowDialog();
					}
					catch (Exception ex)
					{
						LogUI.ReportException(ex, "GESTIONE VERBALE", true, true);
					}
					finally
					{
						XpoDefault.DataLayer = null;

						// Reindexes the file after the dialog closes, even on error, so changes
						// made to the minutes or state show in the list.
						AggiornaArchiviCondominio(itm.NomeFile);

						AggiornaElenco();

						// The rebuilt row is a new one at the end of the list, so the focus is put
						// back on the meeting just edited.
						gridView.FocusedRowHandle = gridView.LocateByValue(nameof(ArchivioCondominio.IdAssemblea), itm.IdAssemblea);
					}
				}
			}
		}

		/// <summary>
		/// Only builds and disposes a data layer on the file with the same third argument that
		/// indexing uses, before the other handlers open it with false; any effect comes from
		/// XpoUtils.CreateDataLayer itself.
		/// </summary>
		void AggiornaDatabase(string filename)
		{
			using (IDataLayer raldaVikDataLayer = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(filename), typeof(Assemblea).Assembly, true))
			{
			}
		}

		private void simpleButton1_Click(object sender, EventArgs e)
		{
			// Exit happens only after confirmation.
			if (Msg.Confirm("Uscire dall'applicazione ?"))
				Application.Exit();
		}

		private void bbEsportaVerbale_Click(object sender, EventArgs e)
		{
			ArchivioCondominio itm = gridView.GetItem<ArchivioCondominio>();

			if (Msg.MsgIfTrue(itm == null, "Selezionare un'elemento dall'elenco")) return;

			if (!FileUtils.EsisteFile(itm.NomeFile))
			{
				Msg.Error("Il file di archivio non esiste, eseguire l'aggiornamento archivi", this);
				return;
			}

			//aggiorna il databaase
			AggiornaDatabase(itm.NomeFile);

			using (IDataLayer cvlayer = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(itm.NomeFile), typeof(Assemblea).Assembly, false))
			using (UnitOfWork cvUow = new UnitOfWork(cvlayer))
			{		
				Assemblea assemblea = cvUow.GetObjectByKey<Assemblea>(itm.IdAssemblea);

				// Returning inside the using blocks disposes the unit of work and layer before any
				// dialog opens.
				if (Msg.MsgIfTrue(assemblea == null, "Assemblea selezionata non presente in archivio, eseguire aggiornamento archivi")) return;

				//prepara il file di destinazione
				SaveFileDialog xsd = new SaveFileDialog();
				xsd.CheckPathExists = true;
				xsd.InitialDirectory = Program.AppSettings.Folder_Documenti_Transito;
				xsd.AddExtension = true;
				xsd.Filter = "ELRATIA Verbale|*.chsvx";
				xsd.Title = "Esporta verbali assemblea";
				// Suggested name is the first-call date as dd-MM-yyyy, a dash and the condominium
				// name, with characters invalid in file names removed.
				xsd.FileName = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(string.Format("{0:dd-MM-yyyy} - {1}", assemblea.PrimaConvocazioneData, assemblea.Gestione.Condominio.Denominazione));

				//carica archivio corrente e copia in archivio di destinazione
				if (xsd.ShowDialog() == DialogResult.OK)
				{
					//inizializza il descrittore di tutta l'assemblea
					VerbaleAssembleaOfflineDTO assemblyVerbaleoffline = new VerbaleAssembleaOfflineDTO();

					//copia i dati
					assemblyVerbaleoffline.IdAssemblea = assemblea.Id;
					// Only the meeting id, chair, secretary, roll-call flag, both minutes and the
					// attendance list are exported.
					assemblyVerbaleoffline.Presidente = assemblea.Presidente;
					assemblyVerbaleoffline.Segretario = assemblea.Segretario;
					assemblyVerbaleoffline.AppelloCompletato = assemblea.AppelloCompletato;

					//trasforma i byte array in base64
					if (assemblea.VerbalePrimaConvocazione != null) assemblyVerbaleoffline.VerbalePrimaConvocazioneBase64 = System.Convert.ToBase64String(assemblea.VerbalePrimaConvocazione);
					// Minutes that are null leave their Base64 field unset rather than empty.
					if (assemblea.VerbaleSecondaConvocazione != null) assemblyVerbaleoffline.VerbaleSecondaConvocazioneBase64 = System.Convert.ToBase64String(assemblea.VerbaleSecondaConvocazione);

					//copia le presenze registrate
					foreach (PresenzaSoggetto psu in assemblea.Presenze)
					{
						//inizializza la struttura del soggetto presente
						PresenzaSoggettoDTO pdt = new PresenzaSoggettoDTO();
						pdt.IdSoggetto = psu.Soggetto.Id;
						pdt.Delegato = psu.Delegato;
						pdt.StatoPresenza = psu.Stato;
						assemblyVerbaleoffline.Presenze.Add(pdt);


						// Each unit role is nested under the attendance DTO of the same subject.
						foreach (RuoloVotazioneUnita rvu in psu.Unita)
						{
							//inizializza il descrittore del ruolo
							RuoloVotazioneUnitaDTO rvudto = new RuoloVotazioneUnitaDTO();
							rvudto.IdUnita = rvu.Unita.Id;
							rvudto.Millesimi = rvu.Millesimi;
							rvudto.Ruolo = rvu.Ruolo;
							rvudto.TipoRuolo = rvu.TipoRuolo;
							rvudto.DelibereConduzione = rvu.DelibereConduzione;
							rvudto.DelibereOrdinarie = rvu.DelibereOrdinarie;
							rvudto.DelibereStraordinarie = rvu.DelibereStraordinarie;

							//copia nel soggetto di destinazione
							pdt.Unita.Add(rvudto);
						}
					}

					try
					{
						XmlSerializer serializer = new XmlSerializer(typeof(VerbaleAssembleaOfflineDTO));
						using (StringWriter textWriter = new StringWriter())
						{
							using (XmlWriter xmlWriter = XmlWriter.Create(textWriter))
							{
								serializer.Serialize(xmlWriter, assemblyVerbaleoffline);
								textWriter.ToString();
							}
						}

						// The exported file is the one YAXSerializer writes to the chosen path.
						YAXSerializer yaxSer = new YAXSerializer(typeof(VerbaleAssembleaOfflineDTO));
						yaxSer.SerializeToFile(assemblyVerbaleoffline, xsd.FileName);



						Msg.Information("Verbali esportati");
					}
					catch (Exception ex)
					{
						LogUI.ReportException(ex, "ESPORTA VERBALI", true, true);
					}
				}
			}
		}

		private void bbEliminaArchivio_Click(object sender, EventArgs e)
		{
			// Works on checked rows, not the focused one.
			List<ArchivioCondominio> selRows = _selection.GetSelectedRows<ArchivioCondominio>(false);

			if (Msg.MsgIfTrue(selRows.Count == 0, "Selezionare un'elemento dall'elenco")) return;
		
			// Several meetings can share a file, so the confirmation counts files: three checked
			// rows from two files ask to delete 2 archives.
			List<string> archivi = selRows.Select(i => i.NomeFile).Distinct().ToList();


			if (Msg.Confirm("Eliminare i {0} archivi selezionati ?", archivi.Count))
			{
				//elimina archivi singoli phisicamente
				foreach (String sc in archivi)
				{
					// Removes the physical files; their index rows disappear in the rebuild that
					// follows.
					FileUtils.EliminaFile(sc);
				}

				// Rebuilds the index from the files left in the folder and reloads the grid.
				AggiornaArchivi();
			}
		}

		private void bbCambiaStato_Click(object sender, EventArgs e)
		{
			ArchivioCondominio itm = gridView.GetItem<ArchivioCondominio>();

			if (Msg.MsgIfTrue(itm == null, "Selezionare un'elemento dall'elenco")) return;

			if (!FileUtils.EsisteFile(itm.NomeFile))
			{
				Msg.Error("Il file di archivio non esiste, eseguire l'aggiornamento archivi", this);
				return;
			}

			//aggiorna il databaase
			AggiornaDatabase(itm.NomeFile);

			//cambia stato
			EnumPickerDialog<StatoAssemblea> cassrv = new EnumPickerDialog<StatoAssemblea>("Nuovo Stato", false);
			if (cassrv.ShowDialog() == DialogResult.OK)
			{
				try
				{
					//aggiorna archivio condominio delle assemblee
					using (IDataLayer cvlayer = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(itm.NomeFile), typeof(Assemblea).Assembly, false))
					{
						using (UnitOfWork cvUow = new UnitOfWork(cvlayer))
						{
							Assemblea pdt = cvUow.GetObjectByKey<Assemblea>(itm.IdAssemblea);

							if (pdt != null)
							{
								// If no state was picked, GetValueOrDefault yields the enum's
								// default value.
								pdt.Stato = cassrv.ElementoSelezionato.GetValueOrDefault();								
							}

							//salva i cambiamenti
							cvUow.CommitChanges();
						}
					}

					//aggiorna elenco assemblee
					itm.Stato = cassrv.ElementoSelezionato.GetValueOrDefault();					
					
					// itm belongs to the form-level uow, so this commit stores the new state in
					// the index without reindexing the file; it runs even when the meeting was
					// missing from the file and nothing changed there.
					uow.CommitChanges();
				}
				catch (Exception ex)
				{
					LogUI.ReportException(ex, "CAMBIA STATO", true, true);
				}
				finally
				{
					AggiornaElenco();
				}
			}
		}
	}
}
