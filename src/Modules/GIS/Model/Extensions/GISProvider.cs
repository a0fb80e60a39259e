/*
 * Fills in the map coordinates of IGISCoordinateProvider entities. UpdateMap gets a location
 * string from the entity, geocodes it through Nominatim and stores the result in Location. The
 * event listener runs UpdateMap before insert and update whenever Location is missing or empty, so
 * geocoding failures become warnings rather than stopping the save. The small response classes
 * only hold address and coordinate values.
 */
using CALRIBEX.LANVARO.Diagnostics;
using CALRIBEX.LANVARO.Model.Attribute;
using CALRIBEX.LANVARO.Model.GIS.OpenStreetMap;
using CALRIBEX.LANVARO.Resources;
using System;

namespace CALRIBEX.LANVARO.Model.GIS.OpenStreetMap
{
    public static class GISCoordinateProviderExtensions
    {

        /// <summary>
        /// Finds the coordinate by using building number, zip code, and city.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Unable to find the location coordinates.
        /// </exception>
        [Artwork("sync")]
        [VirtualModelMethod(GroupName = "GIS", InvokedMessage = "Locatie is bijgewerkt.")]
        public static void UpdateMap(this IGISCoordinateProvider entity)
        {
            // A null entity is ignored rather than raising an error, so the menu action is a no-op
            // here.
            if (entity == null)
            {
                return;
            }

            // Location stays null if GetGISLocationString throws; the error is logged and the
            // entity keeps its current Location.
            string location = null;
            try
            {
                location = entity.GetGISLocationString();
            }
            catch (Exception e)
            {
                Logging.TraceError(entity.GetType(), TraceMessage.CannotResolveCoordinatesBecauseOfError, entity.GetType().FullName, e.Message);
            }
            // A null or empty location string leaves Location untouched and throws nothing, unlike
            // a failed lookup below.
            if (!string.IsNullOrEmpty(location))
            {
                Coordinate requestedLocation = Nominatim.Geocode(location);

                if (requestedLocation == null)
                {
                    // Thrown only when Nominatim returns no coordinate; the listener catches it
                    // and turns it into a warning.
                    throw new ModelException(string.Format("Unable to load coordinates for location {0}", location));
                }
                entity.Location = requestedLocation;
            }
        }
    }

    class ReverseGeocodeResponse
    {
        public ReverseGeocodeResponseAddress address
        {
            get;
            set;
        }
    }

    class ReverseGeocodeResponseAddress
    {
        public string city { get; set; }

        public string country { get; set; }

        public string house_number { get; set; }

        public string postcode { get; set; }

        public string road { get; set; }
    }

    class GeocodeResponse
    {
        public double lat
        {
            get;set;
        }

        public double lon
        {
            get;set;
        }
    }

    public class GISCoordinateProviderEventListener : EntityEventListener<IGISCoordinateProvider>
    {
        protected override void OnInsert(IGISCoordinateProvider entity)
        {
            // Coordinates that are already set are kept, so only a missing or empty location costs
            // a geocoding request.
            if(entity.Location == null || entity.Location.IsEmpty)
            {
                try
                {
                    entity.UpdateMap();
                }
                catch (Exception e)
                {
                    // A failed lookup still lets the insert proceed, with only a warning traced.
                    entity.TraceWarning(e.Message);
                }
            }

            base.OnInsert(entity);

        }

        protected override void OnUpdate(IGISCoordinateProvider entity, UpdateChangeContext context)
        {
            // Applying the same check on update means an entity whose lookup failed on insert is
            // retried on each later save.
            if (entity.Location == null || entity.Location.IsEmpty)
            {
                try
                {
                    entity.UpdateMap();
                }
                catch (Exception e)
                {
                    entity.TraceWarning(e.Message);
                }
            }

            base.OnUpdate(entity, context);
        }
    }
}
