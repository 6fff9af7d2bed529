using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace RenraTec
{
    /// <summary>
    /// Provides a base for implementing properties that raise PropertyChanged
    /// </summary>
    public class ViewModelBase_Lite : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Indicates that one or more property values have been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property whose value changed</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the event to a local first means a handler removed on another thread between
            // the check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets a property's backing field then raises the <see cref="PropertyChanged"/> event,
        /// if, and only if, the value changed.
        /// </summary>
        /// <typeparam name="T">The property's type</typeparam>
        /// <param name="backingField">The backing field for the property</param>
        /// <param name="Value">The new value for the property</param>
        /// <param name="propertyExpression">An expression that provides the property's name</param>
        /// <returns><c>true</c> if the value changed, otherwise <c>false</c></returns>
        protected bool SetProperty<T>(ref T backingField, T Value, Expression<Func<T>> propertyExpression)
        {
            // Uses the type's default equality, so a reference type without an Equals override
            // raises the event for any new instance, even one with equal contents.
            bool changed = !EqualityComparer<T>.Default.Equals(backingField, Value);
            if (changed)
            {
                backingField = Value;
                // The field is assigned before the event is raised, so listeners that read the
                // property see the new value.
                this.RaisePropertyChanged(ExtractPropertyName(propertyExpression));
            }

            return changed;
        }

        private static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a plain property or field access such as () => Name is accepted; a conversion
            // or method call in the lambda throws here.
            var me = propertyExpression.Body as MemberExpression;
            if (me == null)
            {
                throw new ArgumentException("Expression must be a MemberExpression.", "propertyExpression");
            }

            return me.Member.Name;
        }

        public ViewModelBase_Lite()
        {
         }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property whose value changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {

            // Both overloads are virtual, so a derived class can intercept notifications at either
            // level.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        /// <param name="args">The PropertyChangedEventArgs used to notify listeners</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
             if (handler != null)
             
                handler(this, args);
            

        }

        /// <summary>
        /// Nothing is released here; derived classes that hold resources override this.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
