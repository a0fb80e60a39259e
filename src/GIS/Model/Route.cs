/*
 * A route given by start and end coordinates, both tagged with the PersistedState attribute.
 */
using System.Transactions;
using System.Xml.Serialization;

using Newtonsoft.Json;

using CALRIBEX.LANVARO.Model.Attribute;

namespace CALRIBEX.LANVARO.Model.GIS
{
    public class Route
    {
        [PersistedState]
        public virtual Coordinate Start { get; set; }

        [PersistedState]
        public virtual Coordinate End { get; set; }
    }
}
