/*
 * Declares storing, reading and removing events kept for users, keyed by hub and Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository;

public interface IMissedEventRepository : ISignalRRepository
{
    MissedEvent Create(String hubId, Guid id, String userId, Byte[] data, Int32 createdAt);

    Task<MissedEvent> CreateOrUpdateAsync(String hubId, Guid id, String? userId = default, Byte[]? data = default, Int32? createdAt = default, CancellationToken? cancellationToken = default);

    /// <summary>
    /// Filters by user alone and takes no hub id.
    /// </summary>
    Task<List<MissedEvent>> GetMissedEventsByUserId(String userId, CancellationToken cancellationToken);

    /// <summary>
    /// Removes a list already read, such as what GetMissedEventsByUserId returned.
    /// </summary>
    Task RemoveAsync(List<MissedEvent> missedEvents, CancellationToken cancellationToken);

    Task RemoveAsync(String hubId, Guid id, CancellationToken cancellationToken);
}
