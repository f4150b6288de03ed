// Stand-in for the ZXing.Net.Mobile and ZXing.Net.Mobile.Forms packages, which are not served
// here: the phone's camera. The host shows it a code with Camera.Show; whoever is scanning then
// gets it as a QR code result of ZXing.Net, or null when the scan is cancelled.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public static class Camera
    {
        static Action<Result> scanning;

        public static bool IsScanning => scanning != null;

        internal static void Start(Action<Result> scanner) => scanning = scanner;

        internal static void Stop(Action<Result> scanner)
        {
            if (scanning == scanner)
            {
                scanning = null;
            }
        }

        /// <summary>
        /// Shows the code to the scanner that is scanning now, or cancels its scan when code is
        /// null; false when nothing is scanning.
        /// </summary>
        public static bool Show(string code)
        {
            var scanner = scanning;
            scanner?.Invoke(code == null ? null : new Result(code, null, null, BarcodeFormat.QR_CODE));
            return scanner != null;
        }
    }

    public class MobileBarcodeScanner
    {
        public Task<Result> Scan()
        {
            var scanned = new TaskCompletionSource<Result>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action<Result> scanner = null;
            scanner = result =>
            {
                Camera.Stop(scanner);
                scanned.SetResult(result);
            };
            Camera.Start(scanner);
            return scanned.Task;
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        bool isScanning;

        /// <summary>
        /// Raised off the UI thread for each code the camera reads while scanning.
        /// </summary>
        public event Action<Result> OnScanResult;

        public bool IsScanning
        {
            get => isScanning;
            set
            {
                isScanning = value;
                if (value)
                {
                    Camera.Start(Read);
                }
                else
                {
                    Camera.Stop(Read);
                }
            }
        }

        void Read(Result result) => OnScanResult?.Invoke(result);
    }
}
