/*
 * Sends HTTP requests to a Nominatim service to turn an address into a coordinate and a coordinate
 * back into address parts. Both static methods build a query URL on the base address from Url,
 * accept gzip-compressed responses, send a fixed user agent and deserialize the JSON body with
 * Json.NET. Any exception along the way is logged through Logging.TraceError and becomes a null
 * result, so callers see either a value or null and never an exception.
 */
#region Using Directives

using CALRIBEX.LANVARO.Diagnostics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

#endregion

namespace CALRIBEX.LANVARO.Model.GIS.OpenStreetMap
{
    public class Nominatim
    {
        #region Properties

        /// <summary>
        /// Gets the base address of the Nominatim service: the environment variable NOMINATIM_URL, else the public service.
        /// </summary>
        private static string Url
        {
            get
            {
                // The environment variable is read on every access, so changing it takes effect on
                // the next request.
                return Environment.GetEnvironmentVariable("NOMINATIM_URL") ?? "https://nominatim.openstreetmap.org";
            }
        }

        #endregion

        #region Methods
        
        public static Coordinate Geocode(string address)
        {
            try
            {
                // EscapeDataString percent-encodes the address so spaces and ampersands stay
                // inside the q parameter. A null address is replaced with an empty string first
                // because EscapeDataString throws on null. limit=1 asks for a single best match.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create($"{Url}/search?q={Uri.EscapeDataString(address ?? string.Empty)}&format=json&limit=1");
                request.AutomaticDecompression = DecompressionMethods.GZip;
                request.UserAgent = "Other";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
                        {
                            List<GeocodeResponse> data = JsonConvert.DeserializeObject<List<GeocodeResponse>>(sr.ReadToEnd());
                            // An empty JSON array means no match; control then leaves the using
                            // blocks and reaches the final return null.
                            if (data.Count > 0)
                            {
                                GeocodeResponse firstResult = data.First();

                                // The first result's lat and lon are taken as degree values.
                                return new Coordinate(CoordinateFormat.Degree, firstResult.lat, firstResult.lon);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Network failures, error HTTP statuses (which GetResponse raises as WebException)
                // and JSON parse errors all end up here.
                Logging.TraceError(typeof(Nominatim), exp);

                return null;
            }

            // Reached only when the service returned an empty result list.
            return null;
        }

        public static ReverseGeoCodeAddress GetAddress(Coordinate location)
        {
            try
            {
                // Both values are passed through Radiant2Degree before formatting. Invariant
                // culture keeps a dot as the decimal separator, so 48.137 is never sent as 48,137
                // under a German culture. addressdetails=1 requests the nested address object that
                // is read below.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create($"{Url}/reverse?format=json&lat={Coordinate.Radiant2Degree(location.Latitude).ToString("G", System.Globalization.CultureInfo.InvariantCulture)}&lon={Coordinate.Radiant2Degree(location.Longitude).ToString("G", System.Globalization.CultureInfo.InvariantCulture)}&zoom=18&addressdetails=1");
                request.AutomaticDecompression = DecompressionMethods.GZip;
                request.UserAgent = "Other";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
                        {
                            ReverseGeocodeResponse data = JsonConvert.DeserializeObject<ReverseGeocodeResponse>(sr.ReadToEnd());
                            // A null body or a response without an address object yields null.
                            // Otherwise only the city, country, house number, postcode and road
                            // are copied.
                            if (data != null && data.address != null)
                            {
                                return new ReverseGeoCodeAddress
                                {
                                    City = data.address.city,
                                    Country = data.address.country,
                                    HouseNumber = data.address.house_number,
                                    PostalCode = data.address.postcode,
                                    Street = data.address.road
                                };
                            }
                            else
                            {
                                return null;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.TraceError(typeof(Nominatim), exp);

                return null;
            }
        }

        #endregion
    }
}
