// Stand-in for the CALRIBEX.LANVARO framework's modules and its web application (the host program, not to be had here).

#region Using Directives

using CALRIBEX.LANVARO.Mapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

#endregion

namespace CALRIBEX.LANVARO.Module
{
    public abstract class Module
    {
        public abstract void Apply(ApplicationMappingConfiguration mapping);
    }
}

namespace CALRIBEX.LANVARO.UI.Module
{
    /// <summary>
    /// Keeps the widgets and resource libraries that the modules register for the web application.
    /// </summary>
    public class LANVAROWebApplication : global::CALRIBEX.LANVARO.Module.Module
    {
        public Dictionary<Type, string> Widgets { get; } = new Dictionary<Type, string>();

        public Dictionary<string, Type> ResourceLibraries { get; } = new Dictionary<string, Type>();

        public override void Apply(ApplicationMappingConfiguration mapping)
        {
        }

        public LANVAROWebApplication RegisterWidget<T>(string path)
        {
            Widgets[typeof(T)] = path;
            return this;
        }

        public LANVAROWebApplication RegisterResourceLibrary<T>(string name)
        {
            ResourceLibraries[name] = typeof(T);
            return this;
        }

        /// <summary>
        /// Gets the strings of a resource library, as the widgets receive them.
        /// </summary>
        public Dictionary<string, string> GetResources(string name)
        {
            return ModelMapping.GetResourceManager(ResourceLibraries[name])
                .GetResourceSet(CultureInfo.InvariantCulture, true, true)
                .Cast<DictionaryEntry>()
                .ToDictionary(entry => (string)entry.Key, entry => (string)entry.Value);
        }
    }
}
