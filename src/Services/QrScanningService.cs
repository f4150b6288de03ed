/*
 * Registered with DependencyService, it makes a new ZXing MobileBarcodeScanner for each call and
 * returns its scan task, whose result is null when the scan is cancelled.
 */
using System.Threading.Tasks;
using PrivaVia.Interface;
using Xamarin.Forms;
using ZXing.Mobile;

[assembly: Dependency(typeof(PrivaVia.Services.QrScanningService))]
namespace PrivaVia.Services
{
    public class QrScanningService : IQrScanningService
    {
        public Task<ZXing.Result> ScanAsync() => new MobileBarcodeScanner().Scan();
    }
}
