/*
 * Base EF Core repository. Every write ends in SaveChangesAsync on the shared context, so each
 * call is its own save and also saves any changes already pending on that context. Subclasses
 * build their typed methods on the protected context and on AddAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Data;

namespace TELRATEC.Core.Repositories.Base
{
    /// <summary>
    /// EF Core access to the rows of one entity type; each write is saved at once.
    /// </summary>
    public class Repository<T> : IRepository<T> where T : class
    {
        protected readonly CrmContext context;

        public Repository(CrmContext context)
        {
            this.context = context;
        }

        public virtual async Task<IList<T>> FindAllAsync(Expression<Func<T, bool>> match)
        {
            return await context.Set<T>().Where(match).ToListAsync();
        }

        public async Task<T> UpdateAsync(T t, object key, bool addIfMissing = false)
        {
            // FindAsync looks among tracked entities first and only then queries by primary key.
            var exist = await context.Set<T>().FindAsync(key);
            if (exist == null)
            {
                return addIfMissing ? await AddAsync(t) : null;
            }
            // SetValues copies t's scalar property values onto the tracked row; navigation
            // properties are left unchanged.
            context.Entry(exist).CurrentValues.SetValues(t);
            await context.SaveChangesAsync();
            return exist;
        }

        public async Task DeleteAsync(T entity)
        {
            context.Set<T>().Remove(entity);
            await context.SaveChangesAsync();
        }

        public async Task DeleteAsync(object key)
        {
            // FindAsync returns null for an unknown key, and Remove then throws
            // ArgumentNullException.
            await DeleteAsync(await context.Set<T>().FindAsync(key));
        }

        protected async Task<T> AddAsync(T t)
        {
            // SaveChangesAsync writes generated keys back onto t, so callers read the new id from
            // the returned entity.
            context.Set<T>().Add(t);
            await context.SaveChangesAsync();
            return t;
        }
    }
}
