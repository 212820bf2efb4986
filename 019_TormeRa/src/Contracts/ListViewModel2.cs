using TormeRa.Common;
using TormeRa.Common.Validation;
using TormeRa.Core.Logging;
using TormeRa.CoreUI.Logging;
using TormeRa.Model;
using TormeRa.Utils;
using TormeRa.Utils.Validation;
using DevExpress.Xpo;
using FluentValidation.Results;
using System;
using System.Linq;

namespace TormeRa.Contracts
{
    /// <summary>
    /// Base for list-and-detail screens. The list lives in ListUoW, while the record being edited
    /// lives in its own EditUoW, so unsaved edits never show in the grid until they are committed.
    /// </summary>
    public abstract class ListViewModel2<TEntityType, TKeyType> : WorkingObservable where TEntityType : Entity<TKeyType>, new()
    {
        // Events
        #region Events

        public event EventHandler ActivateListModeEvent;
        public event EventHandler ActivateEditModeEvent;
        public event EventHandler ValidationFailedEvent;
        public event EventHandler ElencoLoaded;

        /// <summary>
        /// These are raised only after a successful commit. The argument is the edit-session
        /// instance, not the copy held in Elenco.
        /// </summary>
        protected event EventHandler<TEntityType> ItemUpdated;
        protected event EventHandler<TEntityType> ItemAdded;
        protected event EventHandler<TEntityType> ItemDeleted;
        
        void ActivateListMode()
        {
            if (ActivateListModeEvent != null)
                ActivateListModeEvent(this, new EventArgs());
        }

        void ActivateEditMode()
        {
            if (ActivateEditModeEvent != null)
                ActivateEditModeEvent(this, new EventArgs());
        }

        void ValidationFailed()
        {
            if (ValidationFailedEvent != null)
                ValidationFailedEvent(this, new EventArgs());
        }

        #endregion Events

        #region Membri privati

        static ILog Log = LogProvider.GetCurrentClassLogger();

        // Unit of work per il luogo di lavoro (elenco)
        protected UnitOfWork ListUoW { get; set; }

        // Unit of work per il luogo di modifica (scheda edit)
        protected UnitOfWork EditUoW { get; set; }

        #endregion Membri privati

        #region Membri pubblici

        public ListViewModel2()
        {
            // Unit of work per il luogo di lavoro (elenco)
            CreateUnitOfWork();
            Elenco = new XPCollection<TEntityType>(ListUoW);
        }

        // Elenco dell'entità
        private XPCollection<TEntityType> _elenco;
        public XPCollection<TEntityType> Elenco { get => _elenco; set => SetProperty(ref _elenco, value); }

        // Elemento corrente della scheda di dettaglio e modifica
        TEntityType _currentItem;
        public TEntityType CurrentItem { get => _currentItem; set => SetProperty(ref _currentItem, value); }

        // Elemento selezionato dall'elenco
        TEntityType _listSelectedItem;
        public TEntityType ListSelectedItem { get => _listSelectedItem; set => SetProperty(ref _listSelectedItem, value); }

        #region Accesso SmiteGuard

        // Può eliminare l'item corrente
        bool _canDelete;
        public bool CanDelete { get => _canDelete; set => SetProperty(ref _canDelete, value); }
        public abstract bool UserCanDelete(TEntityType currentItem);

        // Può Salvare l'item corrente
        bool _canSave;
        public bool CanSave { get => _canSave; set => SetProperty(ref _canSave, value); }
        public abstract bool UserCanSave(TEntityType currentItem);

        // Può creare un nuovo item
        bool _canNew;
        public bool CanNew { get => _canNew; set => SetProperty(ref _canNew, value); }
        public abstract bool UserCanNew();

        // Può aprire in modifica l'item selezionato dalla lista
        bool _canView;
        public bool CanView { get => _canView; set => SetProperty(ref _canView, value); }
        public abstract bool UserCanView(TEntityType listSelectedItem);

        /// <summary>
        /// Evaluates every permission before assigning any flag, so the abstract UserCan* overrides
        /// always see the current CurrentItem and ListSelectedItem. Call it after any change to
        /// either of them.
        /// </summary>
        void RefreshCapabilities()
        {
            var canSave = CurrentItem != null && UserCanSave(CurrentItem);
            var canView = ListSelectedItem != null && UserCanView(ListSelectedItem);
            var canNew = UserCanNew();
            var canDelete = CurrentItem != null && UserCanDelete(CurrentItem);

            CanNew = canNew;
            // Delete stays disabled for an object that has never been committed, since it has no
            // stored row yet. This check reads EditUoW whenever CurrentItem is set.
            CanDelete = CurrentItem != null && !EditUoW.IsNewObject(CurrentItem) && canDelete;
            CanSave = CurrentItem != null && canSave;
            CanView = canView;
        }

