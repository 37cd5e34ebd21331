/*
 * Declares maintenance of CheckListRepeatPeriod records keyed by a repeat period code string:
 * list, get, existence test, insert, update, deletion check and delete.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface ICheckListRepeatPeriodManager
    {
        IEnumerable<CheckListRepeatPeriod> GetAll();

        CheckListRepeatPeriod Get( string repeatPeriodCode );

        bool Exists( string repeatPeriodCode );

        void Insert( CheckListRepeatPeriod checkListRepeatPeriod );

        void Update( CheckListRepeatPeriod checkListRepeatPeriod );

        bool CanDelete( string repeatPeriodCode, out string message );

        void Delete( string repeatPeriodCode );
    }
}
