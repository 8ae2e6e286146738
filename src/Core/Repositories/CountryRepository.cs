/*
 * Reads countries. GetCountryById casts the int argument to the ulong key inside the query and
 * returns null when no country matches.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class CountryRepository : Repository<Country>, ICountryRepository
    {
        public CountryRepository(CrmContext context) : base(context)
        {
        }

        public async Task<Country> GetCountryById(int id)
        {
            return await context.Countries.FirstOrDefaultAsync(x => x.CountryId == (ulong)id);
        }
    }
}
