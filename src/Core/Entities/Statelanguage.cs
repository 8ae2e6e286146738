using Microsoft.EntityFrameworkCore;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A state of repair in one language; the feed's condition code is its StateId.
    /// </summary>
    [PrimaryKey(nameof(StateId), nameof(LanguageId))]
    public class Statelanguage
    {
        public ulong StateId { get; set; }
        public string LanguageId { get; set; }
    }
}
