// Stand-in for the host application that loads client modules, which can't be had and is not
// rebuilt: only the starter, the runtime storage and the keys and views that the module uses.
namespace VirtualCanvas.Common
{
    using VirtualCanvas.Expressions;

    /// <summary>What the host hands a module when it creates it.</summary>
    public class ModuleStarter
    {
        public ModuleStarter(Runtime runtime)
        {
            Runtime = runtime;
        }

        public Runtime Runtime { get; private set; }
    }
}

namespace VirtualCanvas.Expressions
{
    using System;
    using System.Collections.Generic;

    /// <summary>The host's runtime: a storage of values by key, each kept with its type.</summary>
    public class Runtime
    {
        readonly Dictionary<string, KeyValuePair<object, Type>> storage = new Dictionary<string, KeyValuePair<object, Type>>();

        public void StorageSetValue(string key, object value, Type type)
        {
            storage[key] = new KeyValuePair<object, Type>(value, type);
        }

        public object StorageGetValue(string key)
        {
            return storage[key].Key;
        }

        public Type StorageGetType(string key)
        {
            return storage[key].Value;
        }
    }
}

namespace VirtualCanvas.Definitions
{
    /// <summary>Storage keys that a module fills for the host.</summary>
    public static class Variables
    {
        public const string CommandUIHandler = "CommandUIHandler";
    }
}

namespace VirtualCanvas.Expressions.MetaExpressions
{
    /// <summary>Storage keys of the application's rendering.</summary>
    public static class ApplicationVariables
    {
        public const string PropertyRenderingInformation = "PropertyRenderingInformation";
        public const string SymbolRenderingInformation = "SymbolRenderingInformation";
    }
}

namespace VirtualCanvas.Views
{
    /// <summary>The host's default way of rendering properties.</summary>
    public class DefaultPropertyRenderingInformation
    {
    }
}
