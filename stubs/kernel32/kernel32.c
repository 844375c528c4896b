/*
 * Stand-in for kernel32.dll's GetShortPathName (Windows), for Mono on Linux.
 * DDJContents' DllImport("kernel32.dll") is sent here by the <dllmap> in DDJContents.dll.config.
 * It answers as Windows does on a volume without 8.3 names: the path as given.
 * - the path does not exist: 0
 * - the buffer is too small: the size needed, terminating null included
 * - else: the path copied to the buffer, and its length (terminating null not included)
 */
#include <string.h>
#include <sys/stat.h>

unsigned int GetShortPathName(const char *longPath, char *shortPath, unsigned int bufferLength)
{
	struct stat st;
	size_t len;

	if (longPath == NULL || stat(longPath, &st) != 0)
		return 0;

	len = strlen(longPath);
	if (shortPath == NULL || bufferLength <= len)
		return (unsigned int)(len + 1);

	memcpy(shortPath, longPath, len + 1);
	return (unsigned int)len;
}
