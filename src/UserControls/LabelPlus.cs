using Xamarin.Forms;

namespace PrivaVia.UserControls
{
    /// <summary>
    /// A field of a details popup: its title beside its text.
    /// </summary>
    public class LabelPlus : ContentView
    {
        readonly Label title = new Label();
        readonly Label text = new Label();

        public LabelPlus()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, text } };
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }

        public string Text
        {
            get => text.Text;
            set => text.Text = value;
        }
    }
}
