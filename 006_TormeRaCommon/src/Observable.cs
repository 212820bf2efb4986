/*
 * Derived classes route property setters through SetProperty. SetProperty compares the new value
 * using the type's default equality comparer, stores it, and raises PropertyChanged with the
 * calling property's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TormeRa.Common
{
    /// <summary>
    /// Raises PropertyChanged when a property set through SetProperty gets a different value.
    /// </summary>
    public class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value returns false and raises nothing, so two-way bindings echoing the
            // same value back stop here.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising the event harmless when nobody is
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
