/*
 * Contract for pictures: add one and get its id back, or delete one by id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IPictureRepository : IRepository<Picture>
    {
        Task<ulong> AddPicture(Picture picture);
        Task DeletePicture(ulong id);
    }
}
