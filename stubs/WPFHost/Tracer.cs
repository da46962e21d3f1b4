// Stand-in for ReflectionStudio.Core.Events.Tracer, the log of the ReflectionStudio.Core report host
// (not available here): errors go to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError("{0}: {1}{2}{3}", ex.GetType().Name, ex.Message, Environment.NewLine, message);
        }
    }
}
