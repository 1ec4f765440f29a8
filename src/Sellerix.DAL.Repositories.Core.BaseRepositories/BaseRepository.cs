using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Sellerix.DAL.Repositories.Core.BaseRepositories;

/// <summary>
/// What the repositories of every key arity share: the entity's set in the unit of work, and finding,
/// creating and removing an entity by its primary key.
/// </summary>
public abstract class BaseRepository<TEntity>
    where TEntity : class
{
    protected BaseRepository(DbContext dbContext)
    {
        DbSet = dbContext.Set<TEntity>();
    }

    protected DbSet<TEntity> DbSet { get; }

    protected TEntity Add(TEntity entity)
    {
        DbSet.Add(entity);
        return entity;
    }

    /// <summary>
    /// The entity that matches the key, whether the unit of work already tracks it or it is in the database.
    /// </summary>
    protected async Task<TEntity?> FindAsync(Expression<Func<TEntity, Boolean>> byPk, CancellationToken cancellationToken)
    {
        return DbSet.Local.FirstOrDefault(byPk.Compile())
            ?? await DbSet.FirstOrDefaultAsync(byPk, cancellationToken);
    }

    protected async Task<TEntity> FindOrCreateAsync(Expression<Func<TEntity, Boolean>> byPk, Func<TEntity> createDefault, CancellationToken? cancellationToken)
    {
        return await FindAsync(byPk, cancellationToken ?? CancellationToken.None) ?? createDefault();
    }

    protected async Task RemoveAsync(Expression<Func<TEntity, Boolean>> byPk, CancellationToken cancellationToken)
    {
        TEntity? entity = await FindAsync(byPk, cancellationToken);
        if (entity != null) DbSet.Remove(entity);
    }
}
