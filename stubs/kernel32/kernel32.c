/*
 * Stand-in for kernel32.dll's Toolhelp process list (CreateToolhelp32Snapshot, Process32First,
 * Process32Next, CloseHandle), used where Windows' kernel32 isn't available, e.g. under Mono on
 * Linux. AutoBackup.exe.config maps kernel32.dll to this library (libkernel32stub.so). The
 * processes come from /proc; each entry is filled as Program.cs declares PROCESSENTRY32.
 */
#include <ctype.h>
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)

typedef struct
{
    uint32_t dwSize;
    uint32_t cntUsage;
    uint32_t th32ProcessID;
    void *th32DefaultHeapID;
    uint32_t th32ModuleID;
    uint32_t cntThreads;
    uint32_t th32ParentProcessID;
    int32_t pcPriClassBase;
    uint32_t dwFlags;
    char szExeFile[260];
} PROCESSENTRY32;

/* The snapshot handle is the open /proc directory. */
void *CreateToolhelp32Snapshot(uint32_t dwFlags, uint32_t th32ProcessID)
{
    DIR *proc = opendir("/proc");
    return proc != NULL ? (void *)proc : INVALID_HANDLE_VALUE;
}

/* Fills the entry from the next /proc/<pid>/stat that can be read; 0 when none is left. */
int Process32Next(void *hSnapshot, PROCESSENTRY32 *lppe)
{
    struct dirent *entry;

    if (hSnapshot == NULL || hSnapshot == INVALID_HANDLE_VALUE || lppe->dwSize < sizeof(PROCESSENTRY32))
    {
        return 0;
    }

    while ((entry = readdir((DIR *)hSnapshot)) != NULL)
    {
        char path[300];
        char line[1024];
        char *nameStart;
        char *nameEnd;
        size_t len;
        int ppid;
        long threads;
        FILE *file;

        if (!isdigit((unsigned char)entry->d_name[0]))
        {
            continue;
        }

        snprintf(path, sizeof(path), "/proc/%s/stat", entry->d_name);
        file = fopen(path, "r");
        if (file == NULL)
        {
            continue;
        }
        len = fread(line, 1, sizeof(line) - 1, file);
        fclose(file);
        line[len] = '\0';

        /* "pid (comm) state ppid ... num_threads": comm may hold spaces and parentheses. */
        nameStart = strchr(line, '(');
        nameEnd = strrchr(line, ')');
        if (nameStart == NULL || nameEnd == NULL || nameEnd < nameStart
            || sscanf(nameEnd + 1, " %*c %d %*d %*d %*d %*d %*u %*u %*u %*u %*u %*u %*u %*d %*d %*d %*d %ld",
                      &ppid, &threads) != 2)
        {
            continue;
        }

        memset(&lppe->cntUsage, 0, sizeof(PROCESSENTRY32) - sizeof(lppe->dwSize));
        lppe->th32ProcessID = (uint32_t)atoi(entry->d_name);
        lppe->th32ParentProcessID = (uint32_t)ppid;
        lppe->cntThreads = (uint32_t)threads;
        len = (size_t)(nameEnd - nameStart - 1);
        if (len > sizeof(lppe->szExeFile) - 1)
        {
            len = sizeof(lppe->szExeFile) - 1;
        }
        memcpy(lppe->szExeFile, nameStart + 1, len);
        return 1;
    }
    return 0;
}

int Process32First(void *hSnapshot, PROCESSENTRY32 *lppe)
{
    if (hSnapshot == NULL || hSnapshot == INVALID_HANDLE_VALUE)
    {
        return 0;
    }
    rewinddir((DIR *)hSnapshot);
    return Process32Next(hSnapshot, lppe);
}

/* Closes the snapshot's /proc directory. */
int CloseHandle(void *hObject)
{
    if (hObject == NULL || hObject == INVALID_HANDLE_VALUE)
    {
        return 0;
    }
    return closedir((DIR *)hObject) == 0;
}
