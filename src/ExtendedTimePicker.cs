/*
 * A TimePicker carrying a NullText bindable string with two-way default binding, read and written
 * through GetValue and SetValue.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class ExtendedTimePicker : TimePicker
    {
		public const string NullTextPropertyName = "NullText"; 

		public static readonly BindableProperty NullTextProperty = 
			BindableProperty.Create<ExtendedDatePicker, string>( 
				i => i.NullText, null,  
				BindingMode.TwoWay 
			); 

		public string NullText 
		{ 
			get { return (string)GetValue(NullTextProperty); } 
			set { SetValue(NullTextProperty, value); } 
		} 
	}
}
