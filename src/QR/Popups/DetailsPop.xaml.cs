/*
 * Shows a popup that slides in and out at the bottom, listing a slip's registration number, names
 * and course, and closes when btn is tapped. The parameterless constructor only loads the layout
 * and animation, leaving the labels as the XAML sets them and adding no close tap.
 */
using PrivaVia.Model.HC;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrivaVia.View.QR.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailsPop : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DetailsPop(ResultSlip slip)
		{
			InitializeComponent ();
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);

            TapGestureRecognizer tapFrame = new TapGestureRecognizer();
            tapFrame.Tapped += TGR_Tapped;
            btn.GestureRecognizers.Add(tapFrame);

            lblTitle.Text = "Admission Details";
            // A null slip throws here, after the layout is already built.
            lblRegNum.Text = slip.RegNumber;
            lblName.Text = slip.Names;
            lblCourse.Text = slip.Course;
        }

        async void TGR_Tapped(object sender, EventArgs e)
        {
            // Removes the topmost popup, which is this one only if it was the last one pushed.
            await PopupNavigation.Instance.PopAsync();
        }
        public DetailsPop ()
		{
			InitializeComponent ();
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
        }
	}
}
