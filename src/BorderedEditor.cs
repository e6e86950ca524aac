/*
 * An editor that changes colour with focus: a white background and black text while it has focus,
 * and App.controlGrey with white text once focus leaves.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class BorderedEditor : Editor
    {
        public BorderedEditor()
        {
            // The constructor sets no starting colours, so the colours only change once the first
            // focus event fires.
            this.Focused += (sender, e) =>
            {
                this.BackgroundColor = Color.White;
                this.TextColor = Color.Black;
            };

            this.Unfocused += (sender, e) =>
            {
                this.BackgroundColor = App.controlGrey;
                this.TextColor = Color.White;
            };
        }
    }
}
