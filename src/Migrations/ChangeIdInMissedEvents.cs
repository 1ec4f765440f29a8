/*
 * Registers a migration whose Up and Down are empty, so applying or reverting it changes nothing.
 */
namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ChangeIdInMissedEvents : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
