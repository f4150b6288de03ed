/*
 * Holds a result slip's fields as strings; Context fills it by JSON deserialization.
 */
namespace PrivaVia.Model.HC
{
    public class ResultSlip
    {
        public string RegNumber { get; set; }
        public string Names { get; set; }
        public string Course { get; set; }
        public string Score { get; set; }
        public string DOB { get; set; }
    }
}
