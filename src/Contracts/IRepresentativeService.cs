/*
 * Declares the asynchronous representative operations: listing all representatives, their ulong
 * ids or those of one office, mapping external users into representative entities, and fetching,
 * adding, updating or deleting one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Contracts
{
    public interface IRepresentativeService
    {
        Task<IList<Representative>> GetRepresentatives();

        Task<IList<ulong>> GetRepresentativesIds();

        Task<IList<Representative>> GetRepresentativesByOfficeIds(ulong id);

        /// <summary>
        /// Unlike the other members, this takes a concrete List of external users rather than an
        /// IList.
        /// </summary>
        Task<IList<Representative>> MapRepresentativesFromApimoUsers(List<ApimoUser> apimoUsers);

        Task<Representative> GetRepresentativeById(int Id);

        Task<ulong> AddRepresentative(Representative inputMdl);

        Task UpdateRepresentative(Representative inputMdl);

        Task DeleteRepresentative(int Id);
    }
}
