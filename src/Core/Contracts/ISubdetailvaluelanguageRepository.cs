/*
 * Contract for the texts of detail values. One overload fixes the language, and the other takes it
 * as an argument.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ISubdetailvaluelanguageRepository : IRepository<Subdetailvaluelanguage>
    {
        /// <summary>
        /// Stores the text in fr-BE.
        /// </summary>
        Task AddSubdetailvaluelanguage(string textValue, ulong subDetailValueId);
        /// <summary>
        /// Works like the two-argument form but stores the text under the given languageId.
        /// </summary>
        Task AddSubdetailvaluelanguage(string textValue, ulong subDetailValueId, string languageId);
    }
}
