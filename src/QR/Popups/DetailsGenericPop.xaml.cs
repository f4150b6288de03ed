/*
 * Shows a list of strings in a popup that slides in and out from the bottom, after cleaning each
 * string of quotes and literal backslash-n sequences; tapping the button closes the topmost popup.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace PrivaVia.View.QR.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsGenericPop : PopupPage
    {
        public DetailsGenericPop(string[] slip)
        {
            InitializeComponent();
            Animation= new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
            TapGestureRecognizer TGR = new TapGestureRecognizer();
            TGR.Tapped += TGR_Tapped;
            btn.GestureRecognizers.Add(TGR);
            // Edits the caller's array in place, so the caller also sees the cleaned strings.
            for (int i = 0; i < slip.Length; i++)
            {
                slip[i] = slip[i].Replace('"', ' ').Trim(); 
                // Removes the two-character text backslash plus n, not real newlines; e.g.
                // "\"a\\nb\"" becomes "a\\nb" after the quote step, then "ab".
                slip[i] = slip[i].Replace("\\n","").Trim(); 
            }
            lblTitle.Text = "Document Details";
            DetailsView.ItemsSource = slip;
        }

        async void TGR_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
        /// <summary>
        /// This overload wires no tap handler and sets no items or title.
        /// </summary>
        public DetailsGenericPop()
        {
            InitializeComponent();
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
        }

    }
}
