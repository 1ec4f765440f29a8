using System;

namespace Sellerix.SignalR.DAL.Models;

/// <summary>
/// A user's membership of a group (Id) in a hub, and when it began.
/// </summary>
public class GroupUser
{
    public GroupUser(String hubId, String id, String userId, Int32 createdAt)
    {
        HubId = hubId;
        Id = id;
        UserId = userId;
        CreatedAt = createdAt;
    }

    public GroupUser(String hubId, String id, String userId)
        : this(hubId, id, userId, default)
    {
    }

    public String HubId { get; private set; }

    public String Id { get; private set; }

    public String UserId { get; private set; }

    public Int32 CreatedAt { get; private set; }

    public void Update(Int32? createdAt)
    {
        if (createdAt.HasValue) CreatedAt = createdAt.Value;
    }
}
