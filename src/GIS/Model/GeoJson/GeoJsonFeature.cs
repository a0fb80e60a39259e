/*
 * A GeoJSON Feature that ties an ID to a point geometry and free-form properties.
 */
using System;
using System.Dynamic;

namespace CALRIBEX.LANVARO.Model.GeoJson
{
    public class GeoJsonFeature : GeoJsonBase
    {
        public GeoJsonFeature() : base("Feature")
        {
            // Starts empty; an ExpandoObject lets callers add members at run time.
            Properties = new ExpandoObject();
        }

        public Guid ID { get; set; }
        public GeoJsonPoint Geometry { get; set; }
        public object Properties { get; set; }
    }
}
