namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The name of a sub-category in one language.
    /// </summary>
    public class Subcategorylanguage
    {
        public ulong SubcategorylanguageId { get; set; }
    }
}
