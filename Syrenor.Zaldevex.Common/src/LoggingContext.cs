/*
 * Gathers key/value properties into one process-wide dictionary and flattens values as they
 * arrive. A null becomes a marker string, a sequence becomes one indexed key per item, a class
 * object becomes one entry per public instance property, and any other value is stored as it is.
 * Keys are never overwritten, because a repeated key gets a numeric suffix.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syrenor.Zaldevex.Common
{
    public sealed class LoggingContext
    {
        private static LoggingContext _sharedLoggingContext;

        private Dictionary<string, object> _properties;

        private LoggingContext()
        { }

        public static LoggingContext SharedLoggingContext
        {
            // Created on first access and reused after that.
            get { return _sharedLoggingContext ?? (_sharedLoggingContext = new LoggingContext()); }
        }

        public Dictionary<string, object> Properties
        {
            get { return _properties ?? (_properties = new Dictionary<string, object>()); }
        }

        public void Add(Dictionary<string, object> dictionary)
        {
            foreach (var item in dictionary)
            {
                Add(item.Key, item.Value);
            }
        }

        public void Add(string key, object value)
        {
            if (value == null)
            {
                AddNoEval(key, "val-NULL");
            }
            else if (value is string)
            {
                AddNoEval(key, value);
            }
            else
            {
                var enumValue = value as System.Collections.IEnumerable;
                if (enumValue != null)
                {
                    var i = 0;
                    foreach (var item in enumValue)
                    {
                        // For example, key "ids" with the list {5, 7} gives "ids[0]" = 5 and
                        // "ids[1]" = 7. Each item goes back through Add, so nested values are
                        // flattened as well.
                        Add(string.Format("{0}[{1}]", key, i), item);
                        i++;
                    }
                }
                else if (value.GetType().IsClass)
                {
                    var properties = value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    foreach (var p in properties)
                    {
                        try
                        {
                              // Flattening goes only one level deep, because property values are
                              // stored without further evaluation. A getter that throws, or an
                              // indexed property, records a placeholder instead.
                              AddNoEval(key + "." + p.Name, p.GetValue(value));
                        }
                        catch (Exception)
                        {
                            AddNoEval(key + "." + p.Name, "<error reading value>");
                        }
                    }
                }
                else
                {
                    AddNoEval(key, value);
                }
            }
        }

        /// <summary>
        /// If "user" is taken, the value is stored under "user1", then "user2", and so on.
        /// </summary>
        private void AddNoEval(string key, object value)
        {
            var i = 0;
            var uniqueKey = key;
            while (Properties.ContainsKey(uniqueKey))
            {
                i++;
                uniqueKey = key + i.ToString();
            }

            Properties.Add(uniqueKey, value);
        }
    }
}
