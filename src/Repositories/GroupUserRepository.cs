/*
 * Repository for the group memberships of users, keyed by (HubId, Id, UserId) and carrying a
 * CreatedAt integer. Creation goes through the base Add. CreateOrUpdateAsync finds or creates a
 * row by the full key and then passes the optional createdAt to GroupUser.Update. The read methods
 * share QueryInternal, which always filters on both hub and user.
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
    public class GroupUserRepository : Sellerix.DAL.Repositories.Core.BaseRepositories.BaseRepository<GroupUser, String /*HubId*/, String /*Id*/, String /*UserId*/>, IGroupUserRepository
    {
        public GroupUserRepository(NpgsqlEFContext dbContext)
            : base(dbContext)
        { }

        #region Create

        public GroupUser Create
        (
            String hubId,
            String id,

            String userId,
            Int32 createdAt
        )
        {
            return Add
            (
                new GroupUser
                (
                    hubId,
                    id,

                    userId,
                    createdAt
                )
            );
        }

        /// <summary>
        /// Override that builds a GroupUser from its key alone; the CreatedAt value is left to the
        /// GroupUser constructor.
        /// </summary>
        protected override GroupUser CreateDefault
        (
            String hubId,
            String id,
            
            String userId
        )
        {
            return Add
            (
                new GroupUser
                (
                    hubId,
                    id,
                    
					userId
                )
            );
        }
        #endregion

        #region Query
        private IQueryable<GroupUser> QueryInternal
        (
            String hubId,

            String userId
        )
        {
            // Both filters are always applied, with no null check, so the result is one user's
            // groups within one hub.
            IQueryable<GroupUser> query = DbSet;
            query = query.Where(entry => (entry.HubId == hubId));

            query = query.Where(entry => (entry.UserId == userId));

            return query;
        }

        protected override Expression<Func<GroupUser, Boolean>> ByPk
        (
            String hubId,
            String id,
            
            String userId
        )
        {
            // Override matching all three primary key columns.
            return (x => (x.HubId == hubId) && (x.Id == id) && (x.UserId == userId));
        }

        public Task<List<GroupUser>> ByHubUserAllAsync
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

        /// <summary>
        /// Projects to Id only, so the database returns just the group ids. For example, a user in
        /// groups "a" and "b" of hub "h1" yields "a" and "b", in no fixed order since no OrderBy is
        /// applied.
        /// </summary>
        public Task<List<String>> ByHubUserAllGroupIdsAsync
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
            ).Select(x => x.Id).ToListAsync(cancellationToken);
        }

        #endregion

        #region CreateOrUpdate
        public async Task<GroupUser> CreateOrUpdateAsync
        (
            String hubId,
            String id,

            String userId,
            Int32? createdAt = default,
            CancellationToken? cancellationToken = default
        )
        {
            // The key includes userId, so the same group id under another user is a separate row.
            GroupUser instance = await FindOrCreateAsync(hubId, id, userId, cancellationToken);

            instance.Update
            (
                createdAt
            );

            return instance;
        }
        #endregion
    }
}
