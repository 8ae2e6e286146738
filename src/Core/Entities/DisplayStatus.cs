namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A display status of an estate.
    /// </summary>
    public class DisplayStatus
    {
        public ulong DisplayStatusId { get; set; }
    }
}
