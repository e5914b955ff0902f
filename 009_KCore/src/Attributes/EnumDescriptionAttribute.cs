/*
 * An attribute holding a description string, set once by its constructor and exposed read-only.
 */
using System;

namespace K.Core.Attributes
{
    public class EnumDescriptionAttribute : Attribute
    {
        string description;

        public EnumDescriptionAttribute(string description)
        {
            this.description = description;
        }

        public string Description { get { return description; } }

    }
}
