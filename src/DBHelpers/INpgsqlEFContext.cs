/*
 * Exposes the four SignalR tables as sets on the shared EF Core context contract that
 * NpgsqlEFContext implements.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Sellerix.DAL.Repositories.Core.DbHelper;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

public interface INpgsqlEFContext : IEFDbContext
{
    DbSet<GroupUser> GroupUsers { get; set; }
    DbSet<MissedEvent> MissedEvents { get; set; }
    DbSet<GroupConnection> GroupConnections { get; set; }
    DbSet<Connection> Connections { get; set; }
}
