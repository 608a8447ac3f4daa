/*
 * ICommand helpers for the view models. RelayCommand wraps a parameterless action; RelayCommand<T>
 * wraps an action that takes the command parameter cast to T. Each has an optional can-execute
 * function. ViewModelBase adds a bindable IsBackgroundOperator flag.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace AlgoPlugin
{
    #region RelayCommon - Commands

    /// <summary>
    /// RelayCommand is base class used to implement the ViewModeCommand where it provides
    /// view model binding with view based on ICommand interface. 
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        public Func<T, bool> canExecuteMethod;
        Action<T> executeMethod;


        /// <summary>
        /// Starts with an empty handler, so the event is never null.
        /// </summary>
        public event EventHandler CanExecuteChanged = (sender, e) => { };

        public RelayCommand(Action<T> execute) : this(execute, null)
        {

        }

        /// <summary>  
        /// RelayCommand Constructor which intializes the intial vaues which is required during event. 
        /// </summary>
        /// <param name="execute">execute method action</param>
        /// <param name="canExecute">Boolean method</param>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            executeMethod = execute;
            canExecuteMethod = canExecute;
        }

        /// <summary>
        /// (T)parameter is a plain cast. A parameter of another type, or null when T is a value
        /// type, throws instead of being converted. Without a can-execute function, the command can
        /// run whenever it has an action.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (canExecuteMethod != null)
                return canExecuteMethod((T)parameter);

            return executeMethod != null;
        }

        public void Execute(object parameter)
        {
            executeMethod((T)parameter);
        }
    }

    /// <summary>
    /// RelayCommand is base class used to implement the ViewModeCommand where it provides
    /// view model binding with view based on ICommand interface. 
    /// </summary>
    public class RelayCommand : ICommand
    {
        public Action executeMethod;
        public Func<bool> canExecuteMethod;

        public event EventHandler CanExecuteChanged;
        public List<string> _props = new List<string>();
        /// <summary>  
        /// RelayCommand Constructor which intializes the intial vaues which is required during event. 
        /// </summary>
        /// <param name="execute">execute method action</param>
        /// <param name="canExecute">Boolean method</param>
        public RelayCommand(Action execute) : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            executeMethod = execute;
            canExecuteMethod = canExecute;
        }

        /// <summary>
        /// Ignores the parameter. It returns the can-execute function's answer when one is given,
        /// and otherwise true whenever an action is set.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (canExecuteMethod != null)
                return canExecuteMethod();

                return executeMethod != null;
        }

        public void Execute(object parameter)
        {
            executeMethod();
        }
    }
    #endregion RelayCommon - Commands

    public class ViewModelBase : ViewModelOrg
    {
        private bool _BgOperator = false;
        public bool IsBackgroundOperator
        {
            get { return _BgOperator; }
            set
            {
                Set(ref _BgOperator, value);
            }
        }
    }
}
