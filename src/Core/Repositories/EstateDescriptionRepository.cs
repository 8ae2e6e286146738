/*
 * Adds and removes estate descriptions. Each add inserts a new row with a generated key and saves
 * at once. Nothing here looks for an existing row for the same estate and language. Deletion goes
 * by that generated row key.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class EstateDescriptionRepository : Repository<Estatelanguage>, IEstateDescriptionRepository
    {
        public EstateDescriptionRepository(CrmContext context) : base(context)
        {
        }

        public async Task AddEstateDescription(ulong estateId, string description, string languageId)
        {
            await AddAsync(new Estatelanguage { EstateId = estateId, Description = description, LanguageId = languageId });
        }

        public async Task DeleteEstateDescription(ulong estateLanguageId)
        {
            // The id goes to the base DeleteAsync(object), which loads the row before removing it.
            await DeleteAsync(estateLanguageId);
        }
    }
}
