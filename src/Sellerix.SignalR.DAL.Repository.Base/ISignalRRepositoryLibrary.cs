namespace Sellerix.SignalR.DAL.Repository.Base;

/// <summary>
/// Hands out the SignalR repository that implements a repository interface.
/// </summary>
public interface ISignalRRepositoryLibrary
{
    TRepository GetRepository<TRepository>() where TRepository : ISignalRRepository;
}
