/*
 * Declares create, read, update and delete for subjects keyed by class code and subject
 * description. It also has insert-if-missing overloads taking either a RefSubject or the two key
 * strings.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IRefSubjectManager
    {
        IEnumerable<RefSubject> GetAll();
        RefSubject Get(string classCode, string subjectDescription);
        /// <summary>
        /// Overload taking a single unique key string instead of the class code and description
        /// pair used by the other members.
        /// </summary>
        RefSubject Get(string uniqueKey);

        void Insert(RefSubject refSubject);
        void AddRefSubjectIfNotExist(RefSubject refSubject);
        void AddRefSubjectIfNotExist(string classCode, string subjectDescription);
        bool Exists(string classCode, string subjectDescription);
        void Update(RefSubject refSubject);


        bool CanDelete(string classCode, string subjectDescription, out string message);

        void Delete(string classCode, string subjectDescription);
    }
}
