/*
 * Repository for purpose names with only the generic operations.
 */
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IPurposelanguageRepository : IRepository<Purposelanguage>
    {
    }
}
