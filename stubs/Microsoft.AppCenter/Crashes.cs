// Stands in for Microsoft.AppCenter.Crashes.Crashes: a tracked error is written to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var props = properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}")) + "}";
            Console.Error.WriteLine($"[crashes] {exception}{props}");
        }
    }
}
