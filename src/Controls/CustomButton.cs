/*
 * A Button subtype that adds nothing, so it behaves exactly as Button.
 */
using Xamarin.Forms;

namespace PrivaVia.Controls
{
    public class CustomButton : Button
    {
    }
}
