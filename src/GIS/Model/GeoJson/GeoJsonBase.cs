/*
 * Holds the GeoJSON type tag, which each subclass constructor fixes once.
 */
using System;
using System.Dynamic;

namespace CALRIBEX.LANVARO.Model.GeoJson
{
    public class GeoJsonBase
    {
        public GeoJsonBase(string type)
        {
            Type = type;
        }

        public virtual string Type { get; private set; }
    }
}
