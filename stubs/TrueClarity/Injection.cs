// Stand-in for the TrueClarity dependency injector, storage and event broker, which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using TrueClarity.Extensibility.Data;
using TrueClarity.Extensibility.Data.Contracts;

namespace TrueClarity.Extensibility.ComponentModel
{
    internal class Injector : IDependencyInjector
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Locator _locator;

        public Injector(Locator locator)
        {
            _locator = locator;
        }

        public void Decorate(object instance, Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Members))
                {
                    if (field.IsDefined(typeof(LocatorAttribute), true))
                    {
                        field.SetValue(instance, _locator.Get(field.FieldType));
                    }
                    var storage = (StorageAttribute)field.GetCustomAttributes(typeof(StorageAttribute), true).FirstOrDefault();
                    if (storage != null)
                    {
                        field.SetValue(instance, _locator.Storage.Get(field.FieldType));
                        if (!string.IsNullOrEmpty(storage.EventDependency))
                            _locator.Storage.AddDependency(instance, field, storage.EventDependency);
                    }
                }
            }
            _locator.Broker.Subscribe(instance);
        }

        public void Dispose(object instance, Type type)
        {
            _locator.Broker.Unsubscribe(instance);
            _locator.Storage.RemoveDependencies(instance);
        }

        public object Create(Type type)
        {
            var instance = Activator.CreateInstance(type);
            Decorate(instance, type);
            return instance;
        }
    }

    internal class EventBroker : IEventBroker
    {
        private readonly List<KeyValuePair<object, MethodInfo>> _subscriptions = new List<KeyValuePair<object, MethodInfo>>();
        internal event Action<string> Raised;

        public void Subscribe(object instance)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Any(s => ReferenceEquals(s.Key, instance)))
                    return;
                for (var t = instance.GetType(); t != null; t = t.BaseType)
                    foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (method.IsDefined(typeof(EventAttribute), true))
                            _subscriptions.Add(new KeyValuePair<object, MethodInfo>(instance, method));
            }
        }

        public void Unsubscribe(object instance)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => ReferenceEquals(s.Key, instance));
        }

        public void Raise(string eventName, object sender, EventArgs e)
        {
            List<KeyValuePair<object, MethodInfo>> listeners;
            lock (_subscriptions)
                listeners = _subscriptions.Where(s => ((EventAttribute)s.Value.GetCustomAttributes(typeof(EventAttribute), true)[0]).Name == eventName).ToList();
            foreach (var listener in listeners)
            {
                var argsType = listener.Value.GetParameters()[1].ParameterType;
                object args = e;
                if (!argsType.IsInstanceOfType(e))
                    args = Activator.CreateInstance(argsType, e);
                listener.Value.Invoke(listener.Key, new[] { sender, args });
            }
            if (Raised != null)
                Raised(eventName);
        }
    }

    internal class Storage : IStorage
    {
        private const string ItemsKey = "TrueClarity.Storage";
        private readonly Injector _injector;
        private readonly Dictionary<Type, IStorageActivator> _activators;
        private readonly List<Tuple<WeakReference, FieldInfo, string>> _dependencies = new List<Tuple<WeakReference, FieldInfo, string>>();

        public Storage(Injector injector, EventBroker broker, Dictionary<Type, Type> activators)
        {
            _injector = injector;
            _activators = activators.ToDictionary(a => a.Key, a => (IStorageActivator)Activator.CreateInstance(a.Value));
            foreach (var activator in _activators.Values)
                broker.Subscribe(activator);
            broker.Raised += Refresh;
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        /// <summary>In a new request, the fields that depend on an event take this request's values.</summary>
        internal void BeginRequest()
        {
            var items = HttpContext.Current == null ? null : HttpContext.Current.Items;
            if (items != null && !items.Contains(ItemsKey))
            {
                items[ItemsKey] = true;
                Refresh(null);
            }
        }

        internal object Get(Type type)
        {
            BeginRequest();
            var items = HttpContext.Current == null ? null : HttpContext.Current.Items;
            var key = ItemsKey + type.FullName;
            if (items != null && items.Contains(key))
                return items[key];
            var value = Activate(type);
            if (items != null)
                items[key] = value;
            return value;
        }

        private object Activate(Type type)
        {
            IStorageActivator activator;
            if (!_activators.TryGetValue(type, out activator))
                throw new InvalidOperationException(string.Format("No storage activator is registered for {0}.", type.FullName));
            lock (activator)
            {
                _injector.Decorate(activator, activator.GetType());
                return Locator.Invoke(typeof(IStorageActivator).GetMethod("Get").MakeGenericMethod(type), activator);
            }
        }

        internal void AddDependency(object instance, FieldInfo field, string eventName)
        {
            lock (_dependencies)
            {
                _dependencies.RemoveAll(d => ReferenceEquals(d.Item1.Target, instance) && d.Item2 == field);
                _dependencies.Add(Tuple.Create(new WeakReference(instance), field, eventName));
            }
        }

        internal void RemoveDependencies(object instance)
        {
            lock (_dependencies)
                _dependencies.RemoveAll(d => ReferenceEquals(d.Item1.Target, instance));
        }

        /// <summary>Activates afresh what depends on the event (any event: null), and hands it to the fields that depend on it.</summary>
        private void Refresh(string eventName)
        {
            List<Tuple<WeakReference, FieldInfo, string>> dependent;
            lock (_dependencies)
            {
                _dependencies.RemoveAll(d => !d.Item1.IsAlive);
                dependent = _dependencies.Where(d => eventName == null || d.Item3 == eventName).ToList();
            }
            if (HttpContext.Current != null)
                foreach (var type in dependent.Select(d => d.Item2.FieldType).Distinct())
                    HttpContext.Current.Items.Remove(ItemsKey + type.FullName);
            foreach (var d in dependent)
            {
                var instance = d.Item1.Target;
                if (instance != null)
                    d.Item2.SetValue(instance, Get(d.Item2.FieldType));
            }
        }
    }
}
