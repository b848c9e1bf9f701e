// Stand-in for the TrueClarity component model contracts (TrueClarity.Extensibility.*), which can't be had here.
using System;

namespace TrueClarity.Extensibility.ComponentModel.Contracts
{
    public interface IComponentLocator
    {
        T Get<T>();
    }

    public interface IServiceLocator
    {
        T Get<T>();
    }

    public interface IDependencyInjector
    {
        void Decorate(object instance, Type type);
        void Dispose(object instance, Type type);
        object Create(Type type);
    }

    public interface IComponentConfiguration
    {
        T GetSection<T>(string path, bool required) where T : class;
    }

    public interface IComponentConfigurationConsumer
    {
        void SetConfiguration(IComponentConfiguration configuration);
    }

    public interface IComponentFactory<TComponent>
    {
        TComponent Create();
    }

    /// <summary>A component that is handed the locator that created it.</summary>
    public interface IComponentLocatorConsumer
    {
        void SetComponentLocator(IComponentLocator locator);
    }

    public interface IComponentLease<TComponent>
    {
        TComponent Get();
    }

    public interface IEventBroker
    {
        void Raise(string eventName, object sender, EventArgs e);
    }
}

namespace TrueClarity.Extensibility.Data.Contracts
{
    public interface IStorageActivator
    {
        TType Get<TType>();
    }

    public interface IStorage
    {
        T Get<T>();
    }
}
