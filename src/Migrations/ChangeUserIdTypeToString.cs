/*
 * Changes the UserId columns of connections, missed events and group memberships from long to
 * text.
 */
namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeUserIdTypeToString : DbMigration
    {
        public override void Up()
        {
            // Every row in the three tables is deleted first, so the old numeric ids are discarded
            // rather than converted.
            Sql("DELETE FROM dbo.\"Connections\"");
            Sql("DELETE FROM dbo.\"MissedEvents\"");
            Sql("DELETE FROM dbo.\"GroupUsers\"");
            // The GroupUsers key includes UserId, so it is dropped before the column changes and
            // rebuilt afterwards.
            DropPrimaryKey("dbo.GroupUsers");
            AlterColumn("dbo.Connections", "UserId", c => c.String());
            AlterColumn("dbo.GroupUsers", "UserId", c => c.String(nullable: false, maxLength: 128));
            AlterColumn("dbo.MissedEvents", "UserId", c => c.String());
            AddPrimaryKey("dbo.GroupUsers", new[] { "Id", "UserId" });
        }
        
        /// <summary>
        /// Reverses Up by dropping and rebuilding the key around the column changes. It does not
        /// restore the deleted rows.
        /// </summary>
        public override void Down()
        {
            DropPrimaryKey("dbo.GroupUsers");
            AlterColumn("dbo.MissedEvents", "UserId", c => c.Long(nullable: false));
            AlterColumn("dbo.GroupUsers", "UserId", c => c.Long(nullable: false));
            AlterColumn("dbo.Connections", "UserId", c => c.Long(nullable: false));
            AddPrimaryKey("dbo.GroupUsers", new[] { "Id", "UserId" });
        }
    }
}
