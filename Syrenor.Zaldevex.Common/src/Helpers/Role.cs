/*
 * Role names that UserHelper checks, by member name, against the current principal.
 */
namespace Syrenor.Zaldevex.Common.Helpers
{
    public enum Role
    {
        Pupil,
        Librarians,
        Teachers,
        SysAdmin
    }
}