        #endregion Accesso SmiteGuard

        // Svuota l'item corrente
        void ClearCurrentItem()
        {
            // CurrentItem is cleared before the session is disposed, so no binding keeps a
            // reference to an object from a disposed session.
            CurrentItem = null;

            if (EditUoW != null)
            {
                EditUoW.Dispose();
                EditUoW = null;
            }

            RefreshCapabilities();
        }

        /// <summary>
        /// Verifica se possono essere perse le modifiche correnti
        /// </summary>
        /// <returns>Vero se il chiamante può effettuare il cambio di stato, false altrimenti</returns>
        bool DiscardChanges()
        {
            // Defaults to true, so with no edit open, or with nothing pending, the caller may
            // always proceed without a prompt.
            bool canLooseChanges = true;

            // The user is asked only when saving is permitted. Without save rights, pending
            // changes are dropped silently.
            if (CanSave)
            {
                // Verifica oggetti modificati e non salvati
                if (EditUoW.GetObjectsToSave().Count > 0 || EditUoW.GetObjectsToDelete().Count > 0)
                {
                    canLooseChanges = Msg.Confirm("Le modifiche non salvate andranno perse, continuare?");
                }
            }

            // Once the user agrees, or when nothing was pending, the current item is cleared and
            // the edit session disposed here. Callers must therefore open a new EditUoW before
            // editing again.
            if (canLooseChanges)
                ClearCurrentItem();

            return canLooseChanges;
        }

        // Edita un item della lista
        public void EditItem(TEntityType item)
        {
            // The permission check and confirmation come first. If the user declines, the current
            // edit session and CurrentItem stay untouched.
            if (DiscardChanges())
            {
                if (EditUoW != null)
                {
                    EditUoW.Dispose();
                    EditUoW = null;
                }

                // A fresh session reloads the record by key from storage, so edits are isolated
                // from the list's copy of the same record.
                EditUoW = new UnitOfWork();
                // If the key no longer exists, this returns null, and Edit then clears the current
                // item instead of entering edit mode.
                var editableItem = EditUoW.GetObjectByKey<TEntityType>(item.Id);
                Edit(editableItem);
            }
        }

        /// <summary>
        /// Set ed invoca il metodo di edit per l'elemento corrente
        /// </summary>
        /// <param name="item"></param>
        void Edit(TEntityType item)
        {
            if (item != null)
            {
                CurrentItem = item;
                // Edit mode is raised before the permissions are refreshed. Handlers of
                // ActivateEditModeEvent therefore still see the previous Can* values.
                ActivateEditMode();
                RefreshCapabilities();
            }
            else
            {
                ClearCurrentItem();
            }
        }

        public void SetListSelectedItem(TEntityType item)
        {
            ListSelectedItem = item;
            RefreshCapabilities();
        }

        // Verifica se possono essere perse le modifiche, all'uscita dal form o alla chiusura dell'App
        public bool CanClose()
        {
            return DiscardChanges();
        }

        #region Caricamento Lista

        // Carica la lista degli item
        public void Loadelenco()
        {
            // Re-entry is ignored while another operation is running, which also means a second
            // load request is dropped rather than queued.
            if (WorkInProgress)
                return;

            // Verifica cambio di stato
            if (!DiscardChanges())
                return;

            try
            {
                RaiseWorkBegin("Caricamento dati");
		
            	// Clearing the item disposes EditUoW, leaving only the list session alive during
            	// the query.
            	ClearCurrentItem();
                CreateUnitOfWork();

                // Invoca il caricamento dell'elenco da chi eredita il Contratto
                ExecuteQuery();

                // Attiva la pagina dell'elenco
                ActivateListMode();

                // Passes null as the event arguments, so handlers must not read them.
                ElencoLoaded?.Invoke(this, null);

                RaiseWorkComplete("Caricamento completato");
            }
            catch (Exception exc)
            {
                RaiseWorkError("Caricamento FALLITO!", exc);
            }
        }

        void ExecuteQuery()
        {
            Log.InfoFormat("Esecuzione query su " + typeof(TEntityType).Name );
            var query = GetQuery();
            // A null query from an override leaves Elenco null, not empty. Later Add/Remove calls
            // on Elenco rely on it being non-null.
            Elenco = query != null ? new XPCollection<TEntityType>(ListUoW, query.ToList()) : null;
        }

        /// <summary>
        /// The list session is created only once and then reused across reloads. Objects already
        /// cached in ListUoW therefore persist between loads.
        /// </summary>
        private void CreateUnitOfWork()
        {
            // per la visualizzazione se sono stati creati dei tipi
            if (ListUoW == null)
            {
                ListUoW = new UnitOfWork();
            }
        }

        // Chiedere a chi eredita, l'queryy da eseguire
        protected virtual IQueryable<TEntityType> GetQuery()
        {
            return new XPQuery<TEntityType>(ListUoW).Select(t => t);
        }

