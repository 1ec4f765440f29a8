/*
 * Represents one hub connection keyed by hub and connection id, together with its user; the key
 * fields never change after construction, and the two-argument form starts with an empty user id.
 */
using System;
using System.Collections.Generic;

namespace Sellerix.SignalR.DAL.Models;

/// <summary>
/// A client's connection to a hub, and the user it belongs to.
/// </summary>
public class Connection
{
    public Connection(String hubId, String id, String userId)
    {
        HubId = hubId;
        Id = id;
        UserId = userId;
    }

    public Connection(String hubId, String id)
        : this(hubId, id, String.Empty)
    {
    }

    public String HubId { get; private set; }

    public String Id { get; private set; }

    public String UserId { get; private set; }

    public ICollection<GroupConnection> GroupConnections { get; private set; } = new List<GroupConnection>();

    /// <summary>
    /// Null keeps the current user.
    /// </summary>
    public void Update(String? userId)
    {
        if (userId != null) UserId = userId;
    }
}
