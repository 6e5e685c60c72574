/*
 * Base for MVVM commands with a typed parameter: WPF's object-based ICommand calls go through
 * RelayCommand<T>.TryParse to become T, then are forwarded to the typed overloads that subclasses
 * implement.
 */
using System;
using System.Windows.Input;
using CommandSupport;

// ReSharper disable once CheckNamespace
namespace RalviNix.RevitBox.Mvvm {
    public abstract class AbstractCommand<T> : IParameterizedCommand<T>, ICommand {
        #region ICommand Members

        public abstract void Execute(T argument);

        public virtual bool CanExecute(T parameter) {
            return true;
        }

        public bool CanExecute(object parameter) {
            // When parsing fails, TypeCheckFail is called, and the typed overload runs only if
            // that call returns.
            if (!RelayCommand<T>.TryParse(parameter, out var typedParameter)) RelayCommand<T>.TypeCheckFail(parameter);
            return CanExecute(typedParameter);
        }

        public void Execute(object parameter) {
            if (!RelayCommand<T>.TryParse(parameter, out var typedParameter)) RelayCommand<T>.TypeCheckFail(parameter);
            Execute(typedParameter);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Call this when CanExecute's answer may have changed so bound controls ask again; with no
        /// subscribers the null check makes it do nothing.
        /// </summary>
        public void NotifyCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        #endregion
    }
}
