using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Converts enum values to the localized text of their [Description] resource id. A value
    /// without a description converts as its name.
    /// </summary>
    internal class EnumDescConverter : EnumConverter
    {
        public EnumDescConverter(Type enumType)
            : base(enumType)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                string resourceId = getDescription(value.ToString());
                if (resourceId != null)
                {
                    return LocalResources.GetString(resourceId);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The [Description] of the named enum field, or null when it has none or the name is not
        /// a single defined value.
        /// </summary>
        private string getDescription(string fieldName)
        {
            FieldInfo field = EnumType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                return null;
            }
            DescriptionAttribute attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute?.Description;
        }
    }
}
