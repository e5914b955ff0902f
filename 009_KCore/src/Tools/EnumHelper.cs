/*
 * Reads enum metadata through reflection. GetEnumDescription maps a value to its member name, then
 * returns the EnumDescriptionAttribute text on that field. ToEnum parses a member name back into a
 * value.
 */
using System;
using K.Core.Attributes;

namespace K.Core.Tools
{
    /// <summary>
    /// 枚举助手类
    /// </summary>
    public class EnumHelper
    {
        /// <summary>  
        /// 获取枚举类型的描述  
        /// </summary>  
        /// <param name="value">枚举值</param>  
        /// <returns>枚举描述</returns>  
        public static string GetEnumDescription<TEnum>(object value)
        {
            Type type = typeof(TEnum);
            if (!type.IsEnum)
                throw new ArgumentException("不是枚举类型");
            // GetName returns null for a value that has no defined member, and that case yields an
            // empty string.
            string name = Enum.GetName(type, value);
            if (name == null)
                return string.Empty;
            System.Reflection.FieldInfo field = type.GetField(name);
            object[] objs = field.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);    //获取描述属性
            if (objs == null || objs.Length == 0)    //当描述属性没有时，返回空字符串
                return string.Empty;
            EnumDescriptionAttribute descriptionAttribute = objs[0] as EnumDescriptionAttribute;
            return descriptionAttribute.Description;
        }
        /// <summary>
        /// 名称转枚举
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T ToEnum<T>(string name)
        {
            // Enum.Parse is case-sensitive here, accepts numeric strings, and throws for unknown
            // names or for a T that is not an enum.
            return (T)Enum.Parse(typeof(T), name);
        }
    }
}
