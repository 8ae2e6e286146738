/*
 * Contract for estate descriptions: add one text for an estate in a language, or delete a
 * description row by that row's own id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IEstateDescriptionRepository : IRepository<Estatelanguage>
    {
        Task AddEstateDescription(ulong estateId, string description, string languageId);
        Task DeleteEstateDescription(ulong estateLanguageId);
    }
}
