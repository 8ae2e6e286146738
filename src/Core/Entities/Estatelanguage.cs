namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The description of an estate in one language.
    /// </summary>
    public class Estatelanguage
    {
        public ulong EstateLanguageId { get; set; }
        public ulong EstateId { get; set; }
        public string LanguageId { get; set; }
        public string Description { get; set; }
    }
}
