/*
 * Repository for sub-category names with only the generic operations.
 */
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ISubcategorylanguageRepository : IRepository<Subcategorylanguage>
    {
    }
}
