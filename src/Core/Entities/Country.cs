namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A country; its ids are those of Storage/Country.json.
    /// </summary>
    public class Country
    {
        public ulong CountryId { get; set; }
    }
}
