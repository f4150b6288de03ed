using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PrivaVia.Stubs;
using Xunit;

namespace PrivaVia.Tests
{
    /// <summary>
    /// Each test starts the app anew in the stand-in phone, and works it as its user does.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// The codes are the keys of documents.json in file order, so codes[0] to codes[2] must be
        /// its first three documents.
        /// </summary>
        static readonly string[] codes = JObject.Parse(File.ReadAllText("documents.json")).Properties().Select(document => document.Name).ToArray();
        /// <summary>
        /// The server is built only on first use, so tests that never look up a long code run
        /// without it; Lazy also limits simultaneous first uses to a single start.
        /// </summary>
        static readonly Lazy<HttpListener> server = new Lazy<HttpListener>(() =>
        {
            // Binding to port 0 makes the system pick a free loopback port, which is released at
            // once so the server can take it; the address goes into BELNENEX_SERVER, which Context
            // reads on each request.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("BELNENEX_SERVER", $"http://127.0.0.1:{port}/");
            return BelnenexServer.Start(port);
        });

        static string ScanOnHome(Phone phone, string code)
        {
            // QR.jpg is the home picture's on-screen text; the phone taps that picture or its
            // nearest parent that has a tap recognizer.
            phone.Do("tap QR.jpg");
            return phone.Do("scan " + code);
        }

        static string ScanOnQrCode(Phone phone, string code)
        {
            phone.Do("tab QR Code");
            phone.Do("tap img");
            return phone.Do("scan " + code);
        }

        [Fact]
        public void StartShowsHomeAndQrCodePages()
        {
            var phone = new Phone();
            // Named elements show as # plus their field name, pictures show their file in
            // parentheses and buttons show their text in brackets, so this pins both the names and
            // their order.
            Assert.Contains("== ScanPage ==\n#master\n#first\n(QR.jpg)\n#close [Close Application]", phone.Screen());
            var qrCode = phone.Do("tab QR Code");
            Assert.Contains("== QRCode ==\nQR Code\nUse back camera", qrCode);
            Assert.Contains("#lblVersion Version: 1.0.0", qrCode);
        }

        [Fact]
        public void ResultSlipScanShowsResultPage()
        {
            var screen = ScanOnHome(new Phone(), "REG0012::Jane Wanjiru::78");
            Assert.Contains("#StudentName Jane Wanjiru\nReg Num: \n#Regnum REG0012\nScore: \n#Score 78", screen);
        }

        [Fact]
        public void ResultSlipScanRefusesWhatIsNoSlip()
        {
            var phone = new Phone();
            // Codes with two parts, with four parts, and with a longer first part each raise the
            // same alert, and OK dismisses it back to the scan page.
            foreach (var code in new[] { "A::B", "A::B::C::D", "REG00120012::Jane::78" })
            {
                Assert.Contains("alert BELNENEX Result QR Scanner: Ensure it is a valid BELNENEX Result Slip, try again", ScanOnHome(phone, code));
                Assert.Contains("== ScanPage ==", phone.Do("OK"));
            }
            phone.Do("tap QR.jpg");
            // Cancelling the camera gives the app a null result, which raises the no-result alert.
            Assert.Contains("alert No result!: No result found [Ok]", phone.Do("cancel"));
            phone.Do("Ok");
            // This is set before the try, but the finally still restores it, because the
            // permission store is one static object shared by every test.
            CrossPermissions.Current.SetStatus(Permission.Camera, PermissionStatus.Denied);
            try
            {
                Assert.Contains("alert Camera Access Denied: Can not continue, try again [OK]", phone.Do("tap QR.jpg"));
                phone.Do("OK");
                CrossPermissions.Current.SetStatus(Permission.Camera, PermissionStatus.Granted);
                // The stub turns Unknown into Granted when the app requests it, so this scan still
                // reaches the result page.
                CrossPermissions.Current.SetStatus(Permission.Storage, PermissionStatus.Unknown);
                Assert.Contains("#Regnum REG0012", ScanOnHome(phone, "REG0012::Jane Wanjiru::78"));
            }
            finally
            {
                CrossPermissions.Current.SetStatus(Permission.Camera, PermissionStatus.Granted);
                CrossPermissions.Current.SetStatus(Permission.Storage, PermissionStatus.Granted);
            }
        }

