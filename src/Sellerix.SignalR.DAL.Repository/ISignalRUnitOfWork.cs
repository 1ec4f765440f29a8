using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sellerix.SignalR.DAL.Repository;

/// <summary>
/// Saves what the repositories of one scope have changed.
/// </summary>
public interface ISignalRUnitOfWork
{
    Task<Int32> SaveChangesAsync(CancellationToken cancellationToken = default);
}
