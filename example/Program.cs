// The host's part: configuration, logging and AddSignalRDal, the migrated database, then one pass
// through the four repositories by their interfaces, saved through the unit of work.
using System;
using System.Text;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.SignalR.DAL.Models;
using Sellerix.SignalR.DAL.Repository;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.Extensions;

// Configuration is read only from environment variables, so anything AddSignalRDal takes from it
// has to be set there.
IConfiguration configuration = new ConfigurationBuilder().AddEnvironmentVariables().Build();
ServiceCollection services = new ServiceCollection();
// Registers ILogger<T> and the logger factory; no logging provider is added, so log calls produce
// no output.
services.AddLogging();
services.AddSignalRDal(configuration);
using ServiceProvider provider = services.BuildServiceProvider();

using (IServiceScope scope = provider.CreateScope())
{
    // Applies any pending migrations in a scope of its own, so the schema exists before any
    // repository runs and this context is disposed before the next scope opens.
    scope.ServiceProvider.GetRequiredService<NpgsqlEFContext>().Database.Migrate();
}

const String hubId = "chat";
// The four Create calls and the save share one scope, and so one set of scoped services;
// SaveChangesAsync writes the whole batch.
using (IServiceScope scope = provider.CreateScope())
{
    IServiceProvider scoped = scope.ServiceProvider;
    scoped.GetRequiredService<IConnectionRepository>().Create(hubId, "connection-1", "alice");
    // Names connection-1 from the line before, and the foreign key from GroupConnections to
    // Connections needs that connection in the same save.
    scoped.GetRequiredService<IGroupConnectionRepository>().Create(hubId, "room-1", "connection-1");
    scoped.GetRequiredService<IGroupUserRepository>().Create(hubId, "room-1", "alice", (Int32)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    scoped.GetRequiredService<IMissedEventRepository>().Create(hubId, Guid.NewGuid(), "bob", Encoding.UTF8.GetBytes("alice joined room-1"), (Int32)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
    await scoped.GetRequiredService<ISignalRUnitOfWork>().SaveChangesAsync();
}

// A new scope, so the reads below query the database instead of the entities the previous scope
// tracked.
using (IServiceScope scope = provider.CreateScope())
{
    IServiceProvider scoped = scope.ServiceProvider;
    foreach (Connection connection in await scoped.GetRequiredService<IConnectionRepository>().ByHubUserAllAsync(hubId, "alice", default))
    {
        Console.WriteLine($"connection {connection.Id} of user {connection.UserId} in hub {connection.HubId}");
    }
    foreach (String groupId in await scoped.GetRequiredService<IGroupUserRepository>().ByHubUserAllGroupIdsAsync(hubId, "alice", default))
    {
        Console.WriteLine($"user alice is in group {groupId}");
    }
    // Takes only a user id, no hub.
    foreach (MissedEvent missedEvent in await scoped.GetRequiredService<IMissedEventRepository>().GetMissedEventsByUserId("bob", default))
    {
        Console.WriteLine($"missed event for bob: {Encoding.UTF8.GetString(missedEvent.Data)}");
    }
}
