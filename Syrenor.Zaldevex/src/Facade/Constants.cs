using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// The reserved classes: the staff's, and the one leavers are moved into.
    /// </summary>
    public static class Constants
    {
        public const string ADMIN_CLASS = BdClass.ClsCodeStaff;
        public const string DELETED_BORROWERS_CLASS = BdClass.ClsCodeLeavers;
    }
}
