/*
 * Declares how a connection joins and leaves a group in a hub, with each link keyed by hub, group
 * id and connection id; connection optionally sets the navigation to the linked row.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository;

public interface IGroupConnectionRepository : ISignalRRepository
{
    GroupConnection Create(String hubId, String id, String connectionId, Connection? connection = default);

    Task<GroupConnection> CreateOrUpdateAsync(String hubId, String id, String connectionId, Connection? connection = default, CancellationToken? cancellationToken = default);

    Task RemoveAsync(String hubId, String id, String connectionId, CancellationToken cancellationToken);
}
