/*
 * Contract for one asynchronous camera scan that yields ZXing's result.
 */
using System.Threading.Tasks;

namespace PrivaVia.Interface
{
    public interface IQrScanningService
    {
        Task<ZXing.Result> ScanAsync();
    }
}
