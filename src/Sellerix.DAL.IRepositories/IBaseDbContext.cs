namespace Sellerix.DAL.IRepositories;

/// <summary>
/// A database context that repositories are created on.
/// </summary>
public interface IBaseDbContext
{
}
