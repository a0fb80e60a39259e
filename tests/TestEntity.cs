#region Using Directives

using CALRIBEX.LANVARO.Model.GIS;
using System;
using System.IO;
using Xunit;

#endregion

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALRIBEX.LANVARO.Module.GIS.Tests
{
    /// <summary>
    /// An application's entity with a location; GetGISLocationString throws when it has no address.
    /// </summary>
    public class TestEntity : IGISCoordinateProvider
    {
        public TestEntity(string address, Coordinate location)
        {
            Address = address;
            Location = location;
        }

        public string Address { get; set; }

        public Coordinate Location { get; set; }

        public string GetGISLocationString()
        {
            // The UpdateMap tests rely on this throw to produce the "no address" error.
            if (Address == null)
            {
                throw new InvalidOperationException("no address");
            }
            return Address;
        }

        /// <summary>
        /// Runs the action and returns what it wrote to standard error.
        /// </summary>
        public static string CaptureError(Action action)
        {
            TextWriter error = Console.Error;
            StringWriter captured = new StringWriter();
            // SetError redirects the whole process, so captures from tests running in parallel
            // would mix. The assembly attribute above turns parallel runs off.
            Console.SetError(captured);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally means a throwing action cannot leave standard error
                // redirected. The exception still propagates, and the captured text is lost.
                Console.SetError(error);
            }
            return captured.ToString();
        }
    }
}
