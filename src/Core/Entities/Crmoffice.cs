using System;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// An office of the CRM, imported from a feed agency under the agency's id.
    /// </summary>
    public class Crmoffice
    {
        public ulong CrmOfficeId { get; set; }
        public int StatusId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Mobile { get; set; }
        public string Website { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public ulong CountryId { get; set; }
        public Country Country { get; set; }
        public ulong CrmId { get; set; }
        public DateTime? UpdateDateTime { get; set; }
    }
}
