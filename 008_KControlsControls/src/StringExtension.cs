/*
 * Converts a string to a requested type through that type's TypeDescriptor converter, and returns
 * default(T) or null instead of throwing when conversion fails.
 */
using System;
using System.ComponentModel;

namespace K.Controls.Controls
{
    public static class StringExtension
    {
        public static T Value<T>(this string input)
        {
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(input);
            }
            catch
            {
                // Any exception ends here, so "abc".Value<int>() returns 0, just as "0" does.
                return default(T);
            }
        }

        public static object Value(this string input, Type type)
        {
            try
            {
                return TypeDescriptor.GetConverter(type).ConvertFromString(input);
            }
            catch
            {
                return null;
            }
        }
    }
}
