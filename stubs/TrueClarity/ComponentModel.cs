// Stand-in for the TrueClarity component model (TrueClarity.Extensibility.ComponentModel), which can't be had here.
// Registrations are read from the host's config file, section "componentModel":
//   <add contract="interface or stored type" type="factory, service class or storage activator" lease="optional lease" />
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using TrueClarity.Extensibility.Data.Contracts;

namespace TrueClarity.Extensibility.ComponentModel
{
    public static class ComponentLocator
    {
        private static readonly Lazy<Locator> _locator = new Lazy<Locator>(() => new Locator());

        public static IComponentLocator Get()
        {
            return _locator.Value;
        }

        public static T Get<T>()
        {
            return Get().Get<T>();
        }
    }

    public static class ServiceLocator
    {
        public static T Get<T>()
        {
            return ComponentLocator.Get<IServiceLocator>().Get<T>();
        }

        public static T GetService<T>()
        {
            return Get<T>();
        }
    }

    public static class TypeActivator
    {
        public static object Create(Type type)
        {
            return Activator.CreateInstance(type);
        }

        public static Type FindType(string typeName, bool throwOnError)
        {
            return Type.GetType(typeName, throwOnError);
        }
    }

    public class RegistrationElement : ConfigurationElement
    {
        [ConfigurationProperty("contract", IsRequired = true, IsKey = true)]
        public string Contract { get { return (string)this["contract"]; } }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type { get { return (string)this["type"]; } }

        [ConfigurationProperty("lease")]
        public string Lease { get { return (string)this["lease"]; } }
    }

    public class RegistrationCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new RegistrationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RegistrationElement)element).Contract;
        }
    }

    public class ComponentModelSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public RegistrationCollection Registrations { get { return (RegistrationCollection)this[""]; } }
    }

    internal class ComponentConfiguration : IComponentConfiguration
    {
        public T GetSection<T>(string path, bool required) where T : class
        {
            var section = ConfigurationManager.GetSection(path) as T;
            if (section == null && required)
            {
                throw new ConfigurationErrorsException(string.Format("The required configuration section '{0}' of type {1} is missing.", path, typeof(T).Name));
            }
            return section;
        }
    }

    internal class Locator : IComponentLocator, IServiceLocator
    {
        private readonly Dictionary<Type, Type> _factories = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Type> _leases = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Type> _services = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _components = new Dictionary<Type, object>();
        internal readonly EventBroker Broker = new EventBroker();
        internal readonly Injector Injector;
        internal readonly Storage Storage;

        public Locator()
        {
            Injector = new Injector(this);
            var activators = new Dictionary<Type, Type>();
            var section = ConfigurationManager.GetSection("componentModel") as ComponentModelSection;
            foreach (RegistrationElement registration in section == null ? new RegistrationCollection() : section.Registrations)
            {
                var contract = System.Type.GetType(registration.Contract, true);
                var type = System.Type.GetType(registration.Type, true);
                if (typeof(IStorageActivator).IsAssignableFrom(type))
                    activators[contract] = type;
                else if (type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IComponentFactory<>)))
                    _factories[contract] = type;
                else
                    _services[contract] = type;
                if (!string.IsNullOrEmpty(registration.Lease))
                    _leases[contract] = System.Type.GetType(registration.Lease, true);
            }
            Storage = new Storage(Injector, Broker, activators);
        }

        T IComponentLocator.Get<T>()
        {
            return (T)Get(typeof(T));
        }

        T IServiceLocator.Get<T>()
        {
            return (T)GetService(typeof(T));
        }

        internal object Get(Type type)
        {
            Storage.BeginRequest();
            if (type.IsInstanceOfType(this))
                return this;
            if (type == typeof(IDependencyInjector))
                return Injector;
            if (type == typeof(IStorage))
                return Storage;
            if (type == typeof(IEventBroker))
                return Broker;
            if (_services.ContainsKey(type))
                return GetService(type);
            return GetComponent(type);
        }

        private object GetComponent(Type type)
        {
            object component;
            lock (_components)
            {
                if (_components.TryGetValue(type, out component))
                    return component;
                Type factoryType;
                if (!_factories.TryGetValue(type, out factoryType))
                    throw new InvalidOperationException(string.Format("No component factory is registered for {0}.", type.FullName));
                var factory = Activator.CreateInstance(factoryType);
                var consumer = factory as IComponentConfigurationConsumer;
                if (consumer != null)
                    consumer.SetConfiguration(new ComponentConfiguration());
                component = Invoke(typeof(IComponentFactory<>).MakeGenericType(type).GetMethod("Create"), factory);
                var locatorConsumer = component as IComponentLocatorConsumer;
                if (locatorConsumer != null)
                    locatorConsumer.SetComponentLocator(this);
                _components[type] = component;
            }
            Type leaseType;
            if (_leases.TryGetValue(type, out leaseType))
                ((ComponentLocatorLease.ILeaseReady)Activator.CreateInstance(leaseType)).NotifyReady();
            return component;
        }

        /// <summary>Invokes a method found by reflection, throwing what the method throws.</summary>
        internal static object Invoke(MethodInfo method, object target)
        {
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal object GetService(Type type)
        {
            Type implementation;
            if (!_services.TryGetValue(type, out implementation))
                throw new InvalidOperationException(string.Format("No service is registered for {0}.", type.FullName));
            return Injector.Create(implementation);
        }
    }
}

namespace TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease
{
    internal interface ILeaseReady
    {
        void NotifyReady();
    }

    /// <summary>Leases a component from the component locator.</summary>
    public abstract class Default<TComponent> : IComponentLease<TComponent>, ILeaseReady
    {
        TComponent IComponentLease<TComponent>.Get()
        {
            return ComponentLocator.Get<TComponent>();
        }

        /// <summary>Called once the leased component is there.</summary>
        protected virtual void Ready()
        {
        }

        void ILeaseReady.NotifyReady()
        {
            Ready();
        }
    }
}
