/*
 * Turns INotifyPropertyChanged notifications into Rx observables, either as raw event patterns or
 * as a stream of one property's values. GetPropertyValues picks the property name out of a lambda,
 * keeps only matching change events and reads the current value through the compiled lambda each
 * time. The Subscribe overloads wrap GetPropertyValues so callers pass plain delegates, and
 * disposing the returned IDisposable removes the PropertyChanged handler.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;

namespace TormeRa.Extensions {
    public static class NotifyPropertyChangeReactiveExtensions {
        public static IObservable<TProperty> GetPropertyValues<TNotifier, TProperty>(this TNotifier notifier,
            Expression<Func<TNotifier, TProperty>> propertyAccessor, bool startWithCurrent = false)
            where TNotifier : INotifyPropertyChanged 
        {
            // The lambda body must be a direct member access such as x => x.Name; anything else,
            // for example x => x.Count with TProperty object, whose body is wrapped in a Convert,
            // throws InvalidCastException here.
            var memberExpression = (MemberExpression) propertyAccessor.Body;

            var name = memberExpression.Member.Name;
            // Compiled once per call, then reused for every event rather than reading the value
            // from the event args.
            var reader = propertyAccessor.Compile();

            // The handler is attached when a subscriber subscribes and detached when that
            // subscription is disposed; each subscriber gets its own handler.
            var events =
            Observable
                .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => (sender, args) => h(sender, args),
                    x => notifier.PropertyChanged += x,
                    x => notifier.PropertyChanged -= x);

            // The name must match exactly, so a PropertyChanged raised with a null or empty name,
            // meaning all properties, yields no value here.
            var newValues = events.Where(p => p.EventArgs.PropertyName == name)
                .Select(p => reader(notifier));

            if (!startWithCurrent) return newValues;
            // Defer reads the current value at subscribe time rather than when this method runs,
            // then Concat switches to later changes.
            return Observable.Defer(() => Observable.Return(reader(notifier)).Concat(newValues));
        }

        public static IObservable<EventPattern<PropertyChangedEventArgs>> GetPropertyChangedEvents(
            this INotifyPropertyChanged source) {
            return
                Observable
                    .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                        h => (sender, args) => h(sender, args),
                        x => source.PropertyChanged += x,
                        x => source.PropertyChanged -= x);
        }

        /// <summary>
        /// Exceptions thrown by the property getter while reading a new value end the stream
        /// through OnError, which only the onException overloads handle.
        /// </summary>
        public static IDisposable Subscribe<TSource, TValue>(this TSource source, Expression<Func<TSource, TValue>> property, Action<TValue> observer, bool startWithCurrent = false) where TSource : INotifyPropertyChanged {
            return source.GetPropertyValues(property, startWithCurrent).Subscribe(observer);
        }

        public static IDisposable Subscribe<TSource, TValue>(this TSource source,
            Expression<Func<TSource, TValue>> property, Action<TValue> observer, Action onCompleted, bool startWithCurrent = false) where TSource : INotifyPropertyChanged {
            return source.GetPropertyValues(property, startWithCurrent).Subscribe(observer, onCompleted);
        }

        public static IDisposable Subscribe<TSource, TValue>(this TSource source,
            Expression<Func<TSource, TValue>> property, Action<TValue> observer, Action<Exception> onException, bool startWithCurrent = false) where TSource : INotifyPropertyChanged {
            return source.GetPropertyValues(property, startWithCurrent).Subscribe(observer, onException);
        }

        public static IDisposable Subscribe<TSource, TValue>(this TSource source,
            Expression<Func<TSource, TValue>> property, Action<TValue> observer, Action<Exception> onException, Action onCompleted, bool startWithCurrent = false) where TSource : INotifyPropertyChanged {
            return source.GetPropertyValues(property, startWithCurrent).Subscribe(observer, onException, onCompleted);
        }
    }
}
