/* STAND-IN for the Windows calls that shut down, restart or suspend the machine (user32
 * ExitWindowsEx, Powrprof SetSuspendState) and for the shutdown-privilege calls before them
 * (kernel32 GetCurrentProcess, advapi32 OpenProcessToken, LookupPrivilegeValue,
 * AdjustTokenPrivileges). Mapped in place of those DLLs by a Mono <dllmap> in the programs' .config.
 * It powers nothing off: each request is recorded as a line in winapi.log in the working directory
 * (the install folder), and every call reports success. */
#include <stdio.h>
#include <time.h>

static void record(const char *line)
{
    FILE *log = fopen("winapi.log", "a");
    if (!log) return;
    time_t now = time(NULL);
    char stamp[32];
    strftime(stamp, sizeof stamp, "%Y/%m/%d %H:%M:%S", localtime(&now));
    fprintf(log, "%s %s\n", stamp, line);
    fclose(log);
}

void *GetCurrentProcess(void) { return (void *)-1; }

int OpenProcessToken(void *process, int access, void **token)
{
    *token = (void *)1;
    return 1;
}

int LookupPrivilegeValue(const char *host, const char *name, long long *luid)
{
    *luid = 19; /* the LUID Windows gives SeShutdownPrivilege */
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, int length, void *previous, void *returnLength)
{
    record("AdjustTokenPrivileges SeShutdownPrivilege enabled");
    return 1;
}

int ExitWindowsEx(int flags, int reason)
{
    char line[64];
    snprintf(line, sizeof line, "ExitWindowsEx flags=0x%X reason=%d", flags, reason);
    record(line);
    return 1;
}

int SetSuspendState(int hibernate, int forceCritical, int disableWakeEvent)
{
    char line[96];
    snprintf(line, sizeof line, "SetSuspendState hibernate=%d forceCritical=%d disableWakeEvent=%d", hibernate, forceCritical, disableWakeEvent);
    record(line);
    return 1;
}
