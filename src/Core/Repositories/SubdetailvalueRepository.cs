/*
 * Stores the rows that link an estate to a subdetail, and reads them back together with their text
 * rows in each language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class SubdetailvalueRepository : Repository<Subdetailvalue>, ISubdetailvalueRepository
    {
        public SubdetailvalueRepository(CrmContext context) : base(context)
        {
        }

        /// <summary>
        /// Sets only the estate and subdetail ids on the new row. The returned SubDetailValueId is
        /// the key that the text rows in other languages point to.
        /// </summary>
        public async Task<ulong> AddSubdetailvalue(ulong estateId, ulong subDetailId)
        {
            return (await AddAsync(new Subdetailvalue { EstateId = estateId, SubDetailId = subDetailId })).SubDetailValueId;
        }

        /// <summary>
        /// The values come with their language rows.
        /// </summary>
        public override async Task<IList<Subdetailvalue>> FindAllAsync(Expression<Func<Subdetailvalue, bool>> match)
        {
            // This override replaces the base query, so every FindAllAsync call on this repository
            // eager-loads the language rows. The filter is applied to that query before it runs.
            return await context.Subdetailvalues.Include(x => x.Subdetailvaluelanguages).Where(match).ToListAsync();
        }
    }
}
