namespace TELRATEC.ExternalAPI.APIMO.Models
{
    /// <summary>
    /// A user of an agency as the property feed writes it.
    /// </summary>
    public class ApimoUser
    {
        public long id { get; set; }
        public bool active { get; set; }
        public int agency { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string phone { get; set; }
        public string picture { get; set; }
    }
}
