/*
 * Estate data access, plus two passes that derive values across all estates. Most writes save
 * through the change tracker. Deletion instead runs set-based SQL deletes that skip it. Each
 * derived pass loads every estate, computes from the list in memory and saves once.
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
    public class EstateRepository : Repository<Estate>, IEstateRepository
    {
        public EstateRepository(CrmContext context) : base(context)
        {
        }

        public async Task<ulong> AddEstate(Estate estate)
        {
            return (await AddAsync(estate)).EstateId;
        }

        public async Task<Estate> GetEstateById(ulong id)
        {
            // Include and ThenInclude load the detail values and their language rows together with
            // the estate.
            return await context.Estates.Include(x => x.Subdetailvalues).ThenInclude(x => x.Subdetailvaluelanguages)
                .FirstOrDefaultAsync(x => x.EstateId == id);
        }

        public async Task UpdateEstate(Estate estate)
        {
            // Update marks the estate as modified, so all its columns are written. Reachable
            // detail values whose generated keys are unset are marked as added.
            context.Estates.Update(estate);
            await context.SaveChangesAsync();
        }

        public async Task<IList<Estate>> GetAllEstates()
        {
            return await context.Estates.ToListAsync();
        }

        public async Task<IList<Estate>> GetAllEstatesByOfficeId(ulong crmOfficeId)
        {
            return await context.Estates.Where(x => x.CrmOfficeId == crmOfficeId).ToListAsync();
        }

        public async Task DeleteEstate(ulong id)
        {
            // Links and descriptions go first, each as its own DELETE. No transaction is opened
            // here, so if a later delete fails, the earlier ones stay done.
            await context.Estatepictures.Where(x => x.EstateId == id).ExecuteDeleteAsync();
            await context.Estatelanguages.Where(x => x.EstateId == id).ExecuteDeleteAsync();
            // The database deletes the detail values and their language rows with the estate.
            await context.Estates.Where(x => x.EstateId == id).ExecuteDeleteAsync();
        }

        public async Task UpdateDisplayStatusIdForEstates()
        {
            // Parents are looked up in the same list that is being updated, so a result can depend
            // on load order. Example: if A is the parent of B and B is the parent of C, and B
            // comes before C, then C ends up with A's status.
            var estates = await context.Estates.ToListAsync();
            foreach (var estate in estates)
            {
                // An estate whose ParentId names no stored estate keeps its own status.
                var parent = estates.FirstOrDefault(x => x.EstateId == estate.ParentId);
                if (parent != null)
                {
                    estate.DisplayStatusId = parent.DisplayStatusId;
                }
            }
            await context.SaveChangesAsync();
        }

        public async Task UpdateParkingForEstates()
        {
            var estates = await context.Estates.ToListAsync();
            foreach (var estate in estates)
            {
                // Every estate is rewritten, and those with no children get 0. Counting over the
                // full list for each estate makes the pass quadratic.
                estate.Parking = estates.Count(x => x.ParentId == estate.EstateId);
            }
            await context.SaveChangesAsync();
        }
    }
}
