/*
 * A DatePicker with an extra bindable NullText string, which is two-way by default and null unless
 * set, so bindings and styles can supply it.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class ExtendedDatePicker : DatePicker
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
