/*
 * Repository for display statuses with only the generic operations.
 */
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IDisplayStatusRepository : IRepository<DisplayStatus>
    {
    }
}
