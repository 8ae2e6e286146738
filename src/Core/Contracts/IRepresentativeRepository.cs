/*
 * Contract for representatives: list them all, find or delete one by an int id, or add one and get
 * back the stored id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IRepresentativeRepository : IRepository<Representative>
    {
        Task<IList<Representative>> GetAllRepresentatives();
        Task<Representative> GetRepresentativeById(int id);
        Task<ulong> AddRepresentative(Representative representative);
        Task DeleteRepresentative(int id);
    }
}
