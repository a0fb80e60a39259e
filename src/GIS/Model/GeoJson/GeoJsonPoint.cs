/*
 * A GeoJSON Point whose coordinate list is built from a Coordinate, with values converted to
 * degrees.
 */
using System.Collections.Generic;
using System.Dynamic;

using CALRIBEX.LANVARO.Model.GIS;

namespace CALRIBEX.LANVARO.Model.GeoJson
{
    public class GeoJsonPoint : GeoJsonBase
    {
        public static GeoJsonPoint FromCoordinate(Coordinate coordinate)
        {
            // The collection initializer appends to the list the constructor created, giving
            // longitude first, then latitude, as GeoJSON orders positions.
            return new GeoJsonPoint() { Coordinates = {Coordinate.Radiant2Degree(coordinate.Longitude), Coordinate.Radiant2Degree(coordinate.Latitude)}};
        }

        public GeoJsonPoint() : base("Point")
        {
            Coordinates = new List<double>();
        }

        public List<double> Coordinates { get; set; }
    }
}
