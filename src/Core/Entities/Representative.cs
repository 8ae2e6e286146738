namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A representative of an office, imported from a feed user under the user's id.
    /// </summary>
    public class Representative
    {
        public ulong RepresentativeId { get; set; }
        public int StatusId { get; set; }
        public ulong CrmOfficeId { get; set; }
        public Crmoffice CrmOffice { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Directline { get; set; }
        public Picture Picture { get; set; }
    }
}
