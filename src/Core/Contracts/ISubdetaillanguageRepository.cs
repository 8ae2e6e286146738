/*
 * Repository for detail names with only the generic operations.
 */
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ISubdetaillanguageRepository : IRepository<Subdetaillanguage>
    {
    }
}
