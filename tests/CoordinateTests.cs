/*
 * Checks Coordinate and the query translators that OpenStreetMap.Apply registers. A distance
 * comparison and an IsEmpty read are translated, run with LINQ over an in-memory array of
 * TestEntity and compared with direct calls. Other tests pin the degree and radian conversions,
 * value equality, emptiness and the GeoJSON form of a point. A coordinate built in degrees holds
 * radians in Latitude and Longitude, so values read from one coordinate go straight into
 * GetDistance.
 */
#region Using Directives

using CALRIBEX.LANVARO.Mapping;
using CALRIBEX.LANVARO.Model.GeoJson;
using CALRIBEX.LANVARO.Model.GIS;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Xunit;

#endregion

namespace CALRIBEX.LANVARO.Module.GIS.Tests
{
    public class CoordinateTests
    {
        private static readonly Coordinate AmsterdamCentraal = new Coordinate(CoordinateFormat.Degree, 52.3791, 4.9003);
        private static readonly Coordinate ParisGareDuNord = new Coordinate(CoordinateFormat.Degree, 48.8809, 2.3553);

        private static ApplicationMappingConfiguration Apply()
        {
            ApplicationMappingConfiguration mapping = new ApplicationMappingConfiguration();
            new OpenStreetMap().Apply(mapping);
            return mapping;
        }

        [Fact]
        public void DistanceQueryKeepsTheEntitiesWithinTheRadius()
        {
            TestEntity amsterdam = new TestEntity("Amsterdam Centraal", AmsterdamCentraal);
            TestEntity rijksmuseum = new TestEntity("Rijksmuseum", new Coordinate(CoordinateFormat.Degree, 52.3600, 4.8852));
            // Rotterdam lies about 58 km from Amsterdam Centraal and the Rijksmuseum about 2.4 km,
            // so both fall inside the 100 km radius, while Paris, about 430 km away, falls outside
            // it.
            TestEntity rotterdam = new TestEntity("Rotterdam Centraal", new Coordinate(CoordinateFormat.Degree, 51.9250, 4.4690));
            TestEntity paris = new TestEntity("Paris Gare du Nord", ParisGareDuNord);
            TestEntity[] entities = { amsterdam, rijksmuseum, rotterdam, paris };
            double lat = AmsterdamCentraal.Latitude;
            double lon = AmsterdamCentraal.Longitude;
            double km = 100;
            ApplicationMappingConfiguration mapping = Apply();

            // The translation evaluates the captured lat and lon to constants before the distance
            // translator sees them; km sits outside the call and stays a closure read.
            Expression<Func<TestEntity, bool>> query = mapping.Linq.Translate((TestEntity e) => e.Location.GetDistance(lat, lon) < km);
            TestEntity[] found = entities.AsQueryable().Where(query).ToArray();

            // Any GetDistance left in the expression text means the translator did not match the
            // registered overload.
            Assert.DoesNotContain(nameof(Coordinate.GetDistance), query.ToString());
            Assert.Equal(new[] { amsterdam, rijksmuseum, rotterdam }, found);
            // The result must hold the same entities in the same order as filtering with the
            // untranslated method.
            Assert.Equal(entities.Where(e => e.Location.GetDistance(lat, lon) < km), found);
            foreach (TestEntity entity in entities)
            {
                Assert.Equal(entity.Location.GetDistance(AmsterdamCentraal), TranslatedDistance(mapping, entity, AmsterdamCentraal), 0.001);
            }
            Coordinate point = new Coordinate(CoordinateFormat.Degree, 41.4602, -100.7187);
            // A point's distance to itself must come out as exactly 0, here at a negative
            // longitude.
            Assert.Equal(0, TranslatedDistance(mapping, new TestEntity("itself", point), point));
        }

        private static double TranslatedDistance(ApplicationMappingConfiguration mapping, TestEntity entity, Coordinate to)
        {
            double lat = to.Latitude;
            double lon = to.Longitude;
            return mapping.Linq.Translate((TestEntity e) => e.Location.GetDistance(lat, lon)).Compile()(entity);
        }

