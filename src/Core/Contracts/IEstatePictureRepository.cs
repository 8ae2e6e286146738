/*
 * Contract for estate–picture links: add a link, or delete one by the link's own id rather than
 * the picture's id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Entities;

namespace TELRATEC.Core.Contracts
{
    public interface IEstatePictureRepository : IRepository<Estatepicture>
    {
        Task AddEstatepicture(ulong estateId, ulong pictureId);
        Task DeleteEstatepicture(ulong id);
    }
}
