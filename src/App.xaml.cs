/*
 * Sets the app's main page to two tabs, Home holding the scan page and QR Code holding the QR
 * page, each inside its own navigation stack.
 */
using PrivaVia.View;
using PrivaVia.View.QR;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrivaVia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new TabbedPage
            {
                Children =
                {
                    new NavigationPage(new ScanPage()) { Title = "Home" },
                    new NavigationPage(new QRCode()) { Title = "QR Code" }
                }
            };
        }
    }
}
