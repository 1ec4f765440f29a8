/*
 * Shares one DatabaseFixture across this collection's classes, run one at a time.
 */
using Xunit;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Tests;

[CollectionDefinition(nameof(DatabaseFixture))]
public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
{
}
