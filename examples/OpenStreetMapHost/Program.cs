// Plays the host of the GIS module through the framework stand-in: loads the module, inserts one entity per
// address so that the module's listener geocodes it, runs the UpdateMap action and the translated queries.

#region Using Directives

using CALRIBEX.LANVARO.Mapping;
using CALRIBEX.LANVARO.Model;
using CALRIBEX.LANVARO.Model.Attribute;
using CALRIBEX.LANVARO.Model.GeoJson;
using CALRIBEX.LANVARO.Model.GIS;
using CALRIBEX.LANVARO.Model.GIS.OpenStreetMap;
using CALRIBEX.LANVARO.Module;
using CALRIBEX.LANVARO.UI.Module;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

#endregion

namespace CALRIBEX.LANVARO.Examples
{
    /// <summary>
    /// Reads a radius in km and one or more addresses from the command line, applies the
    /// OpenStreetMap module to a new mapping configuration, and prints the module's settings and
    /// widgets. It then inserts one Place per address into the model. For each place it reads the
    /// Location present after the insert and prints a reverse-geocoded address and a GeoJSON point
    /// for it. Place supplies its address as the GIS location string and holds the Location. The
    /// first place then runs UpdateMap, and translated LINQ expressions list the places within the
    /// radius of it and those without a location.
    /// </summary>
    public class Place : IGISCoordinateProvider
    {
        public Place(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        public Coordinate Location { get; set; }

        public string GetGISLocationString()
        {
            return Address;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            // The radius is parsed with the invariant culture, so "2.5" works under any locale.
            // Fewer than two arguments or an unparsable radius exits with code 1, which also
            // guarantees that at least one address follows.
            if (args.Length < 2 || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double radius))
            {
                Console.Error.WriteLine("usage: OpenStreetMapHost RADIUS_KM ADDRESS [ADDRESS ...]");
                return 1;
            }

            ApplicationMappingConfiguration mapping = new ApplicationMappingConfiguration();
            new OpenStreetMap().Apply(mapping);
            Console.WriteLine("Settings of openstreetmap:");
            // Settings are looked up under the "openstreetmap" key once Apply has filled the
            // configuration.
            foreach (KeyValuePair<string, object> setting in mapping.Settings.GetSettings("openstreetmap"))
            {
                Console.WriteLine("  {0} = {1}", setting.Key, Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
            }
            Console.WriteLine("Widgets:");
            foreach (KeyValuePair<Type, string> widget in mapping.Modules.ResolveModule<LANVAROWebApplication>(false).Widgets)
            {
                Console.WriteLine("  {0}: {1}", widget.Key.Name, widget.Value);
            }

            // The camel-case resolver makes the GeoJSON property names start lower-case, for
            // example Geometry is written as "geometry".
            JsonSerializerSettings json = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
            List<Place> places = args.Skip(1).Select(address => new Place(address)).ToList();
            foreach (Place place in places)
            {
                mapping.Model.Insert(place);
                Console.WriteLine();
                Console.WriteLine(place.Address);
                // A null Location and an empty one are both reported as having no location, and
                // both skip the reverse lookup and GeoJSON output.
                if (place.Location == null || place.Location.IsEmpty)
                {
                    Console.WriteLine("  no location");
                    continue;
                }
                Console.WriteLine("  location: {0}", place.Location.ToDegreeString());
                ReverseGeoCodeAddress address = Nominatim.GetAddress(place.Location);
                // A null result from Nominatim prints "unknown" instead of the address fields.
                Console.WriteLine(address == null ? "  address: unknown" : $"  address: {address.Street} {address.HouseNumber}, {address.PostalCode} {address.City}, {address.Country}");
                Console.WriteLine("  GeoJSON: {0}", JsonConvert.SerializeObject(new GeoJsonFeature { Geometry = GeoJsonPoint.FromCoordinate(place.Location) }, json));
            }

            // Indexing is safe because the argument check requires at least one address.
            Place first = places[0];
            // The method is fetched by reflection only to print its model title and, on success,
            // the InvokedMessage of its attribute. A ModelException prints its message instead,
            // and any other exception ends the program.
            MethodInfo action = typeof(GISCoordinateProviderExtensions).GetMethod(nameof(GISCoordinateProviderExtensions.UpdateMap));
            Console.WriteLine();
            Console.WriteLine("{0}: {1}", mapping.Model.GetTitle(action.Name), first.Address);
            try
            {
                first.UpdateMap();
                Console.WriteLine("  {0}", action.GetCustomAttribute<VirtualModelMethodAttribute>().InvokedMessage);
            }
            catch (ModelException e)
            {
                Console.WriteLine("  {0}", e.Message);
            }

            Console.WriteLine();
            if (first.Location == null || first.Location.IsEmpty)
            {
                Console.WriteLine("{0} has no location: no distances", first.Address);
            }
            else
            {
                // The coordinates are copied into locals so the expressions capture plain doubles
                // rather than the Location object.
                double lat = first.Location.Latitude;
                double lon = first.Location.Longitude;
                Func<Place, double> distance = mapping.Linq.Translate((Place p) => p.Location.GetDistance(lat, lon)).Compile();
                Console.WriteLine("Within {0} km of {1}:", radius, first.Address);
                // The test is strictly less than the radius. The first place is 0 km from itself,
                // so it is listed for any positive radius but not for a radius of 0. The IsEmpty
                // check comes first, so && skips GetDistance for empty locations.
                foreach (Place place in places.AsQueryable().Where(mapping.Linq.Translate((Place p) => !p.Location.IsEmpty && p.Location.GetDistance(lat, lon) < radius)))
                {
                    Console.WriteLine("  {0}: {1:0.000} km", place.Address, distance(place));
                }
            }
            // This list is printed whether or not the first place has a location.
            Console.WriteLine("Without location:");
            foreach (Place place in places.AsQueryable().Where(mapping.Linq.Translate((Place p) => p.Location.IsEmpty)))
            {
                Console.WriteLine("  {0}", place.Address);
            }
            return 0;
        }
    }
}
