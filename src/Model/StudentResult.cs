/*
 * A student's name, registration number and score, all kept as strings.
 */
namespace PrivaVia.Model
{
    public class StudentResult
    {
        public string name { get; set; }
        public string regnumber { get; set; }
        public string score { get; set; }
    }
}
