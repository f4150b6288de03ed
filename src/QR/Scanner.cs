using System;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace PrivaVia.View.QR
{
    /// <summary>
    /// The camera page: it scans from the moment it is made until IsScanning is set false.
    /// </summary>
    public class Scanner : ContentPage
    {
        readonly ZXingScannerView view = new ZXingScannerView();

        public Scanner()
        {
            Title = "Scanner";
            Content = view;
            IsScanning = true;
        }

        /// <summary>
        /// Raised off the UI thread with each code read.
        /// </summary>
        public event Action<ZXing.Result> OnScanResult
        {
            add => view.OnScanResult += value;
            remove => view.OnScanResult -= value;
        }

        public bool HasTorch { get; set; }

        public bool IsScanning
        {
            get => view.IsScanning;
            set => view.IsScanning = value;
        }
    }
}
