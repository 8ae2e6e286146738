/*
 * Contract for repair states: fetch the row for a condition code in one language.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IStatelanguageRepository : IRepository<Statelanguage>
    {
        Task<Statelanguage> GetStatelanguageByStateId(short stateId, string languageId);
    }
}
