/* Stand-in for the Windows session calls of 002's WindowsShutdownHelper.LogOffWindows, which only
 * Windows has: kernel32's GetCurrentProcess, advapi32's OpenProcessToken, LookupPrivilegeValue
 * and AdjustTokenPrivileges, and user32's ExitWindowsEx, for Mono (built as
 * libWindowsSession.so, to which Syrenor.Zaldevex.Common.dll.config maps the three libraries).
 * These machines have no Windows session to end: the process and its token are pseudo-handles,
 * any privilege name is known (as LUID 1) and granted, and the log-off ends nothing but says on
 * standard error that the session logs off, with the flags it got. */
#include <stdint.h>
#include <stdio.h>

intptr_t GetCurrentProcess(void)
{
    return -1;
}

int32_t OpenProcessToken(intptr_t process, int32_t access, intptr_t *token)
{
    *token = -4;
    return 1;
}

/* The ANSI entry, the one the helper's DllImport finds. */
int32_t LookupPrivilegeValueA(const char *system, const char *name, int64_t *luid)
{
    *luid = 1;
    return 1;
}

int32_t AdjustTokenPrivileges(intptr_t token, int32_t disableAll, const void *newState, int32_t length,
                              void *previousState, void *returnLength)
{
    return 1;
}

int32_t ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    fprintf(stderr, "ExitWindowsEx: the session logs off (flags 0x%X, reason 0x%X)\n", flags, reason);
    return 1;
}
