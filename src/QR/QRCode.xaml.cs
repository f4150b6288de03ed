/*
 * Turns a scanned QR code into a details popup. Tapping either of two elements pushes a
 * torch-enabled scanner page, and its result pops the scanner and passes the text to CheckQRCode.
 * Text under 150 or over 300 characters is parsed locally as three "::"-separated fields. Text of
 * 150 to 300 characters is looked up through Context and kept either as a '|'-split array or as a
 * ResultSlip. The Slip and GenericSlip properties carry that result to Skl_Touched, which picks
 * the popup and is also called directly after each successful parse.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using PrivaVia.Interface;
using PrivaVia.Model;
using PrivaVia.Model.HC;
using PrivaVia.UserControls;
using PrivaVia.View.QR.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace PrivaVia.View.QR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCode : ContentPage
    {
        /// <summary>
        /// Parsed slip from the last scan; Skl_Touched checks it before GenericSlip, so when both
        /// are set the slip wins.
        /// </summary>
        ResultSlip Slip { get; set; }
        /// <summary>
        /// Fields from a service reply that contained '|', shown by the generic popup only when
        /// Slip is null.
        /// </summary>
        string[] GenericSlip { get; set; }


        /// <summary>
        /// Registered with ContentPage as declaring type and "Title" as default; the constructor
        /// replaces it with "Scan code".
        /// </summary>
        public static readonly BindableProperty AppTitleProperty = BindableProperty.Create(nameof(AppTitle),
            typeof(string), typeof(ContentPage), "Title");


        public string AppTitle
        {
            get => (string) GetValue(AppTitleProperty);
            set => SetValue(AppTitleProperty, value);
        }

        public QRCode()
        {
            this.InitializeComponent();

           
            var versionString = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
            var buildString = DependencyService.Get<IAppVersionAndBuild>().GetBuildNumber();

            lblVersion.Text = $"Version: {versionString}";

            NavigationPage.SetHasNavigationBar(this, false);
            AppTitle = "Scan code";
            // One recognizer is shared by both elements, so a tap on either opens the scanner.
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += TGR_Tapped;
            cv.GestureRecognizers.Add(tgr);
            img.GestureRecognizers.Add(tgr);
            skl.Touched += Skl_Touched;

        }

        private async void TGR_Tapped(object sender, EventArgs e)
        {
           
            // The loading dialog is disposed once the scanner page has been pushed, not when
            // scanning ends.
            using (UserDialogs.Instance.Loading("Please Wait"))
            {
                
                try
                {
                    var scanPage = new Scanner()
                    {
                        HasTorch =true
                    };
                    
                    scanPage.OnScanResult += result =>
                    {
                        // Stops the scanner so later frames raise no further results while the
                        // page is being popped.
                        scanPage.IsScanning = false;
                        
                        // Popping and alerts run on the main thread. A null result passes null
                        // text, which CheckQRCode reports as invalid.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PopAsync();
                            CheckQRCode(result?.Text);
                        });

                    };

                    await Navigation.PushAsync(scanPage);
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Scanned QR Code",ex.Message,"OK");
                }
            }

        }

        private async void Skl_Touched(object sender, EventArgs e)
        {

            using (UserDialogs.Instance.Loading("Please Wait"))
            {
                // Returns while any popup is open, so repeated touches or a rescan don't stack a
                // second details popup.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    return;
                }
                    if (Slip!=null)
                    {
                        // Empty Course with empty DOB selects the notification popup, empty Course
                        // with a DOB the score popup, and any Course the full details popup.
                        if (Slip.Course == "" || Slip.Course == null)
                        {
                            if (Slip.DOB == "" || Slip.DOB == null)
                            {
                                await PopupNavigation.Instance.PushAsync(new NotificationDetailsPop(Slip));
                            }
                            else
                            {
                                await PopupNavigation.Instance.PushAsync(new ScoreDetailsPop(Slip));
                            }
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new DetailsPop(Slip));
                        }

                    }
                    else if (GenericSlip != null)
                    {
                        await PopupNavigation.Instance.PushAsync(new DetailsGenericPop(GenericSlip));
                    }
                    else
                    {
                        await DisplayAlert("Scanned QR Code", "No QR Code details available, scan a new one", "OK");
                    }
            }

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the default back handling to run after the pop to root has
            // started.
            Navigation.PopToRootAsync();
            return false;
        }

        private async void CheckQRCode (string text)
        {
            using (UserDialogs.Instance.Loading("Please Wait"))
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    await DisplayAlert("Scanned QR Code", "Ensure it is a valid BELNENEX Document", "OK");
                    return;
                }
                else if (text?.Length < 150 || text?.Length>300)
                {
                    
                    var fields = text.Split(new string[] { "::" }, StringSplitOptions.None);
                    // Requires exactly three fields: "A::B::C" passes, "A::B" or "A::B::C::D" is
                    // rejected.
                    if (fields.Length<3 || fields.Length>3)
                    {
                        await DisplayAlert("Scanned QR Code", "Ensure it is a valid BELNENEX Result Slip or Admission Letter", "OK");
                        return;
                    }
                    else if (fields[0].Trim().Length>10)
                    {
                        await DisplayAlert("Scanned QR Code", "Ensure it is a valid BELNENEX Result Slip or Admission Letter", "OK");
                        return;
                    }
                    // Course is set empty, so Skl_Touched never picks DetailsPop for a locally
                    // parsed code. GenericSlip isn't cleared here, but Slip is checked first.
                    Slip = new ResultSlip()
                    {
                        RegNumber = fields[0],
                        Score = fields[2],
                        Names = fields[1],
                        Course = ""
                    };
                    // Opens the matching popup straight away, without waiting for a touch.
                    Skl_Touched(this, new EventArgs());
                }

                else
                {
                    
                    try
                    {
                        // Both results are cleared before the lookup so a failed lookup leaves no
                        // stale details for Skl_Touched to show.
                        GenericSlip = null;
                        Slip = null;
                        var details = await new Context().GetDetails(text.Trim());

                        // A '|' in the reply marks the generic format; otherwise Context converts
                        // the reply into a ResultSlip.
                        if (details.Contains('|'))
                        {
                            GenericSlip = details.Split('|');
                        }
                        else
                        {
                            Slip = new Context().GetDetailAsSlip(details);
                        }
                        Skl_Touched(this, new EventArgs());

                    }
                    catch (Exception ex)
                    {
                        // Errors from the lookup or conversion are shown as the alert text.
                        await DisplayAlert("Scanned QR Code",ex.Message,"OK");
                    }

                    

                }


            }

        }
    }
}
