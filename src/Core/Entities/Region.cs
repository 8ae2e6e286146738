namespace TELRATEC.Core.Entities
{
    /// <summary>
    /// A region, created under the office of the first estate that names it.
    /// </summary>
    public class Region
    {
        public ulong RegionId { get; set; }
        public ulong CrmOfficeId { get; set; }
    }
}
