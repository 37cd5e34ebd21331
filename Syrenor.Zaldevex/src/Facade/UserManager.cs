/*
 * Serves user screens with account data joined to per-user extra data, using the account
 * repository plus an IUserExtraRepository. Every write asks IActivityHistoryLogic to add its
 * repository to the shared unit of work and then runs the repository calls inside DoTransaction,
 * so activity history is registered before the transaction starts. All writes except SaveUserExtra
 * also record their input through CreateLoggingContext first. GetAll and GetAllowedRoles return
 * lazy LINQ queries, so their repository calls happen when the caller enumerates the result, not
 * when the method returns.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Facade
{
    public class UserManager : BaseManager, IUserManager
    {
        private readonly IUserAccountRepository _userAccountRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IUserExtraRepository _userExtraRepository;

        public UserManager(IUserAccountRepository userAccountRepository, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork, IUserExtraRepository userExtraRepository)
        {
            _userAccountRepository = userAccountRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
            _userExtraRepository = userExtraRepository;
        }

        public UserAccount GetUser(string username)
        {
            CreateLoggingContext(nameof(username), username);
            var result = _userAccountRepository.Get(username);
            return result;
        }

        public IEnumerable<UserAccountViewModel> GetAll()
        {
            // Select is deferred: each enumeration of the result reads all accounts once and then
            // runs one UserHelper.GET_QUERY lookup per account, so three accounts cost one GetAll
            // plus three extra lookups every time the sequence is walked.
            var result = _userAccountRepository.GetAll().Select(x => new UserAccountViewModel(x, _userExtraRepository.Get(UserHelper.GET_QUERY, new Interfaces.Data.DbParameter("Username", x.Name))));
            return result;
        }

        public bool Exists(string username)
        {
            CreateLoggingContext(nameof(username), username);
            var result = _userAccountRepository.Get(username) != null;
            return result;
        }

        public bool HasChanges(UserAccount userAccount)
        {
            CreateLoggingContext(nameof(userAccount), userAccount);
            var result = _userAccountRepository.Get(userAccount.Name);
            // Compares the stored account, fetched by name, with the one passed in; true means
            // ObjectsAreEqual reported a difference.
            var changed = !result.ObjectsAreEqual(userAccount);
            return changed;
        }

        public void Update(UserAccount userAccount)
        {
            CreateLoggingContext(nameof(userAccount), userAccount);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.Update(userAccount);
            });
        }

        public void Create(UserAccount userAccount)
        {
            CreateLoggingContext(nameof(userAccount), userAccount);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            // Account creation and role assignment run in the same callback, with the role added
            // after the account exists.
            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.Create(userAccount.Name, userAccount.Password);
                _userAccountRepository.AddToRole(userAccount.Name, userAccount.RoleName);
            });
        }

        public void Delete(string username)
        {
            CreateLoggingContext(nameof(username), username);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.Remove(username);
            });
        }

        public IEnumerable<UserRole> GetAllRoles()
        {
            var result = _userAccountRepository.GetAllRoles();
            return result;
        }

        public IEnumerable<UserRole> GetAllowedRoles()
        {
            var roles = UserHelper.GetAllowedRoles();
            // Also deferred: one GetRole call per allowed role name, repeated on each enumeration.
            var result = roles.Select(x => _userAccountRepository.GetRole(x));
            return result;
        }

        public UserExtra GetUserExtra(string username)
        {
            var result = _userExtraRepository.Get(UserHelper.GET_QUERY, new SqlParameter("Username", username));
            return result;
        }

        public void SaveUserExtra(UserExtra userExtra)
        {
            // Both the user extra repository and the activity history repository are registered
            // before the transaction starts, because the callback writes through the first.
            _unitOfWork.AddRepository(_userExtraRepository);
            _activityHistoryLogic.AddRepositoriesToUnitOfWork(_unitOfWork);
            _unitOfWork.DoTransaction(() =>
            {
                // Insert-or-update: the existence check runs inside the transaction callback, and
                // a null from GetUserExtra selects Insert, while anything else selects Update.
                if (GetUserExtra(userExtra.Username) == null)
                    _userExtraRepository.Insert(userExtra);
                else
                    _userExtraRepository.Update(userExtra);
            });
        }
    }
}
