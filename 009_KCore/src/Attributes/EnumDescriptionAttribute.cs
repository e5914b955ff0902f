using System;

namespace K.Core.Attributes
{
    /// <summary>
    /// Holds one text fixed at construction; the Description property only reads it back.
    /// </summary>
    public class EnumDescriptionAttribute : Attribute
    {
        string str;

        public EnumDescriptionAttribute(string str)
        {
            this.str = str;
        }

        /// <summary>
        /// Returns exactly the string passed to the constructor, including null.
        /// </summary>
        public string Description { get { return str; } }

    }
}
