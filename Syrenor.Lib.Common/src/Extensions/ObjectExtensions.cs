/*
 * Compares two objects by the values of their public properties, read through reflection, rather
 * than by reference alone.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Syrenor.Lib.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The same reference, including both null, counts as equal, and exactly one null counts as
        /// unequal. Otherwise each public property of obj's runtime type is read from both objects
        /// and compared with the first value's Equals, stopping at the first difference. another is
        /// read through obj's PropertyInfo objects, so it must be of obj's type or derived from it,
        /// and properties found only on another's type are ignored. Nested objects are compared by
        /// their own Equals, not recursively.
        /// </summary>
        public static bool ObjectsAreEqual(this object? obj, object? another)
        {
            bool result;
            bool flag = object.ReferenceEquals(RuntimeHelpers.GetObjectValue(obj), RuntimeHelpers.GetObjectValue(another));

            if (flag)
            {
                result = true;
            }
            else
            {
                bool flag2 = obj == null || another == null;
                
                if (flag2)
                {
                    result = false;
                }
                else
                {
                    bool flag3 = true;
                    PropertyInfo[] properties = obj.GetType().GetProperties();
                    
                    for (int i = 0; i < properties.Length; i = checked(i + 1))
                    {
                        PropertyInfo propertyInfo = properties[i];
                        object ObjValue = RuntimeHelpers.GetObjectValue(propertyInfo.GetValue(RuntimeHelpers.GetObjectValue(obj), null));
                        object OtherValue = RuntimeHelpers.GetObjectValue(propertyInfo.GetValue(RuntimeHelpers.GetObjectValue(another), null));
                        // Two null values count as equal for this property, and the loop moves on.
                        bool flag4 = ObjValue == null & OtherValue == null;

                        if (!flag4)
                        {
                            if (ObjValue == null & OtherValue != null)
                            {
                                flag3 = false;
                                break;
                            }

                            if (ObjValue != null & OtherValue == null)
                            {
                                flag3 = false;
                                break;
                            }

                            if (!ObjValue.Equals(RuntimeHelpers.GetObjectValue(OtherValue)))
                            {
                                flag3 = false;
                                break;
                            }
                        }
                    }

                    result = flag3;
                }
            }

            return result;
        }
    }
}
