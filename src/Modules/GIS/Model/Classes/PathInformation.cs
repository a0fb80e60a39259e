using System.Collections.Generic;

namespace CALRIBEX.LANVARO.Model.GIS
{
    public class PathInformation
    {
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public IEnumerable<Coordinate> Path { get; set; }

        /// <summary>
        /// Gets or sets the waypoints.
        /// </summary>
        /// <value>
        /// The waypoints.
        /// </value>
        public IEnumerable<Coordinate> Waypoints { get; set; }
    }


}
