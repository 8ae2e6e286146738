/*
 * Contract for countries that adds a lookup by an int id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ICountryRepository : IRepository<Country>
    {
        Task<Country> GetCountryById(int id);
    }
}
