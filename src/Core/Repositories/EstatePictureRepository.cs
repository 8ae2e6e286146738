/*
 * Adds and removes links between estates and pictures. Adding inserts a link with a generated Id.
 * Deleting takes that link Id, not a picture id.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class EstatePictureRepository : Repository<Estatepicture>, IEstatePictureRepository
    {
        public EstatePictureRepository(CrmContext context) : base(context)
        {
        }

        public async Task AddEstatepicture(ulong estateId, ulong pictureId)
        {
            await AddAsync(new Estatepicture { EstateId = estateId, PictureId = pictureId });
        }

        public async Task DeleteEstatepicture(ulong id)
        {
            await DeleteAsync(id);
        }
    }
}
