/*
 * Checks that the shared database carries exactly the two migrations of this assembly, and that
 * the model saved in the migrations snapshot has no relational differences from the current
 * design-time model, so a model change made without a new migration fails here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using Xunit;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Tests;

[Collection(nameof(DatabaseFixture))]
public class MigrationTests(DatabaseFixture fixture)
{
    [Fact]
    public void Migrate_AppliesBothMigrations_AndTheModelMatchesTheSnapshot()
    {
        using IServiceScope scope = fixture.Services.CreateScope();
        NpgsqlEFContext context = scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>();

        Assert.Equal(["20250821184505_InitialCreate", "20250821184506_Missed chages"], context.Database.GetAppliedMigrations());

        // The snapshot model is finalized and initialized for design time before its relational
        // model can be read.
        IModel snapshot = context.GetService<IModelRuntimeInitializer>().Initialize(
            ((IMutableModel)context.GetService<IMigrationsAssembly>().ModelSnapshot!.Model).FinalizeModel(), designTime: true, validationLogger: null);
        Assert.False(context.GetService<IMigrationsModelDiffer>().HasDifferences(
            snapshot.GetRelationalModel(), context.GetService<IDesignTimeModel>().Model.GetRelationalModel()));
    }
}
