/*
 * A Picker subclass that adds no behaviour; its constructor is empty.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class ExtendedPicker : Picker
    {
        public ExtendedPicker()
        {

        }
    }
}
