/*
 * Provides INotifyPropertyChanged for view models. A notification can be raised with a property
 * name string or with a lambda such as "() => Foo", whose member name is taken from the expression
 * tree.
 */
#region

using System;
using System.ComponentModel;
using System.Linq.Expressions;

using Windows.ReplicationUtility.DomainLayer;

#endregion

namespace Windows.ReplicationUtility.InfrastructureLayer.Adapters
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null reference.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> action)
        {
            this.OnPropertyChanged(GetPropertyName(action));
        }

        public static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            // The cast throws InvalidCastException unless the body is a plain member access. For
            // example "() => this.NextButtonEnabled" yields "NextButtonEnabled", while "() => x +
            // 1" fails.
            var expression = (MemberExpression)action.Body;
            var propertyName = expression.Member.Name;

            return propertyName;
        }
    }
}
