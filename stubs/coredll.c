/* Stand-in for the device's coredll.dll: the one call Form1 makes, GetDiskFreeSpaceEx, answered
 * from this machine's file system. With MONO_IOMAP=all a device path such as \Storage Card lies at
 * /Storage Card, so backslashes are turned into '/'. Returns nonzero on success, 0 on failure. */
#include <stdlib.h>
#include <string.h>
#include <sys/statvfs.h>

int GetDiskFreeSpaceEx(const char *directoryName, unsigned long long *freeBytesAvailable,
                       unsigned long long *totalBytes, unsigned long long *totalFreeBytes)
{
    struct statvfs fs;
    char *path = strdup(directoryName);
    int ok;
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    ok = statvfs(path, &fs) == 0;
    free(path);
    if (!ok)
        return 0;
    *freeBytesAvailable = (unsigned long long)fs.f_bavail * fs.f_frsize;
    *totalBytes = (unsigned long long)fs.f_blocks * fs.f_frsize;
    *totalFreeBytes = (unsigned long long)fs.f_bfree * fs.f_frsize;
    return 1;
}
