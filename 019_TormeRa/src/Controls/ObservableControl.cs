/*
 * Base user control that raises PropertyChanged through SetProperty and NotifyPropertyChanged, and
 * that disposes, together with itself, every IDisposable registered through AddDisposable.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;
using TormeRa.Forms;

namespace TormeRa.Controls
{
    /// <summary>
    /// User control whose properties notify their changes (as ObservableForm does);
    /// subscriptions handed to AddDisposable end with the control.
    /// </summary>
    public class ObservableControl : XtraUserControl, INotifyPropertyChanged
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and raises nothing when the new value equals the current one under the
        /// type's default comparer; when propertyName is omitted, the caller's member name fills
        /// it.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected string GetPropertyName<T>(Expression<Func<T>> property) => ObservableHelper.GetPropertyName(property);

        protected void AddDisposable(IDisposable disposable)
        {
            // Null is ignored, so the result of an optional subscription can be passed in
            // directly.
            if (disposable != null)
                _disposables.Add(disposable);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Items are disposed in registration order, and only when disposing is true;
                // clearing the list afterwards keeps a repeated Dispose from disposing them again.
                foreach (var d in _disposables)
                    d.Dispose();
                _disposables.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
