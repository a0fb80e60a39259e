/*
 * Tests the Nominatim geocoding calls and UpdateMap against a local server started once for the
 * class. They check the coordinates and addresses found, the null results for unknown input, and
 * how failures are thrown or logged. They also check which entities the insert and update
 * listeners from OpenStreetMap.Apply geocode.
 */
#region Using Directives

using CALRIBEX.LANVARO.Mapping;
using CALRIBEX.LANVARO.Model;
using CALRIBEX.LANVARO.Model.GIS;
using CALRIBEX.LANVARO.Model.GIS.OpenStreetMap;
using CALRIBEX.LANVARO.Stubs.Nominatim;
using System;
using System.Linq;
using Xunit;

#endregion

namespace CALRIBEX.LANVARO.Module.GIS.Tests
{
    public class NominatimTests
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; the first of the server's URLs is used from
        /// then on.
        /// </summary>
        private static readonly string Url = NominatimServer.Start(new[] { "--urls", "http://127.0.0.1:0" }).Urls.First();

        private static readonly Coordinate AmsterdamCentraal = new Coordinate(CoordinateFormat.Degree, 52.3791, 4.9003);

        public NominatimTests()
        {
            // xUnit runs this before each test, which resets the URL after
            // GeocodeLogsAServerThatDoesNotAnswer points it elsewhere; the variable and standard
            // error are process-wide, which is why TestEntity.cs turns off parallel runs.
            Environment.SetEnvironmentVariable("NOMINATIM_URL", Url);
        }

        [Fact]
        public void GeocodeFindsTheCoordinateOfAnAddress()
        {
            Assert.Equal(AmsterdamCentraal, Nominatim.Geocode("Stationsplein 1, Amsterdam"));
            Assert.Null(Nominatim.Geocode("Stationsplein 1, Utrecht"));
        }

        [Fact]
        public void GeocodeLogsAServerThatDoesNotAnswer()
        {
            // Nothing is expected to listen on port 1, so the request fails.
            Environment.SetEnvironmentVariable("NOMINATIM_URL", "http://127.0.0.1:1");
            // Starts non-null, so a null afterwards proves that Geocode returned null rather than
            // throwing.
            Coordinate found = AmsterdamCentraal;

            string error = TestEntity.CaptureError(() => found = Nominatim.Geocode("Stationsplein 1, Amsterdam"));

            Assert.Null(found);
            Assert.Contains(typeof(Nominatim).FullName, error);
        }

        [Fact]
        public void GetAddressFindsTheAddressOfACoordinate()
        {
            ReverseGeoCodeAddress address = Nominatim.GetAddress(new Coordinate(CoordinateFormat.Degree, 52.3790, 4.9001));

            Assert.Equal("Stationsplein", address.Street);
            Assert.Equal("1", address.HouseNumber);
            Assert.Equal("1012 AB", address.PostalCode);
            Assert.Equal("Amsterdam", address.City);
            Assert.Equal("Nederland", address.Country);
            // A coordinate with no address near it gives null, not an empty address.
            Assert.Null(Nominatim.GetAddress(new Coordinate(CoordinateFormat.Degree, 52.4, 4.9)));
        }

        [Fact]
        public void UpdateMapSetsTheLocationOfTheAddress()
        {
            TestEntity entity = new TestEntity("Domplein 21 Utrecht", null);

            entity.UpdateMap();

            Assert.Equal(new Coordinate(CoordinateFormat.Degree, 52.0907, 5.1214), entity.Location);
        }

        [Fact]
        public void UpdateMapFailures()
        {
            ModelException exception = Assert.Throws<ModelException>(() => new TestEntity("Nowhere 1", null).UpdateMap());
            Assert.Equal("Unable to load coordinates for location Nowhere 1", exception.Message);

            // GetGISLocationString throws for a null address; UpdateMap then logs the entity's
            // type and the message and keeps the location.
            TestEntity withoutAddress = new TestEntity(null, AmsterdamCentraal);
            string error = TestEntity.CaptureError(() => withoutAddress.UpdateMap());
            Assert.Contains($"Unable to resolve coordinates of {typeof(TestEntity).FullName}: no address", error);
            Assert.Equal(AmsterdamCentraal, withoutAddress.Location);

            ((IGISCoordinateProvider)null).UpdateMap();
        }

        [Fact]
        public void InsertAndUpdateGeocodeEntitiesWithoutLocation()
        {
            ApplicationMappingConfiguration mapping = new ApplicationMappingConfiguration();
            new OpenStreetMap().Apply(mapping);
            TestEntity inserted = new TestEntity("Stationsplein 1 Amsterdam", null);
            TestEntity updated = new TestEntity("Stationsplein 1 Amsterdam", Coordinate.Empty);
            Coordinate paris = new Coordinate(CoordinateFormat.Degree, 48.8809, 2.3553);
            TestEntity located = new TestEntity("Stationsplein 1 Amsterdam", paris);
            TestEntity unknown = new TestEntity("Nowhere 1", null);

            // Entities inserted with a null location or updated with Empty get geocoded, while one
            // that already has a location keeps it. An address that cannot be geocoded leaves the
            // location null and logs a warning instead of throwing.
            mapping.Model.Insert(inserted);
            mapping.Model.Update(updated);
            mapping.Model.Insert(located);
            string warning = TestEntity.CaptureError(() => mapping.Model.Update(unknown));

            Assert.Equal(AmsterdamCentraal, inserted.Location);
            Assert.Equal(AmsterdamCentraal, updated.Location);
            Assert.Equal(paris, located.Location);
            Assert.Null(unknown.Location);
            Assert.Contains("Unable to load coordinates for location Nowhere 1", warning);
        }
    }
}
