using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IEstateRepository : IRepository<Estate>
    {
        Task<ulong> AddEstate(Estate estate);

        /// <summary>
        /// Returns the estate with its detail values and their language rows, or null.
        /// </summary>
        Task<Estate> GetEstateById(ulong id);
        Task UpdateEstate(Estate estate);
        Task<IList<Estate>> GetAllEstates();
        Task<IList<Estate>> GetAllEstatesByOfficeId(ulong crmOfficeId);

        /// <summary>
        /// Deletes the estate with its picture links, detail values and descriptions.
        /// </summary>
        Task DeleteEstate(ulong id);

        /// <summary>
        /// Gives each estate whose parent is stored the parent's DisplayStatusId.
        /// </summary>
        Task UpdateDisplayStatusIdForEstates();

        /// <summary>
        /// Sets each estate's Parking to the number of stored estates whose parent it is.
        /// </summary>
        Task UpdateParkingForEstates();
    }
}
