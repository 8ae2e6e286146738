using Microsoft.EntityFrameworkCore;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The name of a city in one language.
    /// </summary>
    [PrimaryKey(nameof(CityId), nameof(LanguageId))]
    public class Citylanguage
    {
        public ulong CityId { get; set; }
        public string LanguageId { get; set; }
        public string Name { get; set; }
    }
}
