/*
 * Stand-in for kernel32.dll's GetShortPathName (Windows), for Mono on Linux.
 * DDJContents' DllImport("kernel32.dll") is sent here by the <dllmap> in DDJContents.dll.config.
 * It builds the short path component by component: a component whose file system tells an 8.3 alias
 * (the extended attribute user.shortname, as the FAT drive's stand-in stubs/fatdrive does) is replaced by it;
 * the others stay as given, as Windows answers on a volume without 8.3 names.
 * - the path does not exist: 0
 * - the buffer is too small: the size needed, terminating null included
 * - else: the short path copied to the buffer, and its length (terminating null not included)
 */
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/xattr.h>

unsigned int GetShortPathName(const char *longPath, char *shortPath, unsigned int bufferLength)
{
	struct stat st;
	size_t len, at, end, out = 0;
	char *prefix, *result, alias[256];
	ssize_t aliasLength;

	if (longPath == NULL || stat(longPath, &st) != 0)
		return 0;

	len = strlen(longPath);
	prefix = malloc(len + 1);
	result = malloc(len * 13 + 1);	/* an alias has at most 12 characters, a component at least 1 */
	for (at = 0; at < len; at = end)
	{
		for (end = at + 1; end < len && longPath[end] != '/'; end++)
			;
		/* longPath[at, end) is a separator followed by a component, or the first component */
		memcpy(prefix, longPath, end);
		prefix[end] = '\0';
		aliasLength = getxattr(prefix, "user.shortname", alias, sizeof(alias));
		if (aliasLength > 0 && longPath[at] == '/' && end > at + 1)
		{
			result[out++] = '/';
			memcpy(result + out, alias, aliasLength);
			out += aliasLength;
		}
		else
		{
			memcpy(result + out, longPath + at, end - at);
			out += end - at;
		}
	}
	result[out] = '\0';
	free(prefix);

	if (shortPath == NULL || bufferLength <= out)
	{
		free(result);
		return (unsigned int)(out + 1);
	}

	memcpy(shortPath, result, out + 1);
	free(result);
	return (unsigned int)out;
}
