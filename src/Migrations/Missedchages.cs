/*
 * Migration that makes three nullable columns in the dbo schema NOT NULL: UserId and Data of
 * MissedEvents, and UserId of Connections. Up gives each column a default value so the change can
 * be applied. Down makes them nullable again in the same order, without defaults.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    /// <inheritdoc />
    public partial class Missedchages : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // MissedEvents.UserId becomes required, with the empty string as the column default
            // the database uses when no value is supplied.
            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "dbo",
                table: "MissedEvents",
                type: "text",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);

            // Data keeps type bytea and becomes required, with a zero-length byte array as its
            // default.
            migrationBuilder.AlterColumn<byte[]>(
                name: "Data",
                schema: "dbo",
                table: "MissedEvents",
                type: "bytea",
                nullable: false,
                defaultValue: new byte[0],
                oldClrType: typeof(byte[]),
                oldType: "bytea",
                oldNullable: true);

            // Same change for Connections.UserId, which is not part of that table's key (HubId,
            // Id).
            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "dbo",
                table: "Connections",
                type: "text",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting only allows null again; values already stored are left as they are.
            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "dbo",
                table: "MissedEvents",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text");

            migrationBuilder.AlterColumn<byte[]>(
                name: "Data",
                schema: "dbo",
                table: "MissedEvents",
                type: "bytea",
                nullable: true,
                oldClrType: typeof(byte[]),
                oldType: "bytea");

            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "dbo",
                table: "Connections",
                type: "text",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "text");
        }
    }
}
