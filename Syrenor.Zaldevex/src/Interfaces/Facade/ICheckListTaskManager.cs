/*
 * Declares maintenance of checklist tasks keyed by a long id, with reads returning
 * CheckListTaskViewModel. It also has action and unaction calls and checks for outstanding tasks.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ICheckListTaskManager
    {
        IEnumerable<CheckListTaskViewModel> GetAll();

        CheckListTaskViewModel Get( long checkListTaskId );

        bool Exists( long checkListTaskId );

        long Insert( CheckListTask checkListTask );

        void Update( CheckListTask checkListTask );

        bool CanDelete( long checkListTaskId, out string message );

        void Delete( long checkListTaskId );

        void DoAction( long checkListTaskId );

        void DoUnAction( long checkListTaskId );

        bool HasOutstandingTasks();

        bool HasNonDateRelatedTasks();

        /// <summary>
        /// Looks up tasks by a form name string and returns one view model rather than a list.
        /// </summary>
        CheckListTaskViewModel GetFirstOutstandingTaskForFormName( string formName );
    }
}
