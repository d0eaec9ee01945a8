/* Stand-in for Windows' kernel32, which this machine lacks: only GetVersionExA, the one member
 * that KB calls. It fills the version from the running system's uname. Built into
 * libkernel32.so by src/WjDataGrid.csproj. */
#include <stdio.h>
#include <sys/utsname.h>

typedef struct {
	unsigned int dwOSVersionInfoSize;
	unsigned int dwMajorVersion;
	unsigned int dwMinorVersion;
	unsigned int dwBuildNumber;
	unsigned int dwPlatformId;
	char szCSDVersion[128];
} OSVERSIONINFOA;

/* Nonzero on success; 0 when the size field is not that of OSVERSIONINFOA or uname fails. */
int GetVersionExA(OSVERSIONINFOA *info)
{
	struct utsname name;

	if (info->dwOSVersionInfoSize != sizeof(OSVERSIONINFOA) || uname(&name) != 0)
		return 0;
	info->dwMajorVersion = info->dwMinorVersion = info->dwBuildNumber = 0;
	sscanf(name.release, "%u.%u.%u", &info->dwMajorVersion, &info->dwMinorVersion, &info->dwBuildNumber);
	return 1;
}
