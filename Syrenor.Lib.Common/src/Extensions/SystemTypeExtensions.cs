/*
 * Reflection helpers: one checks whether a type has a public property of a given name, and the
 * other copies public instance property values from one object onto another by matching names.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;


namespace Syrenor.Lib.Common.Extensions
{
    public static class SystemTypeExtensions
    {
        /// <summary>
        /// The name match is case-sensitive, as with the default lookup of Type.GetProperty.
        /// </summary>
        public static bool HasProperty(this Type obj, string propertyName)
        {
            bool result = obj.GetProperty(propertyName) != null;
            return result;
        }

        /// <summary>
        /// Properties are taken from the runtime types of both objects and matched by name. Only
        /// writable target properties are set, and values are copied as they are, so reference-type
        /// properties end up shared between the two objects. toObject itself is changed and then
        /// returned.
        /// </summary>
        public static T CopyObjectTo<T>(this T fromObject, T toObject)
        {
            PropertyInfo[] properties = fromObject!.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo[] array = toObject!.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
          
            foreach (PropertyInfo p in properties)
            {
                
                PropertyInfo value = array.FirstOrDefault((PropertyInfo a) => a.Name == p.Name);

                if (value != null && value.CanWrite)
                {
                    value.SetValue(toObject, RuntimeHelpers.GetObjectValue(p.GetValue(fromObject, null)), null);
                }
            }

            return toObject;
        }
    }
}
