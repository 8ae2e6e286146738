/*
 * Reads, adds and deletes representatives, querying the context directly and inserting through the
 * generic repository.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class RepresentativeRepository : Repository<Representative>, IRepresentativeRepository
    {
        public RepresentativeRepository(CrmContext context) : base(context)
        {
        }

        public async Task<IList<Representative>> GetAllRepresentatives()
        {
            return await context.Representatives.ToListAsync();
        }

        /// <summary>
        /// Returns null when no representative has that id. The int is cast to ulong so it can be
        /// compared with the key.
        /// </summary>
        public async Task<Representative> GetRepresentativeById(int id)
        {
            return await context.Representatives.FirstOrDefaultAsync(x => x.RepresentativeId == (ulong)id);
        }

        public async Task<ulong> AddRepresentative(Representative representative)
        {
            return (await AddAsync(representative)).RepresentativeId;
        }

        /// <summary>
        /// ExecuteDeleteAsync sends the DELETE straight to the database, needs no SaveChanges and
        /// leaves entities already tracked by the context unchanged. An id that matches no row
        /// deletes nothing and raises no error.
        /// </summary>
        public async Task DeleteRepresentative(int id)
        {
            await context.Representatives.Where(x => x.RepresentativeId == (ulong)id).ExecuteDeleteAsync();
        }
    }
}
