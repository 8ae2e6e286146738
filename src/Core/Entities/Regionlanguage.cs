using Microsoft.EntityFrameworkCore;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The name of a region in one language.
    /// </summary>
    [PrimaryKey(nameof(RegionId), nameof(LanguageId))]
    public class Regionlanguage
    {
        public ulong RegionId { get; set; }
        public string LanguageId { get; set; }
        public string Name { get; set; }
    }
}
