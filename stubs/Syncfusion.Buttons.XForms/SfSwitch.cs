// Stands in for Syncfusion.XForms.Buttons.SfSwitch: a switch that a tap turns on and off, going to the visual state "On" or "Off"; nothing is drawn.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum VisualType
    {
        Default
    }

    public class SfSwitch : View
    {
        public static readonly BindableProperty IsOnProperty = BindableProperty.Create(
            nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay, propertyChanged: OnIsOnChanged);

        // Set by the "On" and "Off" visual states; what the track would look like.
        public static readonly BindableProperty SwitchSettingsProperty = BindableProperty.Create(
            nameof(SwitchSettings), typeof(object), typeof(SfSwitch), null);

        public SfSwitch()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Toggle();
            GestureRecognizers.Add(tap);
        }

        // Raised whenever IsOn changes, by a tap, from code or through a binding.
        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public object SwitchSettings
        {
            get => GetValue(SwitchSettingsProperty);
            set => SetValue(SwitchSettingsProperty, value);
        }

        public VisualType VisualType { get; set; }

        // What a tap does; the phone may call it directly.
        public void Toggle()
        {
            if (IsEnabled) IsOn = IsOn != true;
        }

        // The visual states are in place once the switch is in its page.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            GoToState();
        }

        static void OnIsOnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var toggle = (SfSwitch)bindable;
            toggle.GoToState();
            toggle.StateChanged?.Invoke(toggle, new SwitchStateChangedEventArgs());
        }

        void GoToState() => VisualStateManager.GoToState(this, IsOn == true ? "On" : "Off");
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        internal SwitchStateChangedEventArgs()
        {
        }
    }

    // The look of the track in one state (OnState or OffState); nothing is drawn.
    public class CupertinoSwitchSettings<T>
    {
        public Color TrackColor { get; set; } = Color.Default;
    }

    public class OnState
    {
    }

    public class OffState
    {
    }
}
