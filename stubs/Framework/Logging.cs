// Stand-in for the CALRIBEX.LANVARO framework's logging (the host program, not to be had here): writes to standard error.

#region Using Directives

using System;

#endregion

namespace CALRIBEX.LANVARO.Diagnostics
{
    public static class Logging
    {
        public static void TraceError(Type source, Exception exception)
        {
            Console.Error.WriteLine("ERROR {0}: {1}", source.FullName, exception.Message);
        }

        public static void TraceError(Type source, string format, params object[] args)
        {
            Console.Error.WriteLine("ERROR {0}: {1}", source.FullName, string.Format(format, args));
        }

        public static void TraceWarning(this object source, string message)
        {
            Console.Error.WriteLine("WARNING {0}: {1}", source.GetType().FullName, message);
        }
    }
}
