using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// The description of one property shown in the property pane. Its value is read through
    /// GetValue and written through SetValue; a property without SetValue is read-only, one
    /// without ResetValue cannot be reset.
    /// </summary>
    public class PropertySpec
    {
        internal PropertySpec(string name, string category, Type propertyType, GetValueHandler getValue)
        {
            Name = name;
            Category = category;
            PropertyType = propertyType;
            GetValue = getValue;
        }

        /// <summary>
        /// The label the pane shows.
        /// </summary>
        internal string Name { get; private set; }

        internal string Category { get; private set; }

        internal Type PropertyType { get; private set; }

        internal GetValueHandler GetValue { get; private set; }

        internal SetValueHandler SetValue { get; set; }

        internal ResetValueHandler ResetValue { get; set; }

        /// <summary>
        /// Opens the property's own editor on the value and returns the value to keep.
        /// </summary>
        internal Func<object, object> Edit { get; set; }
    }
}
