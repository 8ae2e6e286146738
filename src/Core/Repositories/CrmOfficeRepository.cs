/*
 * Office data access: list all, look up by id, add and delete. Lookup and delete take int ids that
 * are cast to the ulong key. Add returns the office's own id, which the caller supplies because
 * office ids are not generated.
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
    public class CrmOfficeRepository : Repository<Crmoffice>, ICrmOfficeRepository
    {
        public CrmOfficeRepository(CrmContext context) : base(context)
        {
        }

        public async Task<IList<Crmoffice>> GetAllCrmoffices()
        {
            return await context.Crmoffices.ToListAsync();
        }

        public async Task<Crmoffice> GetCrmofficeById(int id)
        {
            return await context.Crmoffices.FirstOrDefaultAsync(x => x.CrmOfficeId == (ulong)id);
        }

        public async Task<ulong> AddCrmoffice(Crmoffice crmoffice)
        {
            return (await AddAsync(crmoffice)).CrmOfficeId;
        }

        public async Task DeleteCrmoffice(int id)
        {
            // ExecuteDeleteAsync runs one SQL DELETE without the change tracker. It needs no
            // SaveChanges, and an office already tracked in the context is not marked deleted.
            await context.Crmoffices.Where(x => x.CrmOfficeId == (ulong)id).ExecuteDeleteAsync();
        }
    }
}
