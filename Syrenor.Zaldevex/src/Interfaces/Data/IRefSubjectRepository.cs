/*
 * Manages subjects keyed by class code plus subject description, so each single-record call needs
 * both. IRefBookRepository.SubjectUsed takes the same pair.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefSubjectRepository: IRepository
	{
		IEnumerable<RefSubject> GetAll();		
		RefSubject Get(string classCode, string subjectDescription);
		bool Exists(string classCode, string subjectDescription);
		void Insert(RefSubject refSubject);
		void Update(RefSubject refSubject);
		void Delete(string classCode, string subjectDescription);
	}
}
