/*
 * Runs each repository against the shared migrated database as a host would: one scope writes and
 * saves through the unit of work, and a later scope reads back, so results come from the database
 * and not from tracked entities. Each test instance draws its own hub id, and because every key
 * starts with the hub, reused ids such as c1, g1 and u1 never meet across tests. Missed events are
 * read by user alone, so those tests use a fresh user or pick the event by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.SignalR.DAL.Models;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.Repositories;
using Xunit;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Tests;

/// <summary>
/// The repositories as a host resolves them; each test works in a hub of its own and saves through the unit of work.
/// </summary>
[Collection(nameof(DatabaseFixture))]
public class RepositoryTests(DatabaseFixture fixture)
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so this id differs per test.
    /// </summary>
    private readonly String hubId = Guid.NewGuid().ToString();

    /// <summary>
    /// Each call opens a new scope, so scoped services from an earlier scope, and what they
    /// tracked, are not reused.
    /// </summary>
    private IServiceScope Scope()
    {
        return fixture.Services.CreateScope();
    }

    /// <summary>
    /// Resolved from the same scope as the repositories, so it saves what they changed there.
    /// </summary>
    private static Task Save(IServiceScope scope)
    {
        return scope.ServiceProvider.GetRequiredService<ISignalRUnitOfWork>().SaveChangesAsync();
    }

    private static IEnumerable<String> Ids(IEnumerable<Connection> connections)
    {
        return connections.Select(connection => connection.Id).Order();
    }

    [Fact]
    public async Task Connections_AreFoundByHubAndUser_AndRemovingOneRemovesItsGroupLinks()
    {
        // c4 for u1 sits in this other hub and must stay out of every lookup on hubId.
        String otherHubId = Guid.NewGuid().ToString();
        using (IServiceScope scope = Scope())
        {
            IConnectionRepository connections = scope.ServiceProvider.GetRequiredService<IConnectionRepository>();
            connections.Create(hubId, "c1", "u1");
            connections.Create(hubId, "c2", "u1");
            connections.Create(hubId, "c3", "u2");
            connections.Create(otherHubId, "c4", "u1");
            // A link on c1, so the removal below can show that the link goes too, through the
            // foreign key's cascade.
            scope.ServiceProvider.GetRequiredService<IGroupConnectionRepository>().Create(hubId, "g1", "c1");
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            IConnectionRepository connections = scope.ServiceProvider.GetRequiredService<IConnectionRepository>();
            Assert.True(await connections.ByHubUserAnyAsync(hubId, "u1", default));
            Assert.False(await connections.ByHubUserAnyAsync(hubId, "u3", default));
            // u1 has c1 and c2 here; c3 belongs to u2 and c4 to the other hub.
            Assert.Equal(["c1", "c2"], Ids(await connections.ByHubUserAllAsync(hubId, "u1", default)));
            Assert.Equal(["c1", "c2", "c3"], Ids(await connections.ByHubGetAllConnectionAsync(hubId, default)));

            // Deleted in the database only at the Save that follows.
            await connections.RemoveAsync(hubId, "c1", default);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            Assert.Equal(["c2", "c3"], Ids(await scope.ServiceProvider.GetRequiredService<IConnectionRepository>().ByHubGetAllConnectionAsync(hubId, default)));
            // IGroupConnectionRepository has no lookup, so the context's set is queried directly
            // for any link left in this hub.
            Assert.DoesNotContain(scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().GroupConnections, link => link.HubId == hubId);
        }
    }

    [Fact]
    public async Task GroupConnection_JoinsAndLeavesAGroup()
    {
        using (IServiceScope scope = Scope())
        {
            scope.ServiceProvider.GetRequiredService<IConnectionRepository>().Create(hubId, "c1", "u1");
            // Nothing is stored for this key, so a new link is made; c1 from the line above is
            // still unsaved, and one Save writes both.
            await scope.ServiceProvider.GetRequiredService<IGroupConnectionRepository>().CreateOrUpdateAsync(hubId, "g1", "c1");
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            Assert.Single(scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().GroupConnections, link => link.HubId == hubId && link.Id == "g1" && link.ConnectionId == "c1");
            await scope.ServiceProvider.GetRequiredService<IGroupConnectionRepository>().RemoveAsync(hubId, "g1", "c1", default);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            Assert.DoesNotContain(scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().GroupConnections, link => link.HubId == hubId);
            // Leaving the group removes the link only, and u1 keeps its connection.
            Assert.True(await scope.ServiceProvider.GetRequiredService<IConnectionRepository>().ByHubUserAnyAsync(hubId, "u1", default));
        }
    }

    [Fact]
    public async Task GroupUsers_AreAddedThenUpdated_AndListedForTheirUser()
    {
        using (IServiceScope scope = Scope())
        {
            IGroupUserRepository groupUsers = scope.ServiceProvider.GetRequiredService<IGroupUserRepository>();
            // u1 joins g1 at 10 and g2 at 20; u2 joins g3 at 30.
            await groupUsers.CreateOrUpdateAsync(hubId, "g1", "u1", 10);
            await groupUsers.CreateOrUpdateAsync(hubId, "g2", "u1", 20);
            await groupUsers.CreateOrUpdateAsync(hubId, "g3", "u2", 30);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            // In this fresh scope g1 is found in the database, so its CreatedAt goes from 10 to 11
            // and no second row is added.
            await scope.ServiceProvider.GetRequiredService<IGroupUserRepository>().CreateOrUpdateAsync(hubId, "g1", "u1", 11);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            IGroupUserRepository groupUsers = scope.ServiceProvider.GetRequiredService<IGroupUserRepository>();
            List<GroupUser> groups = await groupUsers.ByHubUserAllAsync(hubId, "u1", default);
            // Only u1's rows: g1 now at 11 and g2 untouched at 20; the tuples sort by group id
            // first.
            Assert.Equal([("g1", 11), ("g2", 20)], groups.Select(group => (group.Id, group.CreatedAt)).Order());
            Assert.Equal(["g1", "g2"], (await groupUsers.ByHubUserAllGroupIdsAsync(hubId, "u1", default)).Order());
        }
    }

    [Fact]
    public async Task MissedEvents_AreStoredReadAndRemovedForTheirUser()
    {
        // The missed-event lookup takes no hub, so a fresh user keeps other tests' events out.
        String userId = Guid.NewGuid().ToString();
        using (IServiceScope scope = Scope())
        {
            IMissedEventRepository missedEvents = scope.ServiceProvider.GetRequiredService<IMissedEventRepository>();
            missedEvents.Create(hubId, Guid.NewGuid(), userId, [1, 2], 1);
            missedEvents.Create(hubId, Guid.NewGuid(), userId, [3], 2);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            IMissedEventRepository missedEvents = scope.ServiceProvider.GetRequiredService<IMissedEventRepository>();
            List<MissedEvent> stored = await missedEvents.GetMissedEventsByUserId(userId, default);
            // Ordered by CreatedAt 1 and 2, the payloads read [1, 2] then [3].
            Assert.Equal([new Byte[] { 1, 2 }, new Byte[] { 3 }], stored.OrderBy(missedEvent => missedEvent.CreatedAt).Select(missedEvent => missedEvent.Data));

            // Passes the entities just read in this scope, so the same tracked instances are
            // removed.
            await missedEvents.RemoveAsync(stored, default);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            Assert.Empty(await scope.ServiceProvider.GetRequiredService<IMissedEventRepository>().GetMissedEventsByUserId(userId, default));
        }
    }

    [Fact]
    public async Task CreateOrUpdate_KeepsTheValuesItIsNotGiven_FindsWhatTheUnitOfWorkAdded_AndRemoveIgnoresAMissingKey()
    {
        Guid eventId = Guid.NewGuid();
        using (IServiceScope scope = Scope())
        {
            await scope.ServiceProvider.GetRequiredService<IMissedEventRepository>().CreateOrUpdateAsync(hubId, eventId, "u1", [7], 5);
            IConnectionRepository connections = scope.ServiceProvider.GetRequiredService<IConnectionRepository>();
            await connections.CreateOrUpdateAsync(hubId, "c1", "u1");
            // Must find the still-unsaved c1 from the line above and move it to u2; a second c1
            // would clash on the key at Save.
            await connections.CreateOrUpdateAsync(hubId, "c1", "u2");
            // No connection is named missing; the call returns without error and changes nothing.
            await connections.RemoveAsync(hubId, "missing", default);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            // Only createdAt is given: u1 and [7] must stay while CreatedAt goes from 5 to 6.
            await scope.ServiceProvider.GetRequiredService<IMissedEventRepository>().CreateOrUpdateAsync(hubId, eventId, createdAt: 6);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            // Other tests share the user u1, so the event is picked out by its id.
            MissedEvent missedEvent = Assert.Single(await scope.ServiceProvider.GetRequiredService<IMissedEventRepository>().GetMissedEventsByUserId("u1", default), stored => stored.Id == eventId);
            Assert.Equal([7], missedEvent.Data);
            Assert.Equal(("u1", 6), (missedEvent.UserId, missedEvent.CreatedAt));
            Connection connection = Assert.Single(await scope.ServiceProvider.GetRequiredService<IConnectionRepository>().ByHubGetAllConnectionAsync(hubId, default));
            Assert.Equal(("c1", "u2"), (connection.Id, connection.UserId));
        }
    }

    [Fact]
    public async Task ExecuteSql_WithANamedParameter_ChangesOnlyTheMatchingRows()
    {
        // The same group and user key in a second hub, whose row must not change.
        String otherHubId = Guid.NewGuid().ToString();
        using (IServiceScope scope = Scope())
        {
            IGroupUserRepository groupUsers = scope.ServiceProvider.GetRequiredService<IGroupUserRepository>();
            groupUsers.Create(hubId, "g1", "u1", 1);
            groupUsers.Create(otherHubId, "g1", "u1", 1);
            await Save(scope);
        }

        using (IServiceScope scope = Scope())
        {
            // The hub id travels as a named value, not written into the SQL text; PostgreSQL folds
            // unquoted names to lower case, so the mixed-case table and column names are quoted.
            Int32 rows = await scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().ExecuteSqlAsync(
                "UPDATE dbo.\"GroupUsers\" SET \"CreatedAt\" = 2 WHERE \"HubId\" = @hubId",
                new Dictionary<String, Object> { ["hubId"] = hubId },
                default);
            // Only this hub's g1 row matched, so one row was affected.
            Assert.Equal(1, rows);

            IGroupUserRepository groupUsers = scope.ServiceProvider.GetRequiredService<IGroupUserRepository>();
            Assert.Equal(2, Assert.Single(await groupUsers.ByHubUserAllAsync(hubId, "u1", default)).CreatedAt);
            Assert.Equal(1, Assert.Single(await groupUsers.ByHubUserAllAsync(otherHubId, "u1", default)).CreatedAt);
        }
    }

    [Fact]
    public async Task RepositoryLibrary_HandsOutTheRepositoryOnItsContext()
    {
        // A fresh user, so the read-back counts only this test's event.
        String userId = Guid.NewGuid().ToString();
        using (IServiceScope scope = Scope())
        {
            NpgsqlEFContext context = scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>();
            // Builds the repository from the context without the container; the assertion below
            // checks which class comes back.
            IMissedEventRepository missedEvents = new SignalRRepositoryLibrary(context).GetRepository<IMissedEventRepository>();
            Assert.IsType<MissedEventRepository>(missedEvents);
            missedEvents.Create(hubId, Guid.NewGuid(), userId, [1], 1);
            // Saved by the context the library was given, which this repository was built on.
            await context.SaveChangesAsync();
        }

        using (IServiceScope scope = Scope())
        {
            Assert.Single(await scope.ServiceProvider.GetRequiredService<IMissedEventRepository>().GetMissedEventsByUserId(userId, default));
        }
    }
}
