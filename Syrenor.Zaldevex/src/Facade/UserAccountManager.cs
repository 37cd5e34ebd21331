/*
 * Exposes account and role administration as a facade over IUserAccountRepository, deriving from
 * BaseManager for its CreateLoggingContext calls. Reads (GetAll, GetAllRoles, UserExists) pass
 * straight through to the repository. Writes first record their inputs in a logging context and
 * then run the repository calls inside a callback given to the unit of work's DoTransaction.
 * Create is the only method that registers the account repository with the unit of work before its
 * transaction, and the only one that makes two repository calls in one callback.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class UserAccountManager : BaseManager, IUserAccountManager
    {
        private readonly IUserAccountRepository _userAccountRepository;
        private readonly IUnitOfWorkOdbc _unitOfWork;
        private readonly IActivityHistoryLogic _activityHistoryLogic;

        /// <summary>
        /// All three dependencies are stored as given; no null check is made here.
        /// </summary>
        public UserAccountManager(IUserAccountRepository userAccountRepository, IUnitOfWorkOdbc unitOfWork, IActivityHistoryLogic activityHistoryLogic)
        {
            _userAccountRepository = userAccountRepository;
            _unitOfWork = unitOfWork;
            _activityHistoryLogic = activityHistoryLogic;
        }

        public IEnumerable<UserAccount> GetAll()
        {
            var result = _userAccountRepository.GetAll();
            return result;
        }

        public void Create(string username, string password, string rolename)
        {
            // Only the password's length goes into the logging context, not its value; a null
            // password throws a NullReferenceException here, before any database work starts.
            CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(username), username},
                {nameof(password) + " length", password.Length},
                {nameof(rolename), rolename},
            });

            _unitOfWork.AddRepository(_userAccountRepository);
            // Creating the account and adding it to the role share one DoTransaction callback, so
            // both are handed to the unit of work together, and the role is added only after the
            // account it refers to has been created.
            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.Create(username, password);
                _userAccountRepository.AddToRole(username, rolename);
            });
        }

        public void Remove(string username)
        {
            CreateLoggingContext(nameof(username), username);
            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.Remove(username);
            });
        }

        public void AddToRole(string username, string rolename)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(username), username},
                {nameof(rolename), rolename},
            });

            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.AddToRole(username, rolename);
            });
        }

        public void RemoveFromRole(string username, string rolename)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(username), username},
                {nameof(rolename), rolename},
            });

            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.RemoveFromRole(username, rolename);
            });
        }

        public IEnumerable<UserRole> GetAllRoles()
        {
            var result = _userAccountRepository.GetAllRoles();
            return result;
        }

        public void ResetPassword(string username, string newPassword)
        {
            // As in Create, only the new password's length is logged, and a null newPassword fails
            // here before the transaction.
            CreateLoggingContext(new Dictionary<string, object>
            {
                {nameof(username), username},
                {nameof(newPassword) + " length", newPassword.Length},
            });

            _unitOfWork.DoTransaction(() =>
            {
                _userAccountRepository.ResetPassword(username, newPassword);
            });
        }

        /// <summary>
        /// Runs with no logging context and outside DoTransaction, calling the repository directly.
        /// </summary>
        public void GrantPermissions()
        {
            _userAccountRepository.GrantPermissions();
        }

        public bool UserExists(string username)
        {
            CreateLoggingContext(nameof(username), username);
            // True exactly when the repository returns a non-null account for the name.
            var result = _userAccountRepository.Get(username) != null;
            return result;
        }
    }
}
