namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The text of a detail value in one language.
    /// </summary>
    public class Subdetailvaluelanguage
    {
        public ulong Id { get; set; }
        public ulong SubDetailValueId { get; set; }
        public string LanguageId { get; set; }
        public string TextValue { get; set; }
    }
}
