/*
 * Adds and deletes pictures. Adding returns the key that the database generated on save. Deleting
 * loads the row by key first and then removes it.
 */
using System.Threading.Tasks;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Repositories.Base;

namespace TELRATEC.Core.Repositories
{
    public class PictureRepository : Repository<Picture>, IPictureRepository
    {
        public PictureRepository(CrmContext context) : base(context)
        {
        }

        public async Task<ulong> AddPicture(Picture picture)
        {
            return (await AddAsync(picture)).PictureId;
        }

        public async Task DeletePicture(ulong id)
        {
            await DeleteAsync(id);
        }
    }
}
