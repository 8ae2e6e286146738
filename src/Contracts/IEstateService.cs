/*
 * Declares estate operations that turn external property listings into Estate records, either
 * creating them with a list of representative ids or updating existing ones, each wrapped in an
 * OperationResult, plus id queries, bulk deletion and a status update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Application.Models;
using TELRATEC.Core.Entities;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Contracts
{
    public interface IEstateService
    {
        Task<OperationResult<IList<Estate>>> MapAndCreateEstatesByApimoProperties(IList<ApimoProperty> apimoProperties, IList<ulong> representatives);
        Task<OperationResult<IList<Estate>>> MapAndUpdateEstatesByApimoProperties(IList<ApimoProperty> apimoProperties);
        Task<IList<ulong>> GetExistEstatesIds();
        Task<IList<ulong>> GetExistEstatesByOfficeIds(ulong id);
        Task DeleteProperties(List<ulong> estateids);
        Task UpdateDisplayStatusAndPariking();
    }
}
