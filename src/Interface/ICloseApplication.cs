/*
 * Contract for a service that quits the running app.
 */
namespace PrivaVia.Interface
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
