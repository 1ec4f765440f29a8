/*
 * Declares the store of group memberships by user, keyed by hub, group id and user, with a
 * CreatedAt the caller supplies; the tests show CreateOrUpdateAsync updating an existing key's
 * stored row rather than adding another.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository;

public interface IGroupUserRepository : ISignalRRepository
{
    GroupUser Create(String hubId, String id, String userId, Int32 createdAt);

    Task<GroupUser> CreateOrUpdateAsync(String hubId, String id, String userId, Int32? createdAt = default, CancellationToken? cancellationToken = default);

    Task<List<GroupUser>> ByHubUserAllAsync(String hubId, String userId, CancellationToken cancellationToken);

    Task<List<String>> ByHubUserAllGroupIdsAsync(String hubId, String userId, CancellationToken cancellationToken);

    Task RemoveAsync(String hubId, String id, String userId, CancellationToken cancellationToken);
}