        [Fact]
        public void GoBackHomeAsksThenReturnsHome()
        {
            var phone = new Phone();
            ScanOnHome(phone, "REG0012::Jane Wanjiru::78");
            Assert.Contains("== ResultPage ==", phone.Do("back"));
            Assert.Contains("alert Alert: Go Home? [YES] [NO]", phone.Do("tap Go Back Home"));
            Assert.Contains("== ResultPage ==", phone.Do("NO"));
            phone.Do("tap home");
            Assert.Contains("== ScanPage ==", phone.Do("YES"));
        }

        [Fact]
        public void CloseApplicationAsksThenQuits()
        {
            var phone = new Phone();
            Assert.Contains("alert Alert: Close Application? [YES] [NO]", phone.Do("tap Close Application"));
            phone.Do("NO");
            Assert.False(phone.Closed);
            phone.Do("tap close");
            phone.Do("YES");
            Assert.True(phone.Closed);
        }

        [Fact]
        public void ShortCodeOpensNotificationDetailsAndOkClosesIt()
        {
            var phone = new Phone();
            var screen = ScanOnQrCode(phone, "REG0099::Amina Otieno::64");
            Assert.Contains("#lblTitle Result Notification Details\n#lblRegNum Reg: REG0099\n#lblName Name: Amina Otieno\n#lblScore Score: 64", screen);
            // Opening the popup stopped the camera, so a second scan is refused by the phone
            // itself.
            Assert.StartsWith("The camera is not scanning.", phone.Do("scan REG0100::Other::1"));
            Assert.Contains("== QRCode ==", phone.Do("tap Ok"));
        }

        [Fact]
        public void DetailsStripOpensTheLastCodeAgain()
        {
            var phone = new Phone();
            phone.Do("tab QR Code");
            Assert.Contains("alert Scanned QR Code: No QR Code details available, scan a new one [OK]", phone.Do("tap skl"));
            phone.Do("OK");
            ScanOnQrCode(phone, "REG0099::Amina Otieno::64");
            phone.Do("tap Ok");
            // Once Ok has closed the popup, the strip opens the last code's details again.
            Assert.Contains("#lblRegNum Reg: REG0099", phone.Do("tap Tap here to see code details"));
        }

        [Fact]
        public void ShortCodeRefusesWhatIsNoDocument()
        {
            var phone = new Phone();
            foreach (var code in new[] { "X::Y", "REG00990099::Amina::64" })
            {
                Assert.Contains("alert Scanned QR Code: Ensure it is a valid BELNENEX Result Slip or Admission Letter [OK]", ScanOnQrCode(phone, code));
                phone.Do("OK");
            }
            // An empty code gets a different alert from the malformed short codes above.
            Assert.Contains("alert Scanned QR Code: Ensure it is a valid BELNENEX Document [OK]", ScanOnQrCode(phone, ""));
        }

        [Fact]
        public void LongCodeIsLookedUpOnTheServer()
        {
            // Reading the value starts the server and sets BELNENEX_SERVER before the new phone
            // looks the code up.
            _ = server.Value;
            var screen = ScanOnQrCode(new Phone(), codes[0]);
            // This first document is an array, so the server answers with one '|'-joined string,
            // which shows as list items, each of which the phone's screen prefixes with '- '.
            Assert.Contains("#lblTitle Document Details\n#DetailsView - Document: Certificate of Good Conduct\n- Name: Peter Kamau\n- Reg: CGC20417\n- Issued: 2024-03-18\n#btn", screen);
        }

        [Fact]
        public void LongCodeReplyPicksItsPopup()
        {
            _ = server.Value;
            var phone = new Phone();
            Assert.Contains("#lblTitle Admission Details\n#lblRegNum Reg: ADM2231\n#lblName Name: Grace Njeri\n#lblCourse Course: BSc Computer Science", ScanOnQrCode(phone, codes[1]));
            phone.Do("tap Ok");
            Assert.Contains("#lblTitle Result Slip Details\n#lblRegNum Reg: RES0457\n#lblName Name: John Mwangi\n#lblDOB DOB: 2006-09-14\n#lblScore Score: 81", ScanOnQrCode(phone, codes[2]));
            phone.Do("tap Ok");
            // A code of 160 Z's is not a key in documents.json, so the server answers 404 with its
            // message; Context throws with that text and the alert shows it.
            Assert.Contains("alert Scanned QR Code: No BELNENEX document was issued under this code [OK]", ScanOnQrCode(phone, new string('Z', 160)));
        }
    }
}
