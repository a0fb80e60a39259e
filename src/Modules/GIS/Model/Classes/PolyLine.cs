using CALRIBEX.LANVARO.Model.Attribute;

namespace CALRIBEX.LANVARO.Model.GIS
{
    public class PolyLine
    {
        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        [PersistedProperty(Length = 8000)]
        public virtual string Elevation { get; set; }

        /// <summary>
        /// Gets or sets the polines.
        /// </summary>
        /// <value>
        /// The polines.
        /// </value>
        [PersistedProperty(Length = 8000)]
        public virtual string Geometry { get; set; }

        [PersistedState]
        [Availability(Availability.View)]
        public virtual Coordinate Start { get; set; }
    }




}
