// Stand-in for the outside utility library dotNetX, which no registry serves: only the tracer
// that FileStreamList calls, writing one line through System.Diagnostics.Trace.
namespace dotNetX
{
    using System;
    using System.Diagnostics;

    public static class ApplicationTracer
    {
        public static void Log(Type type, string method, string message, int level)
        {
            Trace.WriteLine(string.Format("[{0}] {1}.{2}: {3}", level, type.Name, method, message));
        }
    }
}
