/*
 * Adds the text of a subdetail value in one language, with a fixed default language when the
 * caller names none.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class SubdetailvaluelanguageRepository : Repository<Subdetailvaluelanguage>, ISubdetailvaluelanguageRepository
    {
        public SubdetailvaluelanguageRepository(CrmContext context) : base(context)
        {
        }

        /// <summary>
        /// Delegates to the three-argument overload with fr-BE, so text added without a language is
        /// stored under fr-BE.
        /// </summary>
        public async Task AddSubdetailvaluelanguage(string textValue, ulong subDetailValueId)
        {
            await AddSubdetailvaluelanguage(textValue, subDetailValueId, "fr-BE");
        }

        /// <summary>
        /// Adds one text row for a value id the caller already holds, for example one returned when
        /// the value row was added.
        /// </summary>
        public async Task AddSubdetailvaluelanguage(string textValue, ulong subDetailValueId, string languageId)
        {
            await AddAsync(new Subdetailvaluelanguage { TextValue = textValue, SubDetailValueId = subDetailValueId, LanguageId = languageId });
        }
    }
}
