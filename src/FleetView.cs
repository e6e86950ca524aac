/*
 * Shows one image that fills the whole view, cropping where needed, with its source bound to the
 * Image property of the current binding context.
 */
using Xamarin.Forms;

namespace taldetra
{
    public class FleetView : ContentView
    {
        public FleetView()
        {
            Image image = new Image
            {
                Aspect = Aspect.AspectFill,
            };
            image.SetBinding(Image.SourceProperty, "Image");

            this.Content = image;
        }
    }
}
