/*
 * Card type codes; each Description attribute repeats its member's name.
 */
using System.ComponentModel;

namespace K.Core.IniConfig
{
    public enum IniEnumCardTypeCode
    {
        [Description("CK")]
        CK = 1,
        [Description("IC")]
        IC = 2
    }
}
