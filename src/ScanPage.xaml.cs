 /*
  * Scans a QR code and opens a result page for the record it holds. A button tap first checks
  * camera and storage permissions, and asks for both if either is missing. It then runs the
  * platform scanning service, resolved through DependencyService. The scanned text must split on
  * "::" into exactly three fields, the first of which is at most ten characters once trimmed.
  * Those fields fill a StudentResult that is pushed to a ResultPage. The hardware back button is
  * swallowed, so the app can only be closed through the confirmed close button.
  */
 using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using ZXing;
using ZXing.QrCode;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Xaml;
using PrivaVia.Interface;
using PrivaVia.Model;
using System;

namespace PrivaVia.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanPage : ContentPage
    {
        public ScanPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void Btn_scanner_Clicked(object sender, EventArgs e)
        {
            // The loading overlay stays up until the using block exits, including on early returns
            // and on thrown exceptions, so it is still showing while the alerts inside are open.
            using (UserDialogs.Instance.Loading("Please Wait", null, null, true, MaskType.Clear))
            {
                try
                {
                     var camerastatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storagestatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // Permissions are requested when either one is not granted, and scanning
                    // needs both.
                    if (camerastatus != PermissionStatus.Granted || storagestatus != PermissionStatus.Granted)
                    {
                        // Both permissions are requested together even if only one was missing,
                        // and the returned map replaces both statuses.
                        var result = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                        camerastatus = result[Permission.Camera];
                        storagestatus = result[Permission.Storage];
                    }

                    if (camerastatus == PermissionStatus.Granted && storagestatus == PermissionStatus.Granted)
                    {
                        var scanner = DependencyService.Get<IQrScanningService>();
                        var scanResult = await scanner.ScanAsync();
                        if (scanResult == null)
                        {
                            await DisplayAlert("No result!", "No result found", "Ok");
                            return;
                        }

                        // StringSplitOptions.None keeps empty fields, so "ID1::Name::75" gives
                        // three fields and so does "ID1::::75", with an empty middle field.
                        string[] fields = scanResult.Text.Split(new string[] { "::" }, StringSplitOptions.None);
                        // Only exactly three fields pass, so "a::b" and "a::b::c::d" are both
                        // rejected.
                        if (fields.Length < 3 || fields.Length > 3)
                        {
                            await DisplayAlert("BELNENEX Result QR Scanner", "Ensure it is a valid BELNENEX Result Slip, try again", "OK");
                            return;
                        }

                        // The length is checked on the trimmed field, but the untrimmed field is
                        // what gets stored below.
                        if (fields[0].Trim().Length > 10)
                        {
                            await DisplayAlert("BELNENEX Result QR Scanner", "Ensure it is a valid BELNENEX Result Slip, try again", "OK");
                            return;
                        }

                        StudentResult student = new StudentResult();
                        // The text holds fields in the order registration number, name, score,
                        // which is not the order they are assigned here.
                        student.regnumber = fields[0];
                        student.score = fields[2];
                        student.name = fields[1];
                        await Navigation.PushAsync(new ResultPage(student));
                    }
                    else if (camerastatus != PermissionStatus.Unknown && storagestatus != PermissionStatus.Unknown)
                    {
                        //Permission Denied. Dot not have permission.
                        await DisplayAlert("Camera Access Denied", "Can not continue, try again", "OK");

                    }
                }
                catch (Exception ex)
                {
                    // Only the text of the inner exception, or of the exception itself if there is
                    // none, is kept, and it is rethrown as a plain Exception.
                    throw new Exception((ex.InnerException ?? ex).ToString());
                }

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it neither pops this page nor
            // exits the app.
            return true;
        }

        private async void Close_Clicked(object sender, EventArgs e)
        {
            var accept = await this.DisplayAlert("Alert", "Close Application?", "YES", "NO");
            if (!accept)
            {
                return;
            }

            var closeApp = DependencyService.Get<ICloseApplication>();
            // If no ICloseApplication implementation is registered, Get returns null and nothing
            // happens after the user confirms.
            closeApp?.closeApplication();
        }


    }
}
