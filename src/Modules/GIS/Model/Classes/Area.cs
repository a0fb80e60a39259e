using CALRIBEX.LANVARO.Model.Attribute;
using System;
using System.Collections.Generic;

namespace CALRIBEX.LANVARO.Model.GIS
{
    /// <summary>
    /// represents a map area
    /// </summary>
    public class Area
    {

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the location area identity.
        /// </summary>
        /// <value>
        /// The location area identity.
        /// </value>
        public Guid? ID { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>
        /// The bounds.
        /// </value>
        public List<Coordinate> Bounds { get; set; }
    }


}
