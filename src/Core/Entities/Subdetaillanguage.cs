namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The name of a detail in one language.
    /// </summary>
    public class Subdetaillanguage
    {
        public ulong SubdetaillanguageId { get; set; }
    }
}
