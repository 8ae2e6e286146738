/*
 * Looks up and adds city names per language. The lookup compares Name and LanguageId for equality
 * in SQL, so case handling follows the database collation. It returns the first match, or null
 * when none matches. Adding saves at once.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class CitylanguageRepository : Repository<Citylanguage>, ICitylanguageRepository
    {
        public CitylanguageRepository(CrmContext context) : base(context)
        {
        }

        public async Task<Citylanguage> GetCitylanguageByName(string name, string languageId)
        {
            return await context.Citylanguages.FirstOrDefaultAsync(x => x.Name == name && x.LanguageId == languageId);
        }

        public async Task AddCitylanguage(Citylanguage citylanguage)
        {
            await AddAsync(citylanguage);
        }
    }
}
