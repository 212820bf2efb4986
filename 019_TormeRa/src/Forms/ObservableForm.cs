/*
 * Gives forms the INotifyPropertyChanged pattern. A property setter calls SetProperty, which
 * stores the value and raises PropertyChanged only when the value differs. The property name comes
 * from CallerMemberName or from a lambda read by ObservableHelper. Disposables handed to
 * AddDisposable are kept in a list that Dispose(true) empties before the base form is disposed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;

namespace TormeRa.Forms
{
    /// <summary>
    /// Form whose properties notify their changes (as TormeRa.Common.Observable does), so controls
    /// can be data-bound to the form itself; subscriptions handed to AddDisposable end with the form.
    /// </summary>
    public class ObservableForm : XtraForm, INotifyPropertyChanged
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Equality uses EqualityComparer&lt;T&gt;.Default. When the value is unchanged it returns
        /// false and raises nothing.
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
            // Null is ignored, so a call that may return null can be passed straight in.
            if (disposable != null)
                _disposables.Add(disposable);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposed in the order they were added. Clearing the list keeps a second Dispose
                // from disposing them again.
                foreach (var d in _disposables)
                    d.Dispose();
                _disposables.Clear();
            }
            base.Dispose(disposing);
        }
    }

    internal static class ObservableHelper
    {
        /// <summary>Name of the member in a lambda such as () => this.Firma.</summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            // When the lambda's value is converted to T, a Convert node wraps the member, as with
            // an int property read through Func<object>, so that node is peeled off first. Only
            // the last member counts: () => a.B.C gives "C", and a method call throws.
            var body = property.Body is UnaryExpression u ? u.Operand : property.Body;
            if (body is MemberExpression m)
                return m.Member.Name;
            throw new ArgumentException("The expression does not name a property", nameof(property));
        }
    }
}
