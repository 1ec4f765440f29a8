/*
 * Declares the store of hub connections keyed by hub and connection id, with lookups that narrow
 * by hub and user or by hub alone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository;

public interface IConnectionRepository : ISignalRRepository
{
    Connection Create(String hubId, String id, String userId);

    Task<Connection> CreateOrUpdateAsync(String hubId, String id, String? userId = default, CancellationToken? cancellationToken = default);

    /// <summary>
    /// Answers only whether any connection of the user exists in the hub, not which one.
    /// </summary>
    Task<Boolean> ByHubUserAnyAsync(String hubId, String userId, CancellationToken cancellationToken);

    Task<List<Connection>> ByHubUserAllAsync(String hubId, String userId, CancellationToken cancellationToken);

    Task<List<Connection>> ByHubGetAllConnectionAsync(String hubId, CancellationToken cancellationToken);

    Task RemoveAsync(String hubId, String id, CancellationToken cancellationToken);
}
