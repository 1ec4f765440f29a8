/*
 * Builds the first version of the SignalR store in PostgreSQL: Up creates schema dbo, then the
 * four tables, then their secondary indexes, and Down drops the tables again. Every table's
 * primary key begins with HubId, so the same connection, group or event id can appear in several
 * hubs without clashing. GroupConnections is created after Connections because its foreign key on
 * (HubId, ConnectionId) points at the Connections key (HubId, Id), and Down drops it first for the
 * same reason. Down leaves schema dbo in place.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;

#nullable disable

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    /// <summary>
    /// Creates schema dbo and its four tables as they stood before Missedchages made the user ids and the
    /// event data required.
    /// </summary>
    [DbContext(typeof(NpgsqlEFContext))]
    [Migration("20250821184505_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // EnsureSchema creates dbo only if it is missing, so the tables below have a schema to
            // go into.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            migrationBuilder.CreateTable(
                name: "Connections",
                schema: "dbo",
                columns: table => new
                {
                    HubId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Id = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    UserId = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    // Key order (HubId, Id) matches the principal columns that the
                    // GroupConnections foreign key names.
                    table.PrimaryKey("PK_dbo.Connections", x => new { x.HubId, x.Id });
                });

            migrationBuilder.CreateTable(
                name: "GroupUsers",
                schema: "dbo",
                columns: table => new
                {
                    HubId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Id = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    UserId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    CreatedAt = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    // Three-part key: one row per user per group per hub, so adding the same user
                    // to the same group twice clashes on this key.
                    table.PrimaryKey("PK_dbo.GroupUsers", x => new { x.HubId, x.Id, x.UserId });
                });

            migrationBuilder.CreateTable(
                name: "MissedEvents",
                schema: "dbo",
                columns: table => new
                {
                    HubId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    UserId = table.Column<string>(type: "text", nullable: true),
                    Data = table.Column<byte[]>(type: "bytea", nullable: true),
                    CreatedAt = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    // Event ids are Guids, yet HubId still leads the key, as in every other table
                    // here.
                    table.PrimaryKey("PK_dbo.MissedEvents", x => new { x.HubId, x.Id });
                });

            migrationBuilder.CreateTable(
                name: "GroupConnections",
                schema: "dbo",
                columns: table => new
                {
                    HubId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    Id = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false),
                    ConnectionId = table.Column<string>(type: "character varying(128)", maxLength: 128, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_dbo.GroupConnections", x => new { x.HubId, x.Id, x.ConnectionId });
                    // Deleting a connection deletes its group links in the database, and a link
                    // cannot name a connection that is absent from the same hub.
                    table.ForeignKey(
                        name: "FK_dbo.GroupConnections_dbo.Connections_HubId_ConnectionId",
                        columns: x => new { x.HubId, x.ConnectionId },
                        principalSchema: "dbo",
                        principalTable: "Connections",
                        principalColumns: new[] { "HubId", "Id" },
                        onDelete: ReferentialAction.Cascade);
                });

            // Lets the database find a hub's connections by user without scanning the table.
            migrationBuilder.CreateIndex(
                name: "Connections_IX_HubId_UserId",
                schema: "dbo",
                table: "Connections",
                columns: new[] { "HubId", "UserId" });

            // The GroupConnections key begins with (HubId, Id), so this index is what serves
            // lookups by connection, including the cascade from Connections.
            migrationBuilder.CreateIndex(
                name: "GroupConnections_IX_HubId_ConnectionId",
                schema: "dbo",
                table: "GroupConnections",
                columns: new[] { "HubId", "ConnectionId" });

            // Same shape as the Connections index, for a hub's missed events by user.
            migrationBuilder.CreateIndex(
                name: "MissedEvents_IX_HubId_UserId",
                schema: "dbo",
                table: "MissedEvents",
                columns: new[] { "HubId", "UserId" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // GroupConnections goes first: while it exists, its foreign key blocks dropping
            // Connections.
            migrationBuilder.DropTable(
                name: "GroupConnections",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "GroupUsers",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "MissedEvents",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Connections",
                schema: "dbo");
        }
    }
}
