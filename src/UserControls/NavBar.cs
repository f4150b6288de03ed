using Xamarin.Forms;

namespace PrivaVia.UserControls
{
    /// <summary>
    /// The bar at the top of a page: its title, and a hint under it.
    /// </summary>
    public class NavBar : ContentView
    {
        readonly Label title = new Label();
        readonly Label info = new Label();

        public NavBar()
        {
            Content = new StackLayout { Children = { title, info } };
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }

        public string Info
        {
            get => info.Text;
            set => info.Text = value;
        }
    }
}
