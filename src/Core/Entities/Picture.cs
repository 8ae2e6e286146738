namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A picture of an office's representative or estate.
    /// </summary>
    public class Picture
    {
        public ulong PictureId { get; set; }
        public string Url { get; set; }
        public ulong CrmOfficeId { get; set; }
        public int Order { get; set; }
    }
}
