using System;
using System.Linq;

namespace Sellerix.DAL.Repositories;

/// <summary>
/// Hands out, for a repository interface, the one concrete class among <see cref="GetTypes{TRepository}"/>
/// that implements it, created on the library's context.
/// </summary>
public abstract class RepositoryLibrary<TContext, TIContext, TIRepository>
    where TContext : class, TIContext
{
    protected RepositoryLibrary()
    {
    }

    protected RepositoryLibrary(TContext context)
    {
        Context = context;
    }

    public TContext? Context { get; set; }

    public TRepository GetRepository<TRepository>() where TRepository : TIRepository
    {
        Type type = GetTypes<TRepository>().Single(candidate => candidate.IsClass && !candidate.IsAbstract && typeof(TRepository).IsAssignableFrom(candidate));
        return (TRepository)Activator.CreateInstance(type, new Object?[] { Context })!;
    }

    /// <summary>
    /// The types among which the repository that implements TRepository is sought.
    /// </summary>
    protected abstract Type[] GetTypes<TRepository>();
}
