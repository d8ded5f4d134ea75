/*
 * Holds one deserialized response: an array of RejestracjaLicencjiItem records, their count, and
 * the JSON status, error and time fields.
 */
namespace RenriVik.Models
{
    public class RejestracjaLicencji
    {
        public RejestracjaLicencjiItem[]? Items { get; set; }
        public int Count { get; set; }
        public string? JsonError { get; set; }
        public string? JsonDateTime { get; set; }
        public string? JsonStatus { get; set; }
        public int JsonStatusCode { get; set; }
    }
}
