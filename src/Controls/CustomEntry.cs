using Xamarin.Forms;

namespace taldetra.Controls
{
    /// <summary>
    /// Entry that shows white text on grey when idle and black text on a light background while
    /// focused.
    /// </summary>
    public class CustomEntry:Entry
    {
        public CustomEntry()
        {
            Focused += (object sender , FocusEventArgs  e) =>
            {
                // 256 is out of the 0-255 byte range; Color.FromRgb clamps it to full intensity,
                // giving white.
                BackgroundColor = Color.FromRgb(256, 256, 256);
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
