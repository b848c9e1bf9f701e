// Stand-in for the TrueClarity component model attributes and event arguments, which can't be had here.
using System;

namespace TrueClarity.Extensibility.ComponentModel
{
    /// <summary>Marks a field that the injector fills with a component or service.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocatorAttribute : Attribute
    {
    }

    /// <summary>Marks a method that the event broker calls when the named event is raised.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EventAttribute : Attribute
    {
        public EventAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}

namespace TrueClarity.Extensibility.Data
{
    /// <summary>Marks a field that the injector fills from storage.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StorageAttribute : Attribute
    {
        /// <summary>The event after which the stored value is activated afresh.</summary>
        public string EventDependency { get; set; }
    }
}
