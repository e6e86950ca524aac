using Xamarin.Forms;

namespace taldetra
{
    /// <summary>
    /// Check box whose Checked reads and sets IsChecked.
    /// </summary>
    public class CustomCheckbox : CheckBox
    {
        public bool Checked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }
    }
}
