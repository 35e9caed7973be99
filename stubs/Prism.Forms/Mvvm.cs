// Stands in for Prism's MVVM helpers (Prism.Mvvm: BindableBase, ViewModelLocator) and the http://prismlibrary.com XAML namespace.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Container = Prism.Ioc.Container;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Behaviors")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            onChanged?.Invoke();
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// AutowireViewModel="True" gives a page or view whose BindingContext is not set its view model,
    /// built by the container: the one registered for the view, else &lt;namespace with Views →
    /// ViewModels&gt;.&lt;ViewName&gt;ViewModel from the view's assembly. A page's view model gets
    /// that page's own navigation service.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true && !bindable.IsSet(BindableObject.BindingContextProperty))
                Autowire(bindable);
        }

        private static void Autowire(BindableObject view)
        {
            if (!(PrismApplicationBase.Current?.Container is Container container))
                return;
            var viewModelType = container.ViewModelFor(view.GetType()) ?? ByConvention(view.GetType());
            if (viewModelType == null)
                return;
            view.BindingContext = view is Page page
                ? container.Resolve(viewModelType, (typeof(INavigationService), PageNavigationService.Of(page, container)))
                : container.Resolve(viewModelType);
        }

        private static Type ByConvention(Type viewType)
        {
            var ns = string.Join(".", (viewType.Namespace ?? "").Split('.').Select(s => s == "Views" ? "ViewModels" : s));
            var prefix = (ns.Length > 0 ? ns + "." : "") + viewType.Name;
            return viewType.Assembly.GetType(prefix + "ViewModel")
                ?? (viewType.Name.EndsWith("View") ? viewType.Assembly.GetType(prefix + "Model") : null);
        }
    }
}
