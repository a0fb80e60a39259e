using CALRIBEX.LANVARO.Model.Attribute;
using System;

namespace CALRIBEX.LANVARO.Model.GIS
{
    /// <summary>
    /// A marker that can be used on a map
    /// </summary>
    public class Marker
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Marker"/> class.
        /// </summary>
        public Marker()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Marker"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="coordinate">The coordinate.</param>
        public Marker(string label, Coordinate coordinate)
            : this(label, coordinate, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Marker"/> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="coordinate">The coordinate.</param>
        /// <param name="isEditable">The is editable.</param>
        public Marker(string label, Coordinate coordinate, bool isEditable)
        {
            this.IsEditable = isEditable;
            this.Label = label;
            if(coordinate != null)
            {
                this.Latitude = coordinate.Latitude;
                this.Longitude = coordinate.Longitude;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Marker"/> class.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="label">The label.</param>
        /// <param name="coordinate">The coordinate.</param>
        /// <param name="isEditable">The is editable.</param>
        public Marker(Guid id, string label, Coordinate coordinate, bool isEditable)
            : this(label, coordinate, isEditable)
        {
            ID = id;
        }

        /// <summary>
        /// Represents this object as a string.
        /// </summary>
        /// <returns>This string.</returns>
        public override string ToString()
        {
            return Label;
        }

        /// <summary>
        /// Gets or sets the location identity.
        /// </summary>
        /// <value>
        /// The location identity.
        /// </value>
        public Guid? ID { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            get
            {
                return this.Latitude == 0 && this.Longitude == 0;
            }
        }


        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        public double Longitude { get; set; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label { get; private set; }
    }


}
