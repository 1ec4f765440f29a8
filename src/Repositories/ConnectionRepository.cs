/*
 * Repository for hub connections keyed by (HubId, Id), built on a generic base repository that
 * supplies Add, DbSet and FindOrCreateAsync. Create builds a full Connection and hands it to Add.
 * CreateOrUpdateAsync looks a row up by its key and then applies the optional user id through
 * Connection.Update. The query methods all go through QueryInternal, which adds one filter for
 * each value supplied.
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
    public class ConnectionRepository : Sellerix.DAL.Repositories.Core.BaseRepositories.BaseRepository<Connection, String /*HubId*/, String /*Id*/>, IConnectionRepository
    {
        public ConnectionRepository(NpgsqlEFContext dbContext)
            : base(dbContext)
        { }

        #region Create

        public Connection Create
        (
            String hubId,
            String id,

            String userId
        )
        {
            return Add
            (
                new Connection
                (
                    hubId,
                    id,

                    userId
                )
            );
        }

        /// <summary>
        /// Override that builds a Connection from its key alone and passes it to Add; the UserId
        /// value is left to the Connection constructor.
        /// </summary>
        protected override Connection CreateDefault
        (
            String hubId,
            String id
        )
        {
            return Add
            (
                new Connection
                (
                    hubId,
                    id
                )
            );
        }
        #endregion

        #region CreateOrUpdate
        public async Task<Connection> CreateOrUpdateAsync
        (
            String hubId,
            String id,

            String? userId = default,
            CancellationToken? cancellationToken = default
        )
        {
            // Lookup or creation uses both key parts. The user id is applied afterwards on either
            // path, so a null userId is passed on to Update rather than skipped here.
            Connection instance = await FindOrCreateAsync(hubId, id, cancellationToken);

            instance.Update
            (
                userId
            );

            return instance;
        }

        #endregion

        #region Query
        private IQueryable<Connection> QueryInternal
        (
            String? hubId = default,
            String? id = default,

            String? userId = default
        )
        {
            // Each filter is added only when its argument is non-null, so omitted arguments widen
            // the query, and with no arguments the whole table is returned. For example, hubId
            // "h1" and userId "u1" yield HubId = 'h1' AND UserId = 'u1', which matches the
            // Connections_IX_HubId_UserId index.
            IQueryable<Connection> query = DbSet;
            if (hubId != default) query = query.Where(entry => (entry.HubId == hubId));
            if (id != default) query = query.Where(entry => (entry.Id == id));

            if (userId != default) query = query.Where(entry => (entry.UserId == userId));

            return query;
        }

        protected override Expression<Func<Connection, Boolean>> ByPk
        (
            String hubId,
            String id
        )
        {
            // Override supplying the match on the composite primary key (HubId, Id).
            return (x => (x.HubId == hubId) && (x.Id == id));
        }

        public Task<Boolean> ByHubUserAnyAsync
        (
            String hubId,
            String userId,
            CancellationToken cancellationToken
        )
        {
            return QueryInternal
            (
                hubId: hubId,
                userId: userId
            ).AnyAsync(cancellationToken);
        }

        public Task<List<Connection>> ByHubUserAllAsync
        (
            String hubId,
            String userId,
            CancellationToken cancellationToken
        )
        {
            return QueryInternal
            (
                hubId: hubId,
                userId: userId
            ).ToListAsync(cancellationToken);
        }

        public Task<List<Connection>> ByHubGetAllConnectionAsync
        (
            String hubId,
            CancellationToken cancellationToken
        )
        {
            // Only the hub filter is set, so every connection of the hub is loaded, whatever its
            // user.
            return QueryInternal
            (
                hubId: hubId
            ).ToListAsync(cancellationToken);
        }
        #endregion
    }
}
