/*
 * Entry that turns white with black text while focused and App.controlGrey with white text once
 * focus leaves; neither scheme is set before the first focus change.
 */
using Xamarin.Forms;

namespace taldetra.Controls
{
    public class CustomEntry:Entry
    {
        public CustomEntry()
        {
            Focused += (object sender , FocusEventArgs  e) =>
            {
                BackgroundColor = Color.White;
                TextColor = Color.Black;
            };

            Unfocused += (object sender, FocusEventArgs e) =>
            {
                BackgroundColor = App.controlGrey; 
                TextColor = Color.White;
               
            };

        }
    }
}
