using System.Collections.Generic;
using static Syrenor.Zaldevex.Common.LoggingContext;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// Base for the facade managers, giving each call a fresh logging context.
    /// </summary>
    public abstract class BaseManager
    {
        protected BaseManager()
        {
        }

        protected static void CreateLoggingContext(string key, object value)
        {
            // Clearing first means the shared context carries only the current call's values, not
            // properties left over from an earlier call.
            SharedLoggingContext.Properties.Clear();
            SharedLoggingContext.Add(key, value);
        }

        protected static void CreateLoggingContext(Dictionary<string, object> dict)
        {
            SharedLoggingContext.Properties.Clear();
            SharedLoggingContext.Add(dict);
        }
    }
}
