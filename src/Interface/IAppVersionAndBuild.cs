/*
 * Contract for reading the app's version number and build number as text.
 */
namespace PrivaVia.Interface
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
