/*
 * Contract for detail values: add one that links an estate to a detail and return its new id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ISubdetailvalueRepository : IRepository<Subdetailvalue>
    {
        Task<ulong> AddSubdetailvalue(ulong estateId, ulong subDetailId);
    }
}
