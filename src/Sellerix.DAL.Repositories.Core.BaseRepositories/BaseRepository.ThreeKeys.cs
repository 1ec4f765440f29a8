/*
 * Supplies find-or-create and removal by a three-part key from two hooks a subclass fills in, the
 * key predicate and a default entity. Both hand the predicate to the base, which checks tracked
 * entities before the database.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Sellerix.DAL.Repositories.Core.BaseRepositories;

/// <summary>
/// A repository of entities whose primary key has three parts.
/// </summary>
public abstract class BaseRepository<TEntity, TKey1, TKey2, TKey3> : BaseRepository<TEntity>
    where TEntity : class
{
    protected BaseRepository(DbContext dbContext)
        : base(dbContext)
    {
    }

    protected abstract TEntity CreateDefault(TKey1 key1, TKey2 key2, TKey3 key3);

    protected abstract Expression<Func<TEntity, Boolean>> ByPk(TKey1 key1, TKey2 key2, TKey3 key3);

    /// <summary>
    /// A new default is returned without being added to the set.
    /// </summary>
    protected Task<TEntity> FindOrCreateAsync(TKey1 key1, TKey2 key2, TKey3 key3, CancellationToken? cancellationToken)
    {
        return FindOrCreateAsync(ByPk(key1, key2, key3), () => CreateDefault(key1, key2, key3), cancellationToken);
    }

    public Task RemoveAsync(TKey1 key1, TKey2 key2, TKey3 key3, CancellationToken cancellationToken)
    {
        return RemoveAsync(ByPk(key1, key2, key3), cancellationToken);
    }
}
