/*
 * Contract for cities that adds one method: create a city under a country and return its new id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ICityRepository : IRepository<City>
    {
        Task<ulong> AddCity(ulong countryId);
    }
}
