/*
 * Contract for offices: list them all, find or delete one by an int id, or add one and get back
 * its id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface ICrmOfficeRepository : IRepository<Crmoffice>
    {
        Task<IList<Crmoffice>> GetAllCrmoffices();
        Task<Crmoffice> GetCrmofficeById(int id);
        Task<ulong> AddCrmoffice(Crmoffice crmoffice);
        Task DeleteCrmoffice(int id);
    }
}
