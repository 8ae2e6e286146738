using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace TELRATEC.Core.Contracts
{
    /// <summary>
    /// Generic access to the rows of one entity type.
    /// </summary>
    public interface IRepository<T> where T : class
    {
        Task<IList<T>> FindAllAsync(Expression<Func<T, bool>> match);

        /// <summary>
        /// Copies the values of t onto the stored row with the given key and returns that row, or
        /// null when there is none; with addIfMissing, t is added instead.
        /// </summary>
        Task<T> UpdateAsync(T t, object key, bool addIfMissing = false);

        Task DeleteAsync(T entity);

        Task DeleteAsync(object key);
    }
}
