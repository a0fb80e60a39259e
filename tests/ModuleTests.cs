/*
 * Applies the OpenStreetMap module to a fresh mapping and checks what it registers: two query
 * translators, the web application's widgets and resource library, one entity event listener, a
 * title translation and the openstreetmap settings.
 */
#region Using Directives

using CALRIBEX.LANVARO.Linq;
using CALRIBEX.LANVARO.Mapping;
using CALRIBEX.LANVARO.Model.GIS;
using CALRIBEX.LANVARO.Model.GIS.OpenStreetMap;
using CALRIBEX.LANVARO.UI.Module;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

#endregion

namespace CALRIBEX.LANVARO.Module.GIS.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void OpenStreetMapRegistersTranslatorsWidgetsListenerResourcesAndSettings()
        {
            ApplicationMappingConfiguration mapping = new ApplicationMappingConfiguration();
            new OpenStreetMap().Apply(mapping);

            // The translator is keyed on the GetDistance overload that takes two doubles, so
            // GetMethod must name those parameter types.
            Assert.IsType<DistanceMethodTranslator>(mapping.Linq.MethodTranslators[typeof(Coordinate).GetMethod(nameof(Coordinate.GetDistance), new[] { typeof(double), typeof(double) })]);
            Assert.IsType<IsEmptyPropertyGenerator>(mapping.Linq.PropertyTranslators[typeof(Coordinate).GetProperty(nameof(Coordinate.IsEmpty))]);

            // With create set to false this returns null unless Apply registered the web
            // application.
            LANVAROWebApplication web = mapping.Modules.ResolveModule<LANVAROWebApplication>(false);
            Assert.Equal(new[] { typeof(Coordinate), typeof(PolyLine) }, web.Widgets.Keys);
            foreach (string template in web.Widgets.Values)
            {
                // Each widget path, minus its first two characters, must name a file below the
                // test output directory.
                Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, template.Substring(2))), template);
            }
            Assert.Equal("© OpenStreetMap contributors", web.GetResources("gis")["Attribution"]);

            Assert.IsType<GISCoordinateProviderEventListener>(Assert.Single(mapping.Model.EventListeners));
            Assert.Equal("Kaart bijwerken", mapping.Model.GetTitle(nameof(GISCoordinateProviderExtensions.UpdateMap)));

            Dictionary<string, object> settings = mapping.Settings.GetSettings("openstreetmap");
            // The setting must be a boxed int, because a double 10 would not equal it when
            // compared as objects.
            Assert.Equal(10, settings["defaultZoom"]);
            Assert.Equal(Coordinate.Degree2Radiant(-8.693793), settings["defaultLatitude"]);
            Assert.Equal(Coordinate.Degree2Radiant(115.162216), settings["defaultLongitude"]);
            Assert.False(settings.ContainsKey("minZoom"));
            Assert.False(settings.ContainsKey("maxZoom"));
        }
    }
}
