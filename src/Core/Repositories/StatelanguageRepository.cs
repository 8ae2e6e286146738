/*
 * Finds the text row of one state in one language.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class StatelanguageRepository : Repository<Statelanguage>, IStatelanguageRepository
    {
        public StatelanguageRepository(CrmContext context) : base(context)
        {
        }

        /// <summary>
        /// The short state id is cast to ulong to match the key, and both id and language must
        /// match. Returns null when no row matches.
        /// </summary>
        public async Task<Statelanguage> GetStatelanguageByStateId(short stateId, string languageId)
        {
            return await context.Statelanguages.FirstOrDefaultAsync(x => x.StateId == (ulong)stateId && x.LanguageId == languageId);
        }
    }
}
