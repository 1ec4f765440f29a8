/*
 * Records the EF Core model of the SignalR tables in the dbo schema: connections, group-connection
 * links, group-user links and missed events, each keyed first by HubId. EF Core compares the model
 * built in NpgsqlEFContext against this snapshot when adding a migration, so the two must describe
 * the same shape. The four entities are declared first, and the one relationship, from
 * GroupConnection to Connection, is added afterwards, once both ends exist.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

#nullable enable

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Core.Migrations
{
    /// <summary>
    /// Binds the snapshot to NpgsqlEFContext, which is how migration commands find it for that
    /// context.
    /// </summary>
    [DbContext(typeof(NpgsqlEFContext))]
    internal class SignalRDBContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Obsolete-member warnings are silenced around this body. 63 is PostgreSQL's
            // identifier length limit; the longest name below, the GroupConnections foreign key
            // constraint, is 58 characters, so it fits.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.0")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Only integer keys that the database generates would become identity columns, and no
            // key below is an integer, so no column here is affected.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.Connection", b =>
                {
                    b.Property<string>("HubId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("Id")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("UserId")
                        .IsRequired()
                        .HasColumnType("text");

                    // A connection Id is unique only within a hub, so the same Id under two HubIds
                    // gives two separate rows.
                    b.HasKey("HubId", "Id")
                        .HasName("PK_dbo.Connections");

                    b.HasIndex(new[] { "HubId", "UserId" }, "Connections_IX_HubId_UserId");

                    b.ToTable("Connections", "dbo");
                });

            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.GroupConnection", b =>
                {
                    b.Property<string>("HubId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("Id")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("ConnectionId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.HasKey("HubId", "Id", "ConnectionId")
                        .HasName("PK_dbo.GroupConnections");

                    // The index covers the foreign key columns, so finding a connection's group
                    // rows within a hub, including during a cascade delete, can use it.
                    b.HasIndex(new[] { "HubId", "ConnectionId" }, "GroupConnections_IX_HubId_ConnectionId");

                    b.ToTable("GroupConnections", "dbo");
                });

            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.GroupUser", b =>
                {
                    b.Property<string>("HubId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("Id")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<string>("UserId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<int>("CreatedAt")
                        .HasColumnType("integer");

                    // There is no secondary index, so lookups by HubId and Id use the leading
                    // columns of this key.
                    b.HasKey("HubId", "Id", "UserId")
                        .HasName("PK_dbo.GroupUsers");

                    b.ToTable("GroupUsers", "dbo");
                });

            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.MissedEvent", b =>
                {
                    b.Property<string>("HubId")
                        .HasMaxLength(128)
                        .HasColumnType("character varying(128)");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<int>("CreatedAt")
                        .HasColumnType("integer");

                    // The payload is stored as raw bytes and may not be null.
                    b.Property<byte[]>("Data")
                        .IsRequired()
                        .HasColumnType("bytea");

                    b.Property<string>("UserId")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("HubId", "Id")
                        .HasName("PK_dbo.MissedEvents");

                    b.HasIndex(new[] { "HubId", "UserId" }, "MissedEvents_IX_HubId_UserId");

                    b.ToTable("MissedEvents", "dbo");
                });

            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.GroupConnection", b =>
                {
                    // The foreign key (HubId, ConnectionId) targets Connection's key (HubId, Id).
                    // For example, a row with HubId "h" and ConnectionId "c" needs a connection
                    // ("h", "c"), and deleting that connection deletes the row as well.
                    b.HasOne("Sellerix.SignalR.DAL.Models.Connection", "Connection")
                        .WithMany("GroupConnections")
                        .HasForeignKey("HubId", "ConnectionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired()
                        .HasConstraintName("FK_dbo.GroupConnections_dbo.Connections_HubId_ConnectionId");

                    b.Navigation("Connection");
                });

            // This is the inverse side: Connection.GroupConnections holds the rows that point at
            // it.
            modelBuilder.Entity("Sellerix.SignalR.DAL.Models.Connection", b =>
                {
                    b.Navigation("GroupConnections");
                });
#pragma warning restore 612, 618
        }
    }
}
