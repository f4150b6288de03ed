/*
 * Registered with DependencyService, it quits through Application.Current.Quit, which passes the
 * request to the platform.
 */
using PrivaVia.Interface;
using Xamarin.Forms;

[assembly: Dependency(typeof(PrivaVia.Services.CloseApplication))]
namespace PrivaVia.Services
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication() => Application.Current.Quit();
    }
}
