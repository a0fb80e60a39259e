using CALRIBEX.LANVARO.Model.Attribute;
using System;

namespace CALRIBEX.LANVARO.Model.GIS
{
    /// <summary>
    /// Represents a pair of coordinates (latitude and longitude)
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        /// Represents an empty coordinate
        /// </summary>
        public readonly static Coordinate Empty = new Coordinate(CoordinateFormat.Radiant, 0, 0);

        /// <summary>
        /// the radius of the globe
        /// </summary>
        public const double EARTH_RADIUS = 6371; // Radius of the earth in km

        /// <summary>
        /// Initializes a new instance of the <see cref="Coordinate"/> class.
        /// </summary>
        public Coordinate()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Coordinate"/> class.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public Coordinate(CoordinateFormat format, double latitude, double longitude)
        {
            // Latitude and Longitude are always stored in radians. A format value other than the
            // two handled here leaves both at 0, so the result reports IsEmpty.
            switch(format)
            {
                case CoordinateFormat.Radiant:
                    Latitude = latitude;
                    Longitude = longitude;
                    break;
                case CoordinateFormat.Degree:
                    Latitude = Degree2Radiant(latitude);
                    Longitude = Degree2Radiant(longitude);
                    break;
            }
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the same invariant string that Equals compares, so coordinates
            // that are equal always get the same hash.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Checks whether this coordinate equals the specified coordinate object.
        /// </summary>
        /// <param name="obj">The coordinate object to equal this object to.</param>
        /// <returns>true if equal; false if not.</returns>
        public override bool Equals(object obj)
        {
            // Equality is an exact match of the formatted values, with no tolerance. A tiny
            // rounding difference makes two coordinates unequal.
            if (!(obj is Coordinate))
            {
                return false;
            }
            string me = ToString();
            string other = obj.ToString();
            return me.Equals(other);
        }

        /// <summary>
        /// Converts degrees to radiants.
        /// </summary>
        /// <param name="deg">The degrees to convert.</param>
        /// <returns>The radiants.</returns>
        public static double Degree2Radiant(double deg)
        {
            // For example, 180 degrees gives Math.PI and 90 degrees gives about 1.5708.
            return deg * Math.PI/180;
        }

        /// <summary>
        /// Returns the distance in kilometers on the globe from the latitude and longitude of this coordinate to the specified coordinate.
        /// </summary>
        /// <param name="other">The other coordinate to calculate the distance to.</param>
        /// <returns>The distance in kilometers on the globe.</returns>
        public virtual double GetDistance(Coordinate other)
        {
            // This is the haversine formula on radian values. For example, one degree of latitude
            // (0.017453 rad) gives about 111.19 km.
            double dLat = other.Latitude - Latitude;
            double dLon = other.Longitude - Longitude; 
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Latitude) * Math.Cos(other.Latitude) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2); 
          
            // Rounding can push the square root slightly above 1. Clamping keeps Asin from
            // returning NaN.
            double c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));

            return EARTH_RADIUS * c; // Distance in km
        }

        /// <summary>
        /// Returns the distance in kilometers on the globe from the latitude and longitude of this coordinate to the specified radiants.
        /// </summary>
        /// <param name="lat">The latitude to calculate the distance to.</param>
        /// <param name="lon">The longitude to calculate the distance to.</param>
        /// <returns>The distance in kilometers on the globe.</returns>
        public virtual double GetDistance(double lat, double lon)
        {
            // The arguments must already be in radians. Degrees would give a wrong distance.
            Coordinate pos = new Coordinate(CoordinateFormat.Radiant, lat, lon);
            return GetDistance(pos);
        }

        /// <summary>
        /// Converts radiants into degrees.
        /// </summary>
        /// <param name="rad">The radiants.</param>
        /// <returns>The degrees.</returns>
        public static double Radiant2Degree(double rad)
        {
            // For example, Math.PI / 2 gives 90.
            return rad / Math.PI * 180;
        }

        /// <summary>
        /// Creates string from a Coordinate.
        /// </summary>
        /// <returns>
        /// The string result.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture always writes '.' as the decimal separator. This keeps the comma
            // between the values unambiguous and makes Equals and GetHashCode independent of the
            // current culture.
            return string.Format("{0},{1}", Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns the string representation of this coordinate in degrees.
        /// </summary>
        /// <returns>The string representation of this coordinate in degrees.</returns>
        public string ToDegreeString()
        {
            return string.Format("{0},{1}", Radiant2Degree(Latitude).ToString(System.Globalization.CultureInfo.InvariantCulture), Radiant2Degree(Longitude).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets a value indicating whether this coordinate is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this coordinate is empty; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsEmpty
        {
            get
            {
                // A real point at latitude 0 and longitude 0, or a coordinate built with the
                // parameterless constructor, also counts as empty.
                return Latitude == 0 && Longitude == 0;
            }
        }

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        [PersistedProperty(Length = 24)]
        public virtual double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        [PersistedProperty(Length = 24)]
        public virtual double Longitude { get; set; }
    }




}
