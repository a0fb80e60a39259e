// Stand-in for the Nominatim web service, which can't be reached from here. It answers the two requests that
// Nominatim.cs sends, search and reverse, computed from the places in places.csv.

#region Using Directives

using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

#endregion

namespace CALRIBEX.LANVARO.Stubs.Nominatim
{
    /// <summary>
    /// Serves search and reverse-geocoding requests over HTTP. Both endpoints are answered only
    /// from the rows of places.csv, read once at start (skipping a header line), and not from
    /// OpenStreetMap data as the public Nominatim service uses.
    /// </summary>
    public static class NominatimServer
    {
        public static void Main(string[] args)
        {
            Start(args).WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on the addresses that the arguments give (for example --urls http://127.0.0.1:5080).
        /// </summary>
        public static WebApplication Start(string[] args)
        {
            Place[] places = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "places.csv")).Skip(1).Select(line => new Place(line)).ToArray();

            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();
            // A place matches only when every lower-cased word of q, split on spaces and commas,
            // is a whole word of its display name, so a partial or misspelled word finds nothing.
            app.MapGet("/search", (string q, int limit) => places
                .Where(place => Words(q).All(Words(place.DisplayName).Contains))
                .Take(limit)
                .Select(place => new
                {
                    lat = place.Latitude.ToString(CultureInfo.InvariantCulture),
                    lon = place.Longitude.ToString(CultureInfo.InvariantCulture),
                    display_name = place.DisplayName
                }));
            app.MapGet("/reverse", (double lat, double lon) =>
            {
                Place nearest = places.OrderBy(place => place.GetDistance(lat, lon)).First();
                if (nearest.GetDistance(lat, lon) > 1)
                {
                    return (object)new { error = "Unable to geocode" };
                }
                return new
                {
                    display_name = nearest.DisplayName,
                    address = new
                    {
                        house_number = nearest.HouseNumber,
                        road = nearest.Road,
                        postcode = nearest.Postcode,
                        city = nearest.City,
                        state = nearest.State,
                        country = nearest.Country
                    }
                };
            });
            app.Start();
            return app;
        }

        private static string[] Words(string text)
        {
            return text.ToLowerInvariant().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private class Place
        {
            public Place(string line)
            {
                string[] fields = line.Split(';');
                HouseNumber = fields[0];
                Road = fields[1];
                Postcode = fields[2];
                City = fields[3];
                State = fields[4];
                Country = fields[5];
                Latitude = double.Parse(fields[6], CultureInfo.InvariantCulture);
                Longitude = double.Parse(fields[7], CultureInfo.InvariantCulture);
            }

            public string HouseNumber { get; private set; }

            public string Road { get; private set; }

            public string Postcode { get; private set; }

            public string City { get; private set; }

            public string State { get; private set; }

            public string Country { get; private set; }

            public double Latitude { get; private set; }

            public double Longitude { get; private set; }

            public string DisplayName
            {
                get
                {
                    return $"{Road} {HouseNumber}, {Postcode} {City}, {State}, {Country}";
                }
            }

            /// <summary>
            /// Gets the distance in km to a point in degrees (haversine).
            /// </summary>
            public double GetDistance(double lat, double lon)
            {
                double dLat = (lat - Latitude) * Math.PI / 180;
                double dLon = (lon - Longitude) * Math.PI / 180;
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Latitude * Math.PI / 180) * Math.Cos(lat * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
                return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            }
        }
    }
}
