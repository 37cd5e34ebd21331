/*
 * Makes a new instance of the object's runtime type through its public parameterless constructor,
 * then copies every public writable property across. Reference-typed values end up shared between
 * the two objects, and fields are not copied.
 */
using System;

namespace Syrenor.Zaldevex.Common
{
    public class Clone
    {
        public static object CloneObject(object o)
        {
            Type t = o.GetType();

            var retValue = t.InvokeMember("", System.Reflection.BindingFlags.CreateInstance, null, o, null);

            System.Reflection.PropertyInfo[] pi = t.GetProperties();
            foreach (System.Reflection.PropertyInfo p in pi)
            {
                if (p.CanWrite)
                {
                    p.SetValue(retValue, p.GetValue(o, null), null);
                }
            }

            return retValue;
        }
    }
}
