/*
 * Holds one event payload kept for a user in a hub, keyed by hub and Guid.
 */
using System;

namespace Sellerix.SignalR.DAL.Models;

/// <summary>
/// An event kept for a user who had no connection when it was sent.
/// </summary>
public class MissedEvent
{
    public MissedEvent(String hubId, Guid id, String userId, Byte[] data, Int32 createdAt)
    {
        HubId = hubId;
        Id = id;
        UserId = userId;
        Data = data;
        CreatedAt = createdAt;
    }

    /// <summary>
    /// Empty user, empty data and CreatedAt 0, so a key-only default has no null fields.
    /// </summary>
    public MissedEvent(String hubId, Guid id)
        : this(hubId, id, String.Empty, Array.Empty<Byte>(), default)
    {
    }

    public String HubId { get; private set; }

    public Guid Id { get; private set; }

    public String UserId { get; private set; }

    public Byte[] Data { get; private set; }

    public Int32 CreatedAt { get; private set; }

    /// <summary>
    /// Each null argument keeps its field: Update(null, null, 6) on data [7] at CreatedAt 5 changes
    /// only CreatedAt.
    /// </summary>
    public void Update(String? userId, Byte[]? data, Int32? createdAt)
    {
        if (userId != null) UserId = userId;
        if (data != null) Data = data;
        if (createdAt.HasValue) CreatedAt = createdAt.Value;
    }
}
