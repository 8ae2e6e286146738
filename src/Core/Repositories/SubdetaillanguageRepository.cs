/*
 * Gives subdetail language rows the generic repository's operations under their interface, adding
 * no members.
 */
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class SubdetaillanguageRepository : Repository<Subdetaillanguage>, ISubdetaillanguageRepository
    {
        public SubdetaillanguageRepository(CrmContext context) : base(context)
        {
        }
    }
}
