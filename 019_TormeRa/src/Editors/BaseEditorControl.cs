/*
 * Abstract base for editor controls bound to one XPO entity of type TEntityType. Assigning
 * CurrentItem records the entity's session and runs a fixed bind sequence. Subclasses supply the
 * clear, bind and enable steps of that sequence, and BindCompleted is raised at the end.
 * Validation combines WinForms child validation with a FluentValidation validator for the entity
 * type. Errors are shown through a DXErrorProvider bound to the entity.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using TormeRa.Common;
using TormeRa.Common.Validation;
using TormeRa.Controls;
using TormeRa.Utils;
using TormeRa.Utils.Validation;

using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;

using FluentValidation;
using FluentValidation.Results;
using TormeRa.Authorization;
using TormeRa.ConfigModel;

namespace TormeRa.Editors {
    public abstract class BaseEditorControl<TEntityType, TKeyType> : ObservableControl, IValidatable where TEntityType : Entity<TKeyType> {
        private TEntityType _currentItem;
        private IContainer components;
        protected Session _currentSession;
        protected DXErrorProvider _errorProvider;

        protected BaseEditorControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the result of the application-wide authorization check for the given claim at
        /// the given level.
        /// </summary>
        protected bool CheckAutorizzazione(SuiteClaim claim, ClaimLevel livello) {
            return SuiteApp.Auth.Check(claim, livello);
        }

        public TEntityType CurrentItem {
            get { return _currentItem; }
            // Every assignment rebinds, even when the same item is set again; a null item leaves
            // no session and disables the editor.
            set {
                _currentItem = value;

                _currentSession = _currentItem != null ? _currentItem.Session : null;
                BindControl();
            }
        }

        /// <summary>
        /// True only while BindControl runs, so change handlers can read it to tell binding-driven
        /// updates from user edits.
        /// </summary>
        public bool BindingInProgress { get; private set; }

        /// <summary>
        /// Returns null when no item is loaded. Otherwise it first runs the control's own
        /// validation and its children's, so control-level errors get raised, then returns the
        /// FluentValidation result for the entity.
        /// </summary>
        public ValidationResult GetValidationResult() {
            if (CurrentItem != null) {
                base.Validate();
                this.ValidateChildren();
                IValidator validator = ValidatorFactory.Current.GetValidator<TEntityType>();
                return validator.Validate(CurrentItem);
            }
            return null;
        }

        public event EventHandler BindCompleted;

        /// <summary>
        /// Selects the first control the error provider reports as having an error and returns
        /// true; returns false when no control has one.
        /// </summary>
        public virtual bool FocusFirstError() {
            var control = _errorProvider.GetControlsWithError().FirstOrDefault();
            if (control != null) {
                control.Select();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Old bindings are cleared before the new item is bound. The error provider is pointed at
        /// the item, or at null, before UpdateBinding, so shown errors match the new entity.
        /// BindCompleted fires after the flag is reset, with null event args.
        /// </summary>
        private void BindControl() {
            BindingInProgress = true;
            ClearBindings();
            _errorProvider.DataSource = CurrentItem;

            if (CurrentItem != null) {
                BindToItem(CurrentItem);
                EnableControl(true);
                this._errorProvider.UpdateBinding();
            } else {
                EnableControl(false);
            }

            BindingInProgress = false;

            if (BindCompleted != null) {
                BindCompleted(this, null);
            }
        }

        protected abstract void ClearBindings();

        protected abstract void BindToItem(TEntityType item);

        protected abstract void EnableControl(bool isEnabled);

        private void InitializeComponent() {
            this.components = new Container();
            this._errorProvider = new DXErrorProvider(this.components);
            ((ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();

            this._errorProvider.ContainerControl = this;
            this.Name = "BaseEditorControl";
            ((ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to control events; it blanks the
        /// error shown next to the sender when the sender is a control.
        /// </summary>
        protected void clearError(object sender, EventArgs e) {
            if (sender is Control ctrl) {
                _errorProvider.SetError(ctrl, string.Empty);
            }
        }

        /// <summary>
        /// Does nothing without an item; otherwise copies the Id to the clipboard and shows it
        /// together with the control's type name.
        /// </summary>
        private void ShowId() {
            if (CurrentItem == null) {
                return;
            }
            Clipboard.SetText(CurrentItem.Id.ToString());
            Msg.Information("{0}\nID = {1} (copiato negli appunti)", GetType().FullName, CurrentItem.Id);
        }

        /// <summary>
        /// The marker sits in Tag only during the EditValue assignment, so a value-changed handler
        /// can check Tag to tell a programmatic set from a user edit.
        /// </summary>
        protected void SetValue(BaseEdit edit, object value) {
            edit.Tag = "SerValue- no EditValueChanged event fired";
            edit.EditValue = value;
            edit.Tag = null;
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {

            // Ctrl+F12 is consumed here to show the Id; every other key goes on to the default
            // processing.
            if (keyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F12)) {
                ShowId();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