        #endregion Caricamento Lista

        #region Salvataggio

        // Salva l'item corrente
        public void SaveCurrentItem()
        {
            if (CurrentItem != null)
            {
                // Valida l'elemento corrente
                ValidationResult results = ValidatorFactory.Current.GetValidator<TEntityType>().Validate(CurrentItem);
                if (results.IsValid)
                {
                    try
                    {
                        RaiseWorkBegin("Salvataggio modifiche");
                        // Salva l'elemento corrente nell'unit of work di editing
                        var isNewItem = EditUoW.IsNewObject(CurrentItem);
                        EditUoW.Save(this.CurrentItem);

                        // Salva gli item
                        EditUoW.CommitChanges();
                        // Work is reported complete before the list is synchronised. An exception
                        // in the steps below still ends in RaiseWorkError.
                        RaiseWorkComplete("Salvataggio completato");

                        // Poiché l'item corrente proviene dall'uow di editing per riferimenti circolari
                        // occorre recuperare l'item corrente equivalente dall'uow della Lista
                        var itemInList = this.ListUoW.GetObjectByKey<TEntityType>(CurrentItem.Id);
                        if (isNewItem)
                        {
                            // Aggiunge l'item salvato all'elenco
                            this.Elenco.Add(itemInList);
                            ItemAdded?.Invoke(this, CurrentItem);
                        }
                        else
                        {
                            // Ricarica per recuperare eventuali calcoli successivi e ridisegnare 
                            // la griglia con il nuovo
                            ((XPBaseObject)(object)itemInList).Reload();
                            ItemUpdated?.Invoke(this, CurrentItem);
                        }
                    }
                    catch (Exception exc)
                    {
                        Msg.CommitChangesGenericError(this.GetType().Name, "SaveCurrentItem", exc);
                        LogUI.ReportException(exc, "SaveCurrentItem", true, true);

                        // Ripristina la situazione precedente
                        ClearCurrentItem();
                        ActivateListMode();
                        ListUoW.ReloadChangedObjects();

                        RaiseWorkError("Salvataggio FALLITO!", exc);
                    }
                    finally
                    {
                        // Runs on every path, including after ClearCurrentItem, so the Can* flags
                        // match the final state.
                        RefreshCapabilities();
                    }
                }
                else
                {
                    ValidationErrorDialog dialog = new ValidationErrorDialog(CurrentItem.ToString(), results);
                    dialog.ShowDialog();
                    // This is raised after the modal dialog closes. The item stays in edit mode
                    // with its invalid values intact.
                    ValidationFailed();
                }
            }
        }

        #endregion Salvataggio

        #region Cancellazione

        // Cancella l'item corrente
        public void DeleteCurrentItem()
        {
            // Confirmation is asked before any work begins. Declining leaves everything unchanged.
            if (CurrentItem != null && Msg.Confirm(string.Format("Eliminare l'oggetto: {0}", CurrentItem)))
            {
                try
                {
                    RaiseWorkBegin("Eliminazione in corso");

                    // Rimuove l'oggetto anche dall'elenco
                    var itemInList = this.ListUoW.GetObjectByKey<TEntityType>(CurrentItem.Id);
                    // Cancella l'oggetto corrente
                    EditUoW.Delete(this.CurrentItem);

                    // Salva le modifiche
                    EditUoW.CommitChanges();

                    // The row is removed from the grid only after the commit succeeds. On failure,
                    // ReloadChangedObjects in the catch blocks reverts the list session.
                    this.Elenco.Remove(itemInList);

                    if (ItemDeleted != null)
                        ItemDeleted(this, CurrentItem);
		    
                    RaiseWorkComplete("Eliminazione completata");
                }
                catch (ModelException modelExc)
                {
                    // Segnalazione utente errori di modello
                    Msg.Error(modelExc.Message, this);
                    ListUoW.ReloadChangedObjects();
                    RaiseWorkError("Eliminazione FALLITA!", modelExc);
                }
                catch (Exception exc)
                {
                    Msg.CommitChangesGenericError(this.GetType().Name, "DeleteCurrentItem", exc);
                    LogUI.ReportException(exc, "DeleteCurrentItem", true, true);
                    ListUoW.ReloadChangedObjects();
                    RaiseWorkError("Eliminazione FALLITA!", exc);
                }
                finally
                {
                    // Whether or not the delete succeeded, the detail is always closed and the
                    // list page reactivated.
                    ClearCurrentItem();
                    ActivateListMode();
                    RefreshCapabilities();
                }
            }
        }
        #endregion Cancellazione
        #region Configura nuovo item
        // Configura l'item corrente per i nuovi
        protected virtual void ConfigureNewItem(TEntityType item)
        {
        }
        #endregion Configura nuovo item
        #endregion Membri pubblici
    }
}
