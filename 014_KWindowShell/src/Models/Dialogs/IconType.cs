/*
 * Maps each dialog icon kind to its image resource path through EnumDescription, read by
 * EnumHelper.
 */
using K.Core.Attributes;

namespace K.WindowShell.Models.Dialogs
{
    public enum IconType
    {
        [EnumDescription("/K.WindowShell;component/Images/fail.png")] fail,
        [EnumDescription("/K.WindowShell;component/Images/warn.png")] warn,
        [EnumDescription("/K.WindowShell;component/Images/success.png")] success
    }
}
