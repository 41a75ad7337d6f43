/*
 * An ICommand that forwards Execute and CanExecute to delegates given at construction. Each
 * constructor picks an execute form, with or without the command parameter, and a predicate form,
 * with or without it, and records the choice in PIExecuteWithArgs and PICanExecuteWithArgs; the
 * two ICommand methods dispatch on those flags. CanExecuteChanged fires only when UpdateCanExecute
 * is called.
 */
using System;
using System.Windows.Input;

namespace ObraTec.MVVMPatterns
{
    public class MVVMRelayCommand : IMVVMRelayCommand, ICommand
    {
        //Command interface "Execute" sans argument
        readonly Action PIExecute;

        private readonly System.Func<bool> PICanExecute;

        private readonly bool PIExecuteWithArgs;
        private readonly bool PICanExecuteWithArgs;
        private readonly Func<object,bool>          PICanExecuteArgs;
        private readonly Action<object>             PIExecuteArgs;

        //Implementation
        public MVVMRelayCommand(Action execute)
        {
            // The single-delegate constructors do not check execute for null. With a null execute,
            // Execute does nothing, and CanExecute returns true because no predicate is set.
            this.PIExecute          = execute;
            this.PIExecuteArgs      = null;
            
            this.PICanExecute       = null;
            this.PICanExecuteArgs   = null;
        }

        //Implementation
        public MVVMRelayCommand(Action<object> execute)
        {
            this.PIExecute          = null;
            this.PIExecuteArgs      = execute;

            this.PICanExecute       = null;
            this.PICanExecuteArgs   = null;
            this.PIExecuteWithArgs = true;
        }

        //Implementation Surchargée
        public MVVMRelayCommand(Action execute, Func<bool> canExecute)
        {
            // The two-argument constructors reject a null execute. A null canExecute is allowed
            // and makes CanExecute return true.
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.PIExecute = execute;
            this.PICanExecute = canExecute;
        }

        /// <summary>
        /// A parameterless execute paired with a parameter-aware predicate: the command parameter
        /// reaches canExecute but Execute drops it.
        /// </summary>
        public MVVMRelayCommand(Action execute, Func<object,bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.PIExecute        = execute;
            this.PICanExecuteArgs = canExecute;
            this.PICanExecuteWithArgs = true;
        }

        public MVVMRelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.PIExecuteArgs      = execute;
            this.PICanExecute        = canExecute;
            this.PIExecuteWithArgs = true;
        }

        public MVVMRelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.PIExecuteArgs        = execute;
            this.PICanExecuteArgs = canExecute;
            this.PIExecuteWithArgs = true;
            this.PICanExecuteWithArgs = true;

        }


        public event EventHandler CanExecuteChanged;

        #region "ICommand" interface

        /// <summary>
        /// The flag, not which field happens to be set, chooses the predicate. When
        /// PICanExecuteWithArgs is true the parameter is passed on, otherwise it is ignored. A
        /// missing predicate leaves the command always enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (this.PICanExecuteWithArgs)
                return this.PICanExecuteArgs == null ? true : PICanExecuteArgs(parameter);
            else
                return this.PICanExecute == null ? true : PICanExecute();
        }

        public void Execute(object parameter)
        {
            if (this.PIExecuteWithArgs)
            {
                if (this.PIExecuteArgs != null)
                    this.PIExecuteArgs(parameter);
            }
            else
            {
                if (this.PIExecute != null)
                    this.PIExecute();
            }
        }

        #endregion

        /// <summary>
        /// Raises CanExecuteChanged so bound controls query CanExecute again. Callers invoke it
        /// after the state read by the predicate changes.
        /// </summary>
        public void UpdateCanExecute()
        {
            if (this.CanExecuteChanged != null)
                this.CanExecuteChanged(this, new EventArgs());
        }
    }
}
