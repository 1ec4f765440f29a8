/*
 * Adds the GroupUsers table, which holds one role code for each user in a group. Down drops the
 * table again.
 */
namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddGroupUserTable : DbMigration
    {
        public override void Up()
        {
            // The key (Id, UserId) allows one row per user per group, so a second row for the same
            // pair is rejected.
            CreateTable(
                "dbo.GroupUsers",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        UserId = c.Long(nullable: false),
                        RoleCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.UserId });
            
        }
        
        public override void Down()
        {
            DropTable("dbo.GroupUsers");
        }
    }
}
