/*
 * Registered with DependencyService, it reads the version of App's assembly once and returns its
 * first three parts as the version number and its fourth as the build.
 */
using PrivaVia.Interface;
using Xamarin.Forms;

[assembly: Dependency(typeof(PrivaVia.Services.AppVersionAndBuild))]
namespace PrivaVia.Services
{
    public class AppVersionAndBuild : IAppVersionAndBuild
    {
        static readonly System.Version version = typeof(App).Assembly.GetName().Version;

        public string GetVersionNumber() => version.ToString(3);

        public string GetBuildNumber() => version.Revision.ToString();
    }
}
