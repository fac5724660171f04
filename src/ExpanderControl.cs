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
        }

        /// <summary>
        /// This hides base.IsExpanded rather than overriding it, so a binding, the header toggle or
        /// a call through an Expander reference still collapses the control; only callers typed as
        /// ExpanderControl are blocked.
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
