// Stands in for Prism's commands (Prism.Commands: DelegateCommand, DelegateCommand<T>; Prism.Commands.Internals).
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using Prism.Commands.Internals;

namespace Prism.Commands.Internals
{
    /// <summary>Raises an event on the synchronization context its owner was made on.</summary>
    public static class ContextEventRaiser
    {
        public static void Raise(SynchronizationContext context, EventHandler handler, object sender)
        {
            if (handler == null)
                return;
            if (context != null && context != SynchronizationContext.Current)
                context.Post(_ => handler(sender, EventArgs.Empty), null);
            else
                handler(sender, EventArgs.Empty);
        }
    }
}

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

        protected virtual void OnCanExecuteChanged() => ContextEventRaiser.Raise(_context, CanExecuteChanged, this);

        bool ICommand.CanExecute(object parameter) => CanExecuteParameter(parameter);

        void ICommand.Execute(object parameter) => ExecuteParameter(parameter);

        protected abstract bool CanExecuteParameter(object parameter);

        protected abstract void ExecuteParameter(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute() => _execute();

        public bool CanExecute() => _canExecute();

        protected override bool CanExecuteParameter(object parameter) => CanExecute();

        protected override void ExecuteParameter(object parameter) => Execute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter) => _execute(parameter);

        public bool CanExecute(T parameter) => _canExecute(parameter);

        protected override bool CanExecuteParameter(object parameter) => CanExecute(Convert(parameter));

        protected override void ExecuteParameter(object parameter) => Execute(Convert(parameter));

        // A XAML CommandParameter arrives as a string; it is converted when T is a simple type.
        private static T Convert(object parameter)
        {
            if (parameter == null)
                return default;
            if (parameter is T value)
                return value;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum && parameter is string name)
                return (T)Enum.Parse(target, name, true);
            if (parameter is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return (T)System.Convert.ChangeType(parameter, target, CultureInfo.InvariantCulture);
            return (T)parameter;
        }
    }
}
