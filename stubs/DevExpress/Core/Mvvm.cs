/*
 * Stand-in for DevExpress MVVM (DevExpress.Mvvm): a view-model base keeping property values by
 * name, a command taking a typed parameter, and the data-annotation attribute the plug-ins put on
 * property-grid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Keeps each property's value under the property's name, as the expression naming it gives.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static string NameOf<T>(Expression<Func<T>> expression)
        {
            return ((MemberExpression)expression.Body).Member.Name;
        }

        /// <summary>
        /// The stored value, or default(T) when none was set.
        /// </summary>
        protected T GetProperty<T>(Expression<Func<T>> expression)
        {
            return values.TryGetValue(NameOf(expression), out object value) ? (T)value : default(T);
        }

        /// <summary>
        /// Stores the value; false when it equals the stored one. A change is announced.
        /// </summary>
        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            string name = NameOf(expression);
            if (values.TryGetValue(name, out object old) && EqualityComparer<T>.Default.Equals((T)old, value))
                return false;
            values[name] = value;
            RaisePropertyChanged(name);
            return true;
        }
    }

    /// <summary>
    /// A command running an action with its parameter as T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public DelegateCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute(parameter is T t ? t : default(T));
        }
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// The numeric edit mask a property is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NumericMaskAttribute : Attribute
    {
        public string Mask { get; set; }
    }
}
