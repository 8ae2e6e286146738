namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A city, created under the country of the first estate that names it.
    /// </summary>
    public class City
    {
        public ulong CityId { get; set; }
        public ulong CountryId { get; set; }
    }
}
