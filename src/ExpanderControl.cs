using System.Windows;
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// An Expander that can be told to refuse to collapse.
    /// </summary>
    public class ExpanderControl : Expander
    {
        public static DependencyProperty CollapsableProperty;
        public bool Collapsable
        {
            get{ return (bool)GetValue(CollapsableProperty); }
            set{ SetValue(CollapsableProperty, value); }
        }

        static ExpanderControl()
        {
            CollapsableProperty = DependencyProperty.Register("Collapsable", typeof(bool), 
                typeof(ExpanderControl), 
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));
            // The default style key makes WPF look up the theme style written for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderControl), new FrameworkPropertyMetadata(typeof(ExpanderControl)));
            // Coercion keeps the control expanded while it may not collapse, whoever sets
            // IsExpanded: a binding, the header toggle or a call through an Expander reference.
            IsExpandedProperty.OverrideMetadata(typeof(ExpanderControl), new FrameworkPropertyMetadata(false, null, coerceIsExpanded));
        }

        private static object coerceIsExpanded(DependencyObject d, object value)
        {
            return (bool)value || ((ExpanderControl)d).Collapsable ? value : true;
        }

        /// <summary>
        /// This hides base.IsExpanded; the coercion above blocks a collapse whichever property is
        /// set.
        /// </summary>
        public new bool IsExpanded
        {
            get
            {
                return base.IsExpanded;
            }
            set
            {
                if ( value == false && ! this.Collapsable )
                    return;

                base.IsExpanded = value;
            }
        }
    }//class
}
