namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The name of a purpose status in one language.
    /// </summary>
    public class Purposelanguage
    {
        public ulong PurposelanguageId { get; set; }
    }
}
