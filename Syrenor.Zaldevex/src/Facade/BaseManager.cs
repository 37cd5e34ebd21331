using System;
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

        protected static IDisposable CreateLoggingContext(string key, object value)
        {
            // Clearing first means the shared context carries only the current call's values, not
            // properties left over from an earlier call.
            SharedLoggingContext.Properties.Clear();
            SharedLoggingContext.Add(key, value);
            return new LoggingScope();
        }

        protected static IDisposable CreateLoggingContext(Dictionary<string, object> dict)
        {
            SharedLoggingContext.Properties.Clear();
            SharedLoggingContext.Add(dict);
            return new LoggingScope();
        }

        /// <summary>
        /// Each public property of the object, such as an anonymous one, gives a key and its value.
        /// </summary>
        protected static IDisposable CreateLoggingContext(object values)
        {
            var dict = new Dictionary<string, object>();
            foreach (var property in values.GetType().GetProperties())
            {
                dict.Add(property.Name, property.GetValue(values));
            }
            return CreateLoggingContext(dict);
        }

        /// <summary>
        /// Clears the shared context when the call that made it ends.
        /// </summary>
        private sealed class LoggingScope : IDisposable
        {
            public void Dispose()
            {
                SharedLoggingContext.Properties.Clear();
            }
        }
    }
}
