/*
 * Stands for one connection's place in a group within a hub, keyed by hub, group id and connection
 * id; ConnectionId holds the foreign key value, while Connection is the optional navigation to the
 * linked row.
 */
using System;

namespace Sellerix.SignalR.DAL.Models;

/// <summary>
/// A connection's membership of a group (Id) in a hub.
/// </summary>
public class GroupConnection
{
    public GroupConnection(String hubId, String id, String connectionId)
    {
        HubId = hubId;
        Id = id;
        ConnectionId = connectionId;
    }

    public GroupConnection(String hubId, String id, String connectionId, Connection? connection)
        : this(hubId, id, connectionId)
    {
        Connection = connection;
    }

    public String HubId { get; private set; }

    public String Id { get; private set; }

    public String ConnectionId { get; private set; }

    public Connection? Connection { get; private set; }

    public void Update(Connection? connection)
    {
        // Null leaves the navigation as it is.
        if (connection != null) Connection = connection;
    }
}
