/*
 * Declares two attributes: one for classes, holding the names Be and As, and one for properties
 * and fields, holding a type tag and two optional Type values. The code here only stores these
 * values; it reads none of them.
 */
using System;

namespace com.brinoNex.Mobile.Util.Data.Attribute
{
    /// <summary>
    /// 標示模型類別：Be 為來源名稱，As 為對應名稱。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModelData : System.Attribute
    {
        public string Be { get; set; }

        public string As { get; set; }
    }

    /// <summary>
    /// 標示模型屬性的資料型別；List 以 WrappedType 指明元素型別，Enum 以 EnumMapType 指明列舉。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ModelProperty : System.Attribute
    {
        public enum ModelPropertyType
        {
            String,
            Int32,
            Int64,
            Boolean,
            DateTime,
            Enum,
            Object,
            List
        }

        /// <summary>
        /// When an attribute leaves this unset, it is String, the first member, whose value is 0.
        /// </summary>
        public ModelPropertyType Type { get; set; }

        public Type WrappedType { get; set; }

        public Type EnumMapType { get; set; }
    }
}
