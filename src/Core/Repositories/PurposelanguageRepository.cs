/*
 * Repository for purpose names with only the base class's generic operations.
 */
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class PurposelanguageRepository : Repository<Purposelanguage>, IPurposelanguageRepository
    {
        public PurposelanguageRepository(CrmContext context) : base(context)
        {
        }
    }
}
