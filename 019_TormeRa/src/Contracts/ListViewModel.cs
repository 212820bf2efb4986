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
    /// Same list-and-detail contract as ListViewModel2, except that it rebuilds the list session on
    /// every load and returns the delete outcome.
    /// </summary>
    public abstract class ListViewModel<TEntityType, TKeyType> : WorkingObservable where TEntityType : Entity<TKeyType>, new()
    {
        // Events
        #region Events

        public event EventHandler ActivateListModeEvent;
        public event EventHandler ActivateEditModeEvent;
        public event EventHandler ValidationFailedEvent;
        public event EventHandler ElencoLoaded;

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

        public ListViewModel()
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
        /// Evaluates all UserCan* overrides first, then publishes the flags. Call it whenever
        /// CurrentItem or ListSelectedItem changes.
        /// </summary>
        void RefreshCapabilities()
        {
            var canSave = CurrentItem != null && UserCanSave(CurrentItem);
            var canView = ListSelectedItem != null && UserCanView(ListSelectedItem);
            var canNew = UserCanNew();
            var canDelete = CurrentItem != null && UserCanDelete(CurrentItem);

            CanNew = canNew;
            // A never-committed object has nothing to delete, so Delete stays off until after its
            // first save. This reads EditUoW while CurrentItem is set.
            CanDelete = CurrentItem != null && !EditUoW.IsNewObject(CurrentItem) && canDelete;
            CanSave = CurrentItem != null && canSave;
            CanView = canView;
        }

        #endregion Accesso SmiteGuard

        // Svuota l'item corrente
        void ClearCurrentItem()
        {
            // In this class the edit session is only dereferenced here, not disposed.
            CurrentItem = null;
            EditUoW = null;

            RefreshCapabilities();
        }

        /// <summary>
        /// Verifica se possono essere perse le modifiche correnti
        /// </summary>
        /// <returns>Vero se il chiamante può effettuare il cambio di stato, false altrimenti</returns>
        bool DiscardChanges()
        {
            // Starts as true: with no pending changes, or without save rights, the caller proceeds
            // without being asked.
            bool canLooseChanges = true;

            // Prompting depends on CanSave. Without save permission, pending edits are discarded
            // without a warning.
            if (CanSave)
            {
                // Verifica oggetti modificati e non salvati
                if (EditUoW.GetObjectsToSave().Count > 0 || EditUoW.GetObjectsToDelete().Count > 0)
                {
                    canLooseChanges = Msg.Confirm("Le modifiche non salvate andranno perse, continuare?");
                }
            }

            // A positive answer drops the edit session, so EditItem always starts from a new one.
            if (canLooseChanges)
                ClearCurrentItem();

            return canLooseChanges;
        }

        // Edita un item della lista
        public void EditItem(TEntityType item)
        {
            if (DiscardChanges())
            {
                // Reloads the record by key in a separate session. If the key is missing, the
                // result is null, and Edit clears the detail.
                EditUoW = new UnitOfWork();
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
                // Raised before RefreshCapabilities, so mode-change handlers still see the
                // previous permission flags.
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
            // Ignores the call while other work is in progress. The request is not retried later.
            if (WorkInProgress)
                return;

            // Verifica cambio di stato
            if (!DiscardChanges())
                return;

            try
            {
                RaiseWorkBegin("Caricamento dati");

                // Distrugge e reinizializza la Unit Of work del luogo di lavoro (elenco)
                ClearCurrentItem();
                // A new list session is created on every load, replacing the previous one and its
                // cached objects.
                CreateUnitOfWork();

                // Invoca il caricamento dell'elenco da chi eredita il Contratto
                ExecuteQuery();

                // Attiva la pagina dell'elenco
                ActivateListMode();

                // The event arguments are null.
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
            // When GetQuery returns null, Elenco becomes null. Save and delete then fail when they
            // touch Elenco.
            Elenco = query != null ? new XPCollection<TEntityType>(ListUoW, query.ToList()) : null;
        }

        private void CreateUnitOfWork()
        {
            ListUoW = new UnitOfWork();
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
                        // Runs on every path, so the Can* flags reflect whether an item is still
                        // open.
                        RefreshCapabilities();
                    }
                }
                else
                {
                    ValidationErrorDialog dialog = new ValidationErrorDialog(CurrentItem.ToString(), results);
                    dialog.ShowDialog();
                    // Raised after the modal dialog closes. The invalid item stays open for
                    // correction.
                    ValidationFailed();
                }
            }
        }

        #endregion Salvataggio

        #region Cancellazione

        // Cancella l'item corrente
        public bool DeleteCurrentItem()
        {
            // Returns false when there is no current item or the user declines the confirmation.
            bool standardReturn = false;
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

                    // Removed from the grid only after the commit succeeds. The catch blocks revert
                    // ListUoW if the commit fails.
                    this.Elenco.Remove(itemInList);

                    if (ItemDeleted != null)
                        ItemDeleted(this, CurrentItem);
		    
                    RaiseWorkComplete("Eliminazione completata");
                    standardReturn = true;
                }
                catch (ModelException modelExc)
                {
                    // Segnalazione utente errori di modello
                    Msg.Error(modelExc.Message, this);
                    ListUoW.ReloadChangedObjects();
                    RaiseWorkError("Eliminazione FALLITA!", modelExc);
                    standardReturn = false;
                }
                catch (Exception exc)
                {
                    Msg.CommitChangesGenericError(this.GetType().Name, "DeleteCurrentItem", exc);
                    LogUI.ReportException(exc, "DeleteCurrentItem", true, true);
                    ListUoW.ReloadChangedObjects();
                    RaiseWorkError("Eliminazione FALLITA!", exc);
                    standardReturn = false;
                }
                finally
                {
                    // Always closes the detail and returns to the list, whatever the outcome of
                    // the delete.
                    ClearCurrentItem();
                    ActivateListMode();
                    RefreshCapabilities();
                }
            }
            return standardReturn;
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
