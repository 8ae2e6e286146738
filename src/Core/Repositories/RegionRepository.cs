/*
 * Creates region rows through the generic repository base, each row tied to one office id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class RegionRepository : Repository<Region>, IRegionRepository
    {
        public RegionRepository(CrmContext context) : base(context)
        {
        }

        /// <summary>
        /// Builds a region holding only the office id and returns the RegionId read from the entity
        /// that AddAsync hands back.
        /// </summary>
        public async Task<ulong> AddRegion(ulong crmOfficeId)
        {
            return (await AddAsync(new Region { CrmOfficeId = crmOfficeId })).RegionId;
        }
    }
}
