/*
 * Looks up and adds the per-language name rows of regions, using the context from the generic
 * repository base.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class RegionlanguageRepository : Repository<Regionlanguage>, IRegionlanguageRepository
    {
        public RegionlanguageRepository(CrmContext context) : base(context)
        {
        }

        /// <summary>
        /// Name and language must both match exactly. Returns null when no row matches, and if
        /// several match, which one comes back is not fixed because no order is applied.
        /// </summary>
        public async Task<Regionlanguage> GetRegionlanguageByName(string name, string languageId)
        {
            return await context.Regionlanguages.FirstOrDefaultAsync(x => x.Name == name && x.LanguageId == languageId);
        }

        public async Task AddRegionlanguage(Regionlanguage regionlanguage)
        {
            await AddAsync(regionlanguage);
        }
    }
}
