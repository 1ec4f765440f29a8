/*
 * Repository for the group memberships of connections, keyed by the three-part key (HubId, Id,
 * ConnectionId). Create and CreateDefault build entities and hand them to the base Add.
 * CreateOrUpdateAsync finds or creates a row by the full key and then attaches the optional
 * Connection through GroupConnection.Update. In the model, (HubId, ConnectionId) is a required
 * foreign key to Connections with cascade delete, so deleting a connection removes its group rows.
 */
using Sellerix.SignalR.DAL.Models;
using Sellerix.SignalR.DAL.Repository.NpgsqlEF.DBHelpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Threading;

namespace Sellerix.SignalR.DAL.Repository.NpgsqlEF.Repositories
{
    public class GroupConnectionRepository : Sellerix.DAL.Repositories.Core.BaseRepositories.BaseRepository<GroupConnection, String /*HubId*/, String /*Id*/, String /*ConnectionId*/>, IGroupConnectionRepository
    {
        public GroupConnectionRepository(NpgsqlEFContext dbContext)
            : base(dbContext)
        { }

        #region Create

        /// <summary>
        /// The optional connection is the navigation to the parent row; the foreign key is formed
        /// by hubId and connectionId.
        /// </summary>
        public GroupConnection Create
        (
            String hubId,
            String id,

            String connectionId,
            Connection? connection = default
        )
        {
            return Add
            (
                new GroupConnection
                (
                    hubId,
                    id,

                    connectionId,
                    connection
                )
            );
        }

        protected override GroupConnection CreateDefault
        (
            String hubId,
            String id,
            
            String connectionId
        )
        {
            return Add
            (
                new GroupConnection
                (
                    hubId,
                    id,
                    
					connectionId
                )
            );
        }
        #endregion

        #region CreateOrUpdate
        public async Task<GroupConnection> CreateOrUpdateAsync
        (
            String hubId,
            String id,

            String connectionId,
            Connection? connection = default,
            CancellationToken? cancellationToken = default
        )
        {
            // All three key parts are needed to find a row, since one group may hold many
            // connections and one connection may be in many groups.
            GroupConnection instance = await FindOrCreateAsync(hubId, id, connectionId, cancellationToken);

            instance.Update
            (
                connection
            );

            return instance;
        }
        #endregion

        #region Query
        private IQueryable<GroupConnection> QueryInternal
        (
            String? hubId = default,
            String? id = default,

            String? connectionId = default
        )
        {
            IQueryable<GroupConnection> query = DbSet;
            if (hubId != default) query = query.Where(entry => (entry.HubId == hubId));
            if (id != default) query = query.Where(entry => (entry.Id == id));

            if (connectionId != default) query = query.Where(entry => (entry.ConnectionId == connectionId));

            return query;
        }

        protected override Expression<Func<GroupConnection, Boolean>> ByPk
        (
            String hubId,
            String id,
            
            String connectionId
        )
        {
            // Override matching the full primary key; leaving out any part could match more than
            // one row.
            return (x => (x.HubId == hubId) && (x.Id == id) && (x.ConnectionId == connectionId));
        }
        #endregion
    }
}
