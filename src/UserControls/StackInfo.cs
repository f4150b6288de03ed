/*
 * Stacks two labels vertically behind plain text properties and relays taps from a recognizer
 * attached to the whole view.
 */
using System;
using Xamarin.Forms;

namespace PrivaVia.UserControls
{
    /// <summary>
    /// A strip of two lines of text that raises Touched when it is tapped.
    /// </summary>
    public class StackInfo : ContentView
    {
        readonly Label upper = new Label();
        readonly Label lower = new Label();

        public event EventHandler Touched;

        public StackInfo()
        {
            Content = new StackLayout { Children = { upper, lower } };
            var tap = new TapGestureRecognizer();
            // Passes this view, not the recognizer, as sender; a tap with no subscriber is
            // dropped.
            tap.Tapped += (sender, e) => Touched?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        public string UpperText
        {
            get => upper.Text;
            set => upper.Text = value;
        }

        public string LowerText
        {
            get => lower.Text;
            set => lower.Text = value;
        }
    }
}
