namespace CALRIBEX.LANVARO.Model.GIS
{
    /// <summary>
    /// The address of a coordinate, as reverse geocoding finds it
    /// </summary>
    public class ReverseGeoCodeAddress
    {
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets the house number.
        /// </summary>
        public string HouseNumber { get; set; }

        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        public string Street { get; set; }
    }
}
