/*
 * Gives subcategory language rows the generic repository's operations under their interface,
 * adding no members.
 */
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class SubcategorylanguageRepository : Repository<Subcategorylanguage>, ISubcategorylanguageRepository
    {
        public SubcategorylanguageRepository(CrmContext context) : base(context)
        {
        }
    }
}
