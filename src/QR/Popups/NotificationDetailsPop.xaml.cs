/*
 * Shows a result slip's registration number, names and score in a popup that slides in from the
 * bottom. Tapping btn closes it. The parameterless constructor builds the same sliding page but
 * fills no labels and wires no tap handler.
 */
using PrivaVia.Model.HC;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrivaVia.View.QR.Popups
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailsPop : PopupPage
    {
        public NotificationDetailsPop(ResultSlip slip)
        {
            InitializeComponent();
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);

            // A tap gesture on btn is the only close path this page wires up.
            TapGestureRecognizer TGR = new TapGestureRecognizer();
            TGR.Tapped += TGR_Tapped;
            btn.GestureRecognizers.Add(TGR);


            lblTitle.Text = "Result Notification Details";
            lblRegNum.Text = slip.RegNumber;
            lblName.Text = slip.Names;
            lblScore.Text = slip.Score;
        }
        private async void TGR_Tapped(object sender, EventArgs e)
        {
            // Pops whichever popup is on top of the navigation stack.
            await PopupNavigation.Instance.PopAsync();
        }
        /// <summary>
        /// Tapping btn does nothing on pages built here.
        /// </summary>
        public NotificationDetailsPop()
        {
            InitializeComponent();
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
        }
    }

}
