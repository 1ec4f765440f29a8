/*
 * Creates the first schema: connections keyed by their string id with a numeric user id, links
 * from groups to connections, and missed events stored as binary data per user. Up builds the
 * three tables and Down removes them.
 */
namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Init : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Connections",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        UserId = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The composite key (Id, ConnectionId) lets one connection join many groups and one
            // group hold many connections. Deleting a connection row also deletes its group links
            // because of the cascade.
            CreateTable(
                "dbo.GroupConnections",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        ConnectionId = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => new { t.Id, t.ConnectionId })
                .ForeignKey("dbo.Connections", t => t.ConnectionId, cascadeDelete: true)
                .Index(t => t.ConnectionId);
            
            // Each missed event has its own Guid key, so one user can have many rows. Data is
            // nullable bytes.
            CreateTable(
                "dbo.MissedEvents",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        UserId = c.Long(nullable: false),
                        Data = c.Binary(),
                        LastOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }

        public override void Down()
        {
            // The foreign key and its index are removed first, while GroupConnections still refers
            // to Connections. Connections is then dropped last.
            DropForeignKey("dbo.GroupConnections", "ConnectionId", "dbo.Connections");
            DropIndex("dbo.GroupConnections", new[] { "ConnectionId" });
            DropTable("dbo.MissedEvents");
            DropTable("dbo.GroupConnections");
            DropTable("dbo.Connections");
        }
    }
}
