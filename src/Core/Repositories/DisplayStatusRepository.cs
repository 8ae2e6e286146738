/*
 * Repository for display statuses with only the base class's generic operations, bound to the
 * shared context.
 */
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class DisplayStatusRepository : Repository<DisplayStatus>, IDisplayStatusRepository
    {
        public DisplayStatusRepository(CrmContext context) : base(context)
        {
        }
    }
}
