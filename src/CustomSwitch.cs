/*
 * Switch subclass that adds two bindable string properties, TextOn and TextOff, defaulting to "On"
 * and "Off"; this class stores them but does not display them itself.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class CustomSwitch : Switch
    {
        /// <summary>
        /// The expression p =&gt; p.TextOn names the property for the generic Create overload, and
        /// OneWay is the mode bindings use when they give none.
        /// </summary>
        public static readonly BindableProperty TextOnProperty =
  BindableProperty.Create<CustomSwitch, string>(
      p => p.TextOn, "On",
      BindingMode.OneWay);

        public static readonly BindableProperty TextOffProperty =
  BindableProperty.Create<CustomSwitch, string>(
      p => p.TextOff, "Off",
      BindingMode.OneWay);

        /// <summary>
        /// Both wrappers go through GetValue and SetValue, so bindings, styles and the default
        /// value all act on the same stored value.
        /// </summary>
        public string TextOn
        {
            get { return (string)GetValue(TextOnProperty); }
            set { SetValue(TextOnProperty, value); }
        }

        public string TextOff
        {
            get { return (string)GetValue(TextOffProperty); }
            set { SetValue(TextOffProperty, value); }
        }
    }
}
