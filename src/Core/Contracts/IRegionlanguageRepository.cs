/*
 * Contract for region names per language: look one up by exact name and language, or add one.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IRegionlanguageRepository : IRepository<Regionlanguage>
    {
        Task<Regionlanguage> GetRegionlanguageByName(string name, string languageId);
        Task AddRegionlanguage(Regionlanguage regionlanguage);
    }
}
