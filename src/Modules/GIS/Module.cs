/*
 * Registers the GIS model with the mapping configuration: GISModule makes Coordinate known to the
 * query layer and attaches translators for its distance method and IsEmpty property. OpenStreetMap
 * pulls in GISModule, registers the map widgets, resources, an event listener and title
 * translations, then writes the map settings. Coordinates in settings are stored in radians,
 * matching how Coordinate keeps its values.
 */
using CALRIBEX.LANVARO.Linq;
using CALRIBEX.LANVARO.Mapping;
using CALRIBEX.LANVARO.Model.GIS.OpenStreetMap;
using CALRIBEX.LANVARO.Resources;
using CALRIBEX.LANVARO.UI.Module;
using System.Linq.Expressions;
using CALRIBEX.LANVARO.Model.GIS;

namespace CALRIBEX.LANVARO.Module
{
    class GISModule : Module
    {
        public override void Apply(ApplicationMappingConfiguration mapping)
        {
            mapping.Linq.RegisterPredefinedType<Coordinate>();
            // The lambda selects which member gets the translator, here the GetDistance overload
            // taking two doubles.
            mapping.Linq.RegisterMethodTranslator<Coordinate, DistanceMethodTranslator>(i => i.GetDistance(0, 0));
            mapping.Linq.RegisterPropertyTranslator<Coordinate, IsEmptyPropertyGenerator>(i => i.IsEmpty);
        }
    }

    public class OpenStreetMap : Module
    {
        public override void Apply(ApplicationMappingConfiguration mapping)
        {
            mapping.Modules.RegisterModule<GISModule>();
            mapping.Modules.ResolveModule<LANVAROWebApplication>(true)
            .RegisterWidget<Coordinate>("~/template/component/open-street-map-marker.vue")
            .RegisterWidget<PolyLine>("~/template/component/open-street-map-polyline.vue")
            .RegisterResourceLibrary<UIResources>("gis");
            mapping.Model.RegisterEventListener<GISCoordinateProviderEventListener>();
            mapping.Model.RegisterTitleTranslation<OpenStreetMapModelTranslation>();

            // default settings
            int minZoom = 0;
            int maxZoom = 0;
            int defaultZoom = 0;

            // Each zoom setting is written only when positive; with all three locals at zero, only
            // the fallback defaultZoom of 10 below is written.
            if (minZoom > 0)
            {
                mapping.Settings.SetSetting("openstreetmap", "minZoom", minZoom);
            }
            if (maxZoom > 0)
            {
                mapping.Settings.SetSetting("openstreetmap", "maxZoom", maxZoom);
            }
            if (defaultZoom > 0)
            {
                mapping.Settings.SetSetting("openstreetmap", "defaultZoom", defaultZoom);
            }
            else
            {
                mapping.Settings.SetSetting("openstreetmap", "defaultZoom", 10);
            }

            string initialCoordinate = "-8.693793, 115.162216";
            if (!string.IsNullOrEmpty(initialCoordinate))
            {
                // Expects exactly one comma between latitude and longitude; any other shape leaves
                // the default position unset.
                string[] coords = initialCoordinate.Split(',');
                if (coords.Length == 2)
                {
                    string latitude = coords[0];
                    string longitude = coords[1];
                    if (!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude))
                    {

                        // Parse uses the invariant culture, so the decimal separator must be a
                        // point, and it throws on non-numeric text.
                        double degreeLatitude = double.Parse(latitude.Trim(), System.Globalization.CultureInfo.InvariantCulture);
                        double degreeLongitude = double.Parse(longitude.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                        // Degrees are converted to radians, e.g. -8.693793 becomes about -0.1517.
                        mapping.Settings.SetSetting("openstreetmap", "defaultLatitude", Coordinate.Degree2Radiant(degreeLatitude));
                        mapping.Settings.SetSetting("openstreetmap", "defaultLongitude", Coordinate.Degree2Radiant(degreeLongitude));
                    }
                }
            }
        }
    }
}
