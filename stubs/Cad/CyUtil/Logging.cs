// Stands in for the host's log: writes what went wrong, and where, to the trace output.
using System;
using System.Diagnostics;

namespace Cad.CyUtil
{
    public static class Logging
    {
        public static void Log(object sender, Exception exception) => Log(sender, exception.ToString());

        public static void Log(object sender, string message) => Trace.WriteLine($"{sender?.GetType().Name}: {message}");
    }
}
