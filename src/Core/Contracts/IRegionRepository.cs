/*
 * Contract for regions: create one under an office and return its new id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IRegionRepository : IRepository<Region>
    {
        Task<ulong> AddRegion(ulong crmOfficeId);
    }
}
