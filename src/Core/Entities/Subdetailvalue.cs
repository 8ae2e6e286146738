using System.Collections.Generic;

namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// The value of one detail of an estate; its texts are its language rows.
    /// </summary>
    public class Subdetailvalue
    {
        public ulong SubDetailValueId { get; set; }
        public ulong EstateId { get; set; }
        public ulong SubDetailId { get; set; }
        public ICollection<Subdetailvaluelanguage> Subdetailvaluelanguages { get; set; } = new List<Subdetailvaluelanguage>();
    }
}
