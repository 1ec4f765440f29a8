/*
 * An EF Core context for PostgreSQL that maps the SignalR models to tables in the dbo schema and
 * turns query parameters into Npgsql parameters for its base class. The options and logger pass
 * straight to BaseEntityContext, and the same instance also serves as ISignalRUnitOfWork. The
 * mapping here must stay in step with the migration snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Npgsql;
using Sellerix.DAL.Repositories.Core.DbHelper;
using Sellerix.SignalR.DAL.Models;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

public class NpgsqlEFContext(DbContextOptions<NpgsqlEFContext> options, ILogger<NpgsqlEFContext> logger) : BaseEntityContext(options, logger), INpgsqlEFContext, ISignalRUnitOfWork
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Connection>(entity =>
        {
            // Explicit names such as PK_dbo.Connections fix the database constraint names instead
            // of letting EF Core derive them.
            entity.HasKey(e => new { e.HubId, e.Id })
                .HasName("PK_dbo.Connections");

            entity.ToTable("Connections", "dbo");

            entity.HasIndex(e => new { e.HubId, e.UserId }, "Connections_IX_HubId_UserId");

            // Only key strings get the 128-character limit; strings left unconfigured, such as
            // UserId, map to unbounded text.
            entity.Property(e => e.HubId).HasMaxLength(128);
            entity.Property(e => e.Id).HasMaxLength(128);
        });

        modelBuilder.Entity<GroupConnection>(entity =>
        {
            entity.HasKey(e => new { e.HubId, e.Id, e.ConnectionId })
                .HasName("PK_dbo.GroupConnections");

            entity.ToTable("GroupConnections", "dbo");

            entity.HasIndex(e => new { e.HubId, e.ConnectionId }, "GroupConnections_IX_HubId_ConnectionId");

            entity.Property(e => e.HubId).HasMaxLength(128);
            entity.Property(e => e.Id).HasMaxLength(128);
            entity.Property(e => e.ConnectionId).HasMaxLength(128);

            // With no OnDelete call, this required relationship takes EF Core's default of cascade
            // delete, as the snapshot records, so removing a Connection also deletes its
            // GroupConnection rows.
            entity.HasOne(d => d.Connection)
                .WithMany(p => p.GroupConnections)
                .HasForeignKey(d => new { d.HubId, d.ConnectionId })
                .HasConstraintName("FK_dbo.GroupConnections_dbo.Connections_HubId_ConnectionId");
        });

        modelBuilder.Entity<GroupUser>(entity =>
        {
            entity.HasKey(e => new { e.HubId, e.Id, e.UserId })
                .HasName("PK_dbo.GroupUsers");

            entity.ToTable("GroupUsers", "dbo");

            entity.Property(e => e.HubId).HasMaxLength(128);
            entity.Property(e => e.Id).HasMaxLength(128);
            entity.Property(e => e.UserId).HasMaxLength(128);
        });

        modelBuilder.Entity<MissedEvent>(entity =>
        {
            entity.HasKey(e => new { e.HubId, e.Id })
                .HasName("PK_dbo.MissedEvents");

            entity.ToTable("MissedEvents", "dbo");

            entity.HasIndex(e => new { e.HubId, e.UserId }, "MissedEvents_IX_HubId_UserId");

            entity.Property(e => e.HubId).HasMaxLength(128);
        });
    }

    public DbSet<Connection> Connections { get; set; }

    public DbSet<GroupConnection> GroupConnections { get; set; }

    public DbSet<GroupUser> GroupUsers { get; set; }

    public DbSet<MissedEvent> MissedEvents { get; set; }
    /// <summary>
    /// Turns each dictionary entry into an NpgsqlParameter named by its key. For example, {"hubId":
    /// "h1"} becomes one parameter hubId = "h1". An empty dictionary gives an empty array.
    /// </summary>
    protected override object[] CreateParameters(Dictionary<string, object> dictionary)
        => dictionary.Select(x => (object)new NpgsqlParameter(x.Key, x.Value)).ToArray();
}
