/*
 * Contract for city names per language: look one up by exact name and language, or add one.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ICitylanguageRepository : IRepository<Citylanguage>
    {
        Task<Citylanguage> GetCitylanguageByName(string name, string languageId);
        Task AddCitylanguage(Citylanguage citylanguage);
    }
}
