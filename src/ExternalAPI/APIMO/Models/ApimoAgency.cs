/*
 * Carries one agency record from the feed, with its city nested in the same ApimoCity type that
 * listings use.
 */
namespace TELRATEC.ExternalAPI.APIMO.Models
{
    /// <summary>
    /// An agency as the property feed writes it.
    /// </summary>
    public class ApimoAgency
    {
        public int id { get; set; }
        public bool active { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string address_more { get; set; }
        /// <summary>
        /// May be null. The office mapping tests take the office's City from its name.
        /// </summary>
        public ApimoCity city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public string url { get; set; }
    }
}
