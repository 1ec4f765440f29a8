/*
 * Repository for stored events keyed by (HubId, Id), where Id is a Guid; each event holds a user
 * id, a byte payload and an integer CreatedAt. Events are added through the base Add or through
 * CreateOrUpdateAsync. They are read back per user with GetMissedEventsByUserId and removed in
 * bulk by RemoveAsync, which deletes each one by its key.
 */
using Sellerix.SignalR.DAL.Models;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Threading;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Repositories
{
    public class MissedEventRepository : Sellerix.DAL.Repositories.Core.BaseRepositories.BaseRepository<MissedEvent, String /*HubId*/, Guid /*Id*/>, IMissedEventRepository
    {
        public MissedEventRepository(NpgsqlEFContext dbContext)
            : base(dbContext)
        { }

        #region Create

        public MissedEvent Create
        (
            String hubId,
            Guid id,

            String userId,
            Byte[] data,
            Int32 createdAt
        )
        {
            return Add
            (
                new MissedEvent
                (
                    hubId,
                    id,

                    userId,
                    data,
                    createdAt
                )
            );
        }

        protected override MissedEvent CreateDefault
        (
            String hubId,
            Guid id
        )
        {
            return Add
            (
                new MissedEvent
                (
                    hubId,
                    id
                )
            );
        }
        #endregion

        #region CreateOrUpdate
        /// <summary>
        /// Finds or creates the event by key, then passes all three optional values to
        /// MissedEvent.Update together.
        /// </summary>
        public async Task<MissedEvent> CreateOrUpdateAsync
        (
            String hubId,
            Guid id,
            
            String? userId = default,
            Byte[]? data = default,
            Int32? createdAt = default,
            CancellationToken? cancellationToken = default
        )
        {
            MissedEvent instance = await FindOrCreateAsync(hubId, id, cancellationToken);

            instance.Update
            (
                userId,
                data,
                createdAt
            );

            return instance;
        }

        #endregion
        #region Query

        public Task<List<MissedEvent>> GetMissedEventsByUserId
        (
            String userId,
            CancellationToken cancellationToken
        )
        {
            // Filters on UserId alone, so the user's events from every hub are returned.
            return DbSet
                .Where(entry => (entry.UserId == userId))
                .ToListAsync(cancellationToken);
        }

        protected override Expression<Func<MissedEvent, Boolean>> ByPk
        (
            String hubId,
            Guid id
        )
        {
            // Override matching the composite primary key (HubId, Guid Id).
            return (x => (x.HubId == hubId) && (x.Id == id));
        }

        #endregion

        public async Task RemoveAsync(List<MissedEvent> missedEvents, CancellationToken cancellationToken)
        {
            // Removals run one after another, each awaited before the next, since a DbContext does
            // not allow parallel operations; an empty list does nothing.
            foreach (var missedEvent in missedEvents)
            {
                // Calls the base overload that removes by key, using the event's own HubId and Id.
                await RemoveAsync(missedEvent.HubId, missedEvent.Id, cancellationToken);
            }
        }
    }
}
