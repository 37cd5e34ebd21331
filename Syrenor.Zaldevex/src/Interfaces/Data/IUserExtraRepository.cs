/*
 * Joins the generic readable repository for UserExtra with IRepository, adding insert, update, and
 * a delete keyed by username.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IUserExtraRepository : IBaseReadableRepository<UserExtra>, IRepository
    {
        void Insert(UserExtra userExtra);

        void Update(UserExtra userExtra );

        void Delete(string username );
    }
}
