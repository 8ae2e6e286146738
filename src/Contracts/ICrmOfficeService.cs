/*
 * Declares the asynchronous office operations: listing offices or their ulong ids, mapping
 * external agencies into office entities for a given crm id, and fetching, adding, updating or
 * deleting one office.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Contracts
{
    /// <summary>
    /// Application Interface for Crmoffice
    /// </summary>
    public interface ICrmOfficeService
    {
        Task<IList<Crmoffice>> GetCrmoffices();

        Task<IList<ulong>> GetCrmofficesIds();
        Task<IList<Crmoffice>> MapCrmofficesFromApimoAgencies(IList<ApimoAgency> apimoAgencies, ulong crmId);
        /// <summary>
        /// Lookup and delete take an int key, while listed ids are ulong values.
        /// </summary>
        Task<Crmoffice> GetCrmofficeById(int Id);

        Task<ulong> AddCrmoffice(Crmoffice inputMdl);
        Task UpdateCrmoffice(Crmoffice inputMdl);

        Task DeleteCrmoffice(int Id);
    }
}
