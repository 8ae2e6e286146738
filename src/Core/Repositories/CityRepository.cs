/*
 * Creates cities. AddCity inserts a city holding only its country and returns the key that the
 * database generated on save.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class CityRepository : Repository<City>, ICityRepository
    {
        public CityRepository(CrmContext context) : base(context)
        {
        }

        public async Task<ulong> AddCity(ulong countryId)
        {
            return (await AddAsync(new City { CountryId = countryId })).CityId;
        }
    }
}
