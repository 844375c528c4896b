#!/usr/bin/python3
"""Stand-in for a DJ device's FAT drive (this machine's kernel has no vfat).

Mounts FOLDER at MOUNTPOINT through FUSE (Debian's python3-fusepy and fuse) and passes everything through
to the folder, but as FAT names things:
- each name has an 8.3 alias, upper case; a name that does not fit becomes BASIS~N.EXT, N the lowest free
  in its folder; the alias opens, stats, renames and deletes the same file as the long name;
- names match without regard to case; a folder's listing shows the long names;
- an alias stays while its file lives, across unmount and mount too: it is kept on the folder's file as the
  extended attribute user.fatdrive.alias (a renamed file gets a new one, as on FAT);
- a path's alias is told as the extended attribute user.shortname (stubs/kernel32's GetShortPathName asks it).
The mount has the subtype vfat, so Mono's DriveInfo.GetDrives() lists it (type fuse.vfat).

    /usr/bin/python3 stubs/fatdrive/fatdrive.py FOLDER MOUNTPOINT     (as root; returns once mounted)
    umount MOUNTPOINT                                                 (ends it)
"""
import errno
import os
import sys

from fusepy import FUSE, FuseOSError, Operations

KEPT = 'user.fatdrive.alias'
TOLD = 'user.shortname'
VALID = set('ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!#$%&\'()-@^_`{}~')


def fits(name):
    """the name is an 8.3 name once upper-cased"""
    base, dot, ext = name.partition('.')
    return 0 < len(base) <= 8 and len(ext) <= 3 and '.' not in ext and (ext or not dot) and set(base + ext) <= VALID


def alias(name, taken):
    upper = name.upper()
    if fits(upper) and upper not in taken:
        return upper
    stripped = upper.replace(' ', '').lstrip('.')
    base, dot, ext = stripped.rpartition('.')
    if not dot:
        base, ext = stripped, ''
    base = ''.join(c if c in VALID else '_' for c in base.replace('.', '')) or '_'
    ext = ''.join(c if c in VALID else '_' for c in ext)[:3]
    n = 1
    while True:
        tail = '~%d' % n
        short = base[:min(6, 8 - len(tail))] + tail + ('.' + ext if ext else '')
        if short not in taken:
            return short
        n += 1


class FatDrive(Operations):
    use_ns = True

    def __init__(self, folder):
        self.root = os.path.abspath(folder)

    def aliases(self, folder):
        """{name: alias} of a folder's entries; those without one get one now, in name order"""
        names = sorted(os.listdir(folder))
        found = {}
        for name in names:
            try:
                found[name] = os.getxattr(os.path.join(folder, name), KEPT, follow_symlinks=False).decode()
            except OSError:
                pass
        for name in names:
            if name not in found:
                found[name] = alias(name, set(found.values()))
                os.setxattr(os.path.join(folder, name), KEPT, found[name].encode(), follow_symlinks=False)
        return found

    def find(self, folder, part):
        """the folder's entry that the name or alias part stands for, or None"""
        if os.path.lexists(os.path.join(folder, part)):
            return part
        try:
            found = self.aliases(folder)
        except OSError:
            return None
        key = part.upper()
        for name in sorted(found):
            if name.upper() == key:
                return name
        for name, short in found.items():
            if short == key:
                return name
        return None

    def real(self, path):
        real = self.root
        for part in path.split('/'):
            if part:
                real = os.path.join(real, self.find(real, part) or part)
        return real

    def named(self, real):
        """a new entry gets its alias at once, as FAT gives it on creation"""
        self.aliases(os.path.dirname(real))

    def getattr(self, path, fh=None):
        st = os.lstat(self.real(path))
        attrs = dict((key, getattr(st, key)) for key in ('st_mode', 'st_nlink', 'st_uid', 'st_gid', 'st_size'))
        attrs.update((key, getattr(st, key + '_ns')) for key in ('st_atime', 'st_mtime', 'st_ctime'))
        return attrs

    def readdir(self, path, fh):
        return ['.', '..'] + os.listdir(self.real(path))

    def open(self, path, flags):
        return os.open(self.real(path), flags)

    def create(self, path, mode, fi=None):
        real = self.real(path)
        fh = os.open(real, os.O_RDWR | os.O_CREAT, mode)
        self.named(real)
        return fh

    def read(self, path, size, offset, fh):
        return os.pread(fh, size, offset)

    def write(self, path, data, offset, fh):
        return os.pwrite(fh, data, offset)

    def truncate(self, path, length, fh=None):
        if fh is None:
            os.truncate(self.real(path), length)
        else:
            os.ftruncate(fh, length)

    def release(self, path, fh):
        os.close(fh)

    def unlink(self, path):
        os.unlink(self.real(path))

    def mkdir(self, path, mode):
        real = self.real(path)
        os.mkdir(real, mode)
        self.named(real)

    def rmdir(self, path):
        os.rmdir(self.real(path))

    def rename(self, old, new):
        real = self.real(old)
        target = self.real(new)
        if target == real:   # only the case changes
            target = os.path.join(os.path.dirname(target), os.path.basename(new))
        os.rename(real, target)
        os.removexattr(target, KEPT, follow_symlinks=False)
        self.named(target)

    def link(self, target, source):
        raise FuseOSError(errno.EPERM)   # FAT has no hard links (Mono's File.Move then renames)

    def chmod(self, path, mode):
        os.chmod(self.real(path), mode)

    def utimens(self, path, times=None):
        os.utime(self.real(path), ns=times)

    def statfs(self, path):
        sv = os.statvfs(self.real(path))
        return dict((key, getattr(sv, key)) for key in ('f_bsize', 'f_frsize', 'f_blocks', 'f_bfree', 'f_bavail',
                                                        'f_files', 'f_ffree', 'f_favail', 'f_flag', 'f_namemax'))

    def getxattr(self, path, name, position=0):
        real = self.real(path)
        if name != TOLD or real == self.root or not os.path.lexists(real):
            raise FuseOSError(errno.ENODATA)
        return self.aliases(os.path.dirname(real))[os.path.basename(real)].encode()


if __name__ == '__main__':
    if len(sys.argv) != 3:
        sys.exit('usage: fatdrive.py FOLDER MOUNTPOINT')
    FUSE(FatDrive(sys.argv[1]), sys.argv[2], foreground=False, nothreads=True, allow_other=True, hard_remove=True,
         fsname=os.path.abspath(sys.argv[1]), subtype='vfat', entry_timeout=0, attr_timeout=0, negative_timeout=0)
