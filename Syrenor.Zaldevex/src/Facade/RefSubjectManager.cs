/*
 * Maintains subject reference records identified by the pair of class code and subject
 * description. Reads and existence checks go to the repository directly, and inserts, updates and
 * deletes run inside the unit of work's DoTransaction. The two AddRefSubjectIfNotExist overloads
 * skip a blank class code or description, check whether the pair exists, and only then call
 * Insert. One overload builds the record from the two strings. CanDelete refuses a subject that
 * books still use, and Delete does not repeat that check.
 */
using System;
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Facade
{
    public class RefSubjectManager : BaseManager, IRefSubjectManager
    {
        private readonly IRefSubjectRepository _refSubjectRepository;
        private readonly IRefBookManager _refBookManager;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public RefSubjectManager(IRefSubjectRepository refSubjectRepository,
            IRefBookManager refBookManager,
            IActivityHistoryLogic activityHistoryLogic,
            IUnitOfWork unitOfWork)
        {
            this._refSubjectRepository = refSubjectRepository;
            this._refBookManager = refBookManager;
            this._activityHistoryLogic = activityHistoryLogic;
            this._unitOfWork = unitOfWork;
        }

        public IEnumerable<RefSubject> GetAll()
        {
            var refSubjects = this._refSubjectRepository.GetAll();

            return refSubjects;

        }

        /// <summary>
        /// Each key is added to the logging context by its own single-value call, and then the
        /// repository is asked for the pair.
        /// </summary>
        public RefSubject Get(string classCode, string subjectDescription)
        {
            CreateLoggingContext(nameof(classCode), classCode);
            CreateLoggingContext(nameof(subjectDescription), subjectDescription);
            var refSubject = this._refSubjectRepository.Get(classCode, subjectDescription);

            return refSubject;
        }

        /// <summary>
        /// The composite key has the form "classCode|subjectDescription". For example, "ABC|Poetry"
        /// looks up class code "ABC" with description "Poetry". The key must not be null, because
        /// Split is called on it.
        /// </summary>
        public RefSubject Get(string uniqueKey)
        {
            var keys = uniqueKey.Split('|');
            // A key without a '|' or with more than one '|' gives other than two parts and returns
            // null. For example, "A|B|C" splits into three parts.
            if (keys.Length != 2)
            {
                return null;
            }

            var classCode = keys[0];
            var subjectDescription = keys[1];

            return Get(classCode, subjectDescription);
        }
        public void Insert(RefSubject refSubject)
        {
            CreateLoggingContext(nameof(refSubject), refSubject);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSubjectRepository.Insert(refSubject);
            });
        }

        /// <summary>
        /// The existence check runs outside the transaction, and only the insert that follows is
        /// wrapped in one.
        /// </summary>
        public void AddRefSubjectIfNotExist(RefSubject refSubject)
        {
            CreateLoggingContext(nameof(refSubject), refSubject);
            // A record with a null, empty or whitespace-only class code or description is skipped
            // quietly and nothing is inserted.
            if (string.IsNullOrWhiteSpace(refSubject.ClassCode) || string.IsNullOrWhiteSpace(refSubject.SubjectDescription))
            {
                return;
            }

            var exists = this._refSubjectRepository.Exists(refSubject.ClassCode, refSubject.SubjectDescription);
            if (exists)
            {
                return;
            }

            Insert(refSubject);
        }

        /// <summary>
        /// Applies the same blank check and existence check as the RefSubject overload, then builds
        /// the record itself from the two strings.
        /// </summary>
        public void AddRefSubjectIfNotExist(string classCode, string subjectDescription)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(classCode), classCode },
                                                                       { nameof(subjectDescription), subjectDescription } });
            if (String.IsNullOrWhiteSpace(classCode) || String.IsNullOrWhiteSpace(subjectDescription))
            {
                return;
            }

            var exists = this._refSubjectRepository.Exists(classCode, subjectDescription);
            if (exists)
            {
                return;
            }
            // The new subject is not marked deleted, is stamped with the current UTC time without
            // milliseconds, and records the current user name as its creator.
            var refSubject = new RefSubject
            {
                ClassCode = classCode,
                SubjectDescription = subjectDescription,
                DeletedInd = false,
                DateCreated = DateTime.UtcNow.GetDateTimeWithoutMilliseconds(),
                CreatedBy = UserHelper.GetUserName()
            };
            Insert(refSubject);
        }

        /// <summary>
        /// Existence is worked out by fetching the pair and testing for null, whereas
        /// AddRefSubjectIfNotExist uses the repository's Exists.
        /// </summary>
        public bool Exists(string classCode, string subjectDescription)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(classCode), classCode },
                                                                       { nameof(subjectDescription), subjectDescription } });
            var refSubject = this._refSubjectRepository.Get(classCode, subjectDescription);
            var exists = refSubject != null;

            return exists;
        }

        public void Update(RefSubject refSubject)
        {
            CreateLoggingContext(nameof(refSubject), refSubject);
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSubjectRepository.Update(refSubject);
            });
        }

        /// <summary>
        /// Both keys are passed to the book manager. A non-empty message means books use this
        /// subject, and the return value mirrors that.
        /// </summary>
        public bool CanDelete(string classCode, string subjectDescription, out string message)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(classCode), classCode },
                                                                       { nameof(subjectDescription), subjectDescription } });
            message = string.Empty;
            if (this._refBookManager.BooksBySubjectExist(classCode, subjectDescription))
            {
                message = "Books with this subject exist therefore it cannot be deleted.";
            }

            return string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Deletes the pair inside a transaction without checking for books that use the subject.
        /// </summary>
        public void Delete(string classCode, string subjectDescription)
        {
            CreateLoggingContext(new Dictionary<string, object>    {   { nameof(classCode), classCode },
                                                                       { nameof(subjectDescription), subjectDescription } });
            this._unitOfWork.DoTransaction(delegate
            {
                this._refSubjectRepository.Delete(classCode, subjectDescription);
            });
        }
    }
}
