// Stands in for Prism's EventToCommandBehavior (Prism.Behaviors): runs a command when the element raises the named event.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior),
                propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).Rehook((string)o, (string)n));
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));
        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        private VisualElement _element;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>A property path into the event's args whose value becomes the command's parameter.</summary>
        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _element = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            Hook(EventName);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unhook(EventName);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            _element = null;
            base.OnDetachingFrom(bindable);
        }

        protected virtual void OnEventRaised(object sender, object eventArgs)
        {
            var parameter = CommandParameter;
            if (parameter == null && !string.IsNullOrEmpty(EventArgsParameterPath))
            {
                parameter = eventArgs;
                foreach (var name in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(name)?.GetValue(parameter);
            }
            else if (parameter == null)
                parameter = eventArgs;
            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e) => BindingContext = _element?.BindingContext;

        private void Rehook(string oldName, string newName)
        {
            Unhook(oldName);
            Hook(newName);
        }

        private void Hook(string name)
        {
            if (_element == null || string.IsNullOrEmpty(name))
                return;
            var info = _element.GetType().GetRuntimeEvent(name)
                ?? throw new ArgumentException($"EventToCommandBehavior: {_element.GetType().Name} has no event named '{name}'.");
            var method = typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.Instance | BindingFlags.NonPublic);
            _handler = method.CreateDelegate(info.EventHandlerType, this);
            info.AddEventHandler(_element, _handler);
        }

        private void Unhook(string name)
        {
            if (_element == null || _handler == null || string.IsNullOrEmpty(name))
                return;
            _element.GetType().GetRuntimeEvent(name)?.RemoveEventHandler(_element, _handler);
            _handler = null;
        }
    }
}