        [Fact]
        public void EmptyLocationQueryKeepsTheEntitiesWithoutLocation()
        {
            TestEntity none = new TestEntity("none", null);
            // A null location and a coordinate at 0,0 both count as empty; equator and meridian
            // each have one nonzero component and must not.
            TestEntity zero = new TestEntity("zero", new Coordinate(CoordinateFormat.Radiant, 0, 0));
            TestEntity[] entities =
            {
                none,
                zero,
                new TestEntity("equator", new Coordinate(CoordinateFormat.Radiant, 0, 0.1)),
                new TestEntity("meridian", new Coordinate(CoordinateFormat.Radiant, 0.1, 0)),
                new TestEntity("Amsterdam Centraal", AmsterdamCentraal)
            };

            TestEntity[] found = entities.AsQueryable().Where(Apply().Linq.Translate((TestEntity e) => e.Location.IsEmpty)).ToArray();

            Assert.Equal(new[] { none, zero }, found);
        }

        [Fact]
        public void CoordinateRules()
        {
            Assert.InRange(AmsterdamCentraal.GetDistance(ParisGareDuNord), 425, 435);
            // Distance is symmetric, and the overload that takes a coordinate agrees with the one
            // that takes latitude and longitude to 9 decimal places.
            Assert.Equal(ParisGareDuNord.GetDistance(AmsterdamCentraal), AmsterdamCentraal.GetDistance(ParisGareDuNord.Latitude, ParisGareDuNord.Longitude), 9);

            Assert.Equal(-8.693793, Coordinate.Radiant2Degree(Coordinate.Degree2Radiant(-8.693793)), 12);
            Assert.Equal(Math.PI, Coordinate.Degree2Radiant(180));
            Assert.Equal(Coordinate.Degree2Radiant(52.3791), AmsterdamCentraal.Latitude);
            // ToDegreeString gives latitude, then longitude, in degrees, comma-separated in
            // invariant culture; rounding to 9 places absorbs the radian round trip.
            Assert.Equal(new[] { 52.3791, 4.9003 }, AmsterdamCentraal.ToDegreeString().Split(',').Select(d => double.Parse(d, CultureInfo.InvariantCulture)).Select(d => Math.Round(d, 9)));

            // Equality is by value: built in radians from Amsterdam's stored numbers, this
            // coordinate equals the one built in degrees and has the same hash code.
            Coordinate same = new Coordinate(CoordinateFormat.Radiant, AmsterdamCentraal.Latitude, AmsterdamCentraal.Longitude);
            Assert.True(same.Equals(AmsterdamCentraal));
            Assert.Equal(AmsterdamCentraal.GetHashCode(), same.GetHashCode());
            Assert.False(AmsterdamCentraal.Equals(ParisGareDuNord));
            Assert.False(AmsterdamCentraal.Equals(AmsterdamCentraal.ToString()));

            Assert.True(Coordinate.Empty.IsEmpty);
            Assert.True(new Coordinate().IsEmpty);
            Assert.False(new Coordinate(CoordinateFormat.Radiant, 0, 0.1).IsEmpty);
        }

        [Fact]
        public void GeoJsonFeatureSerialisesAPointInDegrees()
        {
            // GeoJSON puts longitude first and uses degrees, so the stored radians come out as
            // [4.9003, 52.3791]; the camel-case resolver gives the lowercase names read below.
            GeoJsonPoint point = GeoJsonPoint.FromCoordinate(AmsterdamCentraal);
            Assert.Equal("Point", point.Type);

            GeoJsonFeature feature = new GeoJsonFeature { Geometry = point };
            JObject json = JObject.Parse(JsonConvert.SerializeObject(feature, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() }));

            Assert.Equal("Feature", (string)json["type"]);
            Assert.Equal("Point", (string)json["geometry"]["type"]);
            double[] coordinates = json["geometry"]["coordinates"].ToObject<double[]>();
            Assert.Equal(4.9003, coordinates[0], 9);
            Assert.Equal(52.3791, coordinates[1], 9);
        }
    }
}
