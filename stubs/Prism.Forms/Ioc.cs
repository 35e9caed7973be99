// Stands in for Prism's container abstraction (Prism.Ioc) and the DryIoc container behind it: a small reflection container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        /// <summary>Resolves <paramref name="type"/>, giving its constructor these instances for parameters of these types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
        bool IsRegistered(Type type);
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static T Resolve<T>(this IContainerProvider provider, params (Type Type, object Instance)[] parameters) =>
            (T)provider.Resolve(typeof(T), parameters);
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry Register<T>(this IContainerRegistry registry) => registry.Register(typeof(T), typeof(T));

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) =>
            registry.RegisterSingleton(typeof(T), typeof(T));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);

        public static bool IsRegistered<T>(this IContainerRegistry registry) => registry.IsRegistered(typeof(T));

        /// <summary>Makes <typeparamref name="TView"/> a navigation target under <paramref name="name"/> (default: the type's name).</summary>
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null)
            where TView : Page
        {
            Container.Of(registry).RegisterView(typeof(TView), null, name);
            return registry;
        }

        /// <summary>As RegisterForNavigation&lt;TView&gt;, with the view model its pages get.</summary>
        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null)
            where TView : Page where TViewModel : class
        {
            Container.Of(registry).RegisterView(typeof(TView), typeof(TViewModel), name);
            return registry;
        }
    }

    /// <summary>
    /// Type mappings (transient or singleton) and instances; an unregistered concrete class is built
    /// with its greediest constructor whose parameters can all be resolved. Also holds the pages
    /// registered for navigation.
    /// </summary>
    internal sealed class Container : IContainerRegistry, IContainerProvider
    {
        private sealed class Registration
        {
            public Type To;
            public bool Singleton;
            public object Instance;
        }

        private static readonly (Type, object)[] None = new (Type, object)[0];
        [ThreadStatic]
        private static HashSet<Type> _building;
        private readonly object _gate = new object();
        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        private readonly Dictionary<string, (Type View, Type ViewModel)> _views = new Dictionary<string, (Type, Type)>();
        private readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();

        internal static Container Of(IContainerRegistry registry) =>
            registry as Container ?? throw new NotSupportedException("This registry does not hold navigation pages.");

        public IContainerRegistry Register(Type from, Type to) => Add(from, new Registration { To = to });

        public IContainerRegistry RegisterSingleton(Type from, Type to) => Add(from, new Registration { To = to, Singleton = true });

        public IContainerRegistry RegisterInstance(Type type, object instance) =>
            Add(type, new Registration { To = instance?.GetType() ?? type, Singleton = true, Instance = instance });

        public bool IsRegistered(Type type)
        {
            lock (_gate)
                return _registrations.ContainsKey(type);
        }

        internal void RegisterView(Type view, Type viewModel, string name)
        {
            lock (_gate)
            {
                _views[name ?? view.Name] = (view, viewModel);
                if (viewModel != null)
                    _viewModels[view] = viewModel;
            }
        }

        internal bool TryGetView(string name, out (Type View, Type ViewModel) registration)
        {
            lock (_gate)
                return _views.TryGetValue(name, out registration);
        }

        internal Type ViewModelFor(Type view)
        {
            lock (_gate)
                return _viewModels.TryGetValue(view, out var viewModel) ? viewModel : null;
        }

        public object Resolve(Type type) => Resolve(type, None);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            foreach (var (overrideType, instance) in parameters ?? None)
                if (overrideType == type)
                    return instance;
            var registration = Find(type);
            if (registration == null)
                return IsBuildable(type)
                    ? Build(type, parameters)
                    : throw new InvalidOperationException($"Unable to resolve {type.FullName}: it is not registered and is not a concrete class.");
            if (!registration.Singleton)
                return Build(registration.To, parameters);
            lock (registration)
                return registration.Instance ??= Build(registration.To, parameters);
        }

        private Registration Find(Type type)
        {
            lock (_gate)
                return _registrations.TryGetValue(type, out var registration) ? registration : null;
        }

        private IContainerRegistry Add(Type type, Registration registration)
        {
            lock (_gate)
                _registrations[type] = registration;
            return this;
        }

        private static bool IsBuildable(Type type) =>
            type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
            && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructors().Length > 0;

        private bool CanResolve(ParameterInfo parameter, (Type Type, object Instance)[] overrides) =>
            parameter.HasDefaultValue || overrides.Any(o => o.Type == parameter.ParameterType)
            || IsRegistered(parameter.ParameterType) || IsBuildable(parameter.ParameterType);

        // The overrides reach the built type's own constructor parameters, not deeper dependencies.
        private object Build(Type type, (Type Type, object Instance)[] overrides)
        {
            overrides ??= None;
            _building ??= new HashSet<Type>();
            if (!_building.Add(type))
                throw new InvalidOperationException($"Unable to resolve {type.FullName}: it depends on itself.");
            try
            {
                var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToList();
                if (constructors.Count == 0)
                    throw new InvalidOperationException($"Unable to resolve {type.FullName}: it has no public constructor.");
                var constructor = constructors.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p, overrides))) ?? constructors[0];
                object[] arguments;
                try
                {
                    arguments = constructor.GetParameters().Select(p =>
                    {
                        foreach (var (overrideType, instance) in overrides)
                            if (overrideType == p.ParameterType)
                                return instance;
                        if (p.HasDefaultValue && !IsRegistered(p.ParameterType) && !IsBuildable(p.ParameterType))
                            return p.DefaultValue;
                        return Resolve(p.ParameterType);
                    }).ToArray();
                }
                catch (InvalidOperationException e) when (e.Message.StartsWith("Unable to "))
                {
                    throw new InvalidOperationException($"Unable to build {type.FullName}: {e.Message}", e);
                }
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            finally
            {
                _building.Remove(type);
            }
        }
    }
}
