/*
 * Shows a result slip's registration number, names, date of birth and score in a popup that slides
 * in from the bottom and closes when btn is tapped.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms.Xaml;
using PrivaVia.Model.HC;
using PrivaVia.UserControls;
using Rg.Plugins.Popup.Services;

namespace PrivaVia.View.QR.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreDetailsPop : PopupPage
	{
		public ScoreDetailsPop(ResultSlip slip)
		{
			InitializeComponent();

			this.Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);

			// The tap recognizer on btn is the only close handler wired in this file.
			TapGestureRecognizer tgr = new TapGestureRecognizer();
			tgr.Tapped += TGR_Tapped;
			btn.GestureRecognizers.Add(tgr);

			lblTitle.Text = "Result Slip Details";
			lblRegNum.Text = slip.RegNumber;
			lblName.Text = slip.Names;
			lblDOB.Text = slip.DOB;
			lblScore.Text = slip.Score;
		}


		async void TGR_Tapped(object sender, EventArgs e) 
		{
			// Pops the topmost popup, animated.
			await PopupNavigation.Instance.PopAsync(true);
		}

		/// <summary>
		/// Sets no label text and attaches no tap handler.
		/// </summary>
		public ScoreDetailsPop()
		{
			InitializeComponent();

			this.Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
		}
    }
}
