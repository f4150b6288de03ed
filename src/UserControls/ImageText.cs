using Xamarin.Forms;

namespace PrivaVia.UserControls
{
    /// <summary>
    /// A step of a page: a picture above its text.
    /// </summary>
    public class ImageText : ContentView
    {
        readonly Image image = new Image();
        readonly Label text = new Label();

        public ImageText()
        {
            Content = new StackLayout { Children = { image, text } };
        }

        public ImageSource Source
        {
            get => image.Source;
            set => image.Source = value;
        }

        public string Text
        {
            get => text.Text;
            set => text.Text = value;
        }
    }
}
