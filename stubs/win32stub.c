/* Stand-in for the Windows API DLLs the program calls (Shell32.dll, user32.dll and kernel32.dll),
 * which Mono does not have. Only the called members, each answering from its input. Mapped by the
 * dllmap lines of app.config; built by the project's build with gcc. */
#include <dlfcn.h>
#include <string.h>
#include <ctype.h>
#include <sys/statvfs.h>

#define SHGFI_ICON 0x100
#define SHGFI_TYPENAME 0x400
#define SHGFI_SMALLICON 0x1

static void *gdiplus(void)
{
    void *library = dlopen("libgdiplus.so", RTLD_LAZY);
    return library != NULL ? library : dlopen("libgdiplus.so.0", RTLD_LAZY);
}

/* SHGetFileInfo: with SHGFI_TYPENAME the type name Windows gives a type it has no description
 * for ("TXT File", or "File" without an extension), in szTypeName of the ANSI SHFILEINFO (after
 * hIcon, two 4-byte fields and szDisplayName[260]); with SHGFI_ICON a blank icon, 16 or 32
 * pixels, in hIcon as a libgdiplus bitmap. */
long SHGetFileInfoA(const char *path, unsigned attributes, void *info, unsigned size, unsigned flags)
{
    if (flags & SHGFI_TYPENAME) {
        const char *name = strrchr(path, '\\'), *slash = strrchr(path, '/'), *ext;
        char *out = (char *)info + sizeof(void *) + 8 + 260;
        if (name == NULL || (slash != NULL && slash > name)) name = slash;
        ext = strrchr(name != NULL ? name : path, '.');
        out[0] = '\0';
        if (ext != NULL && ext[1] != '\0') {
            int i;
            for (i = 0; ext[i + 1] != '\0' && i < 70; i++) out[i] = (char)toupper((unsigned char)ext[i + 1]);
            out[i] = ' ';
            out[i + 1] = '\0';
        }
        strcat(out, "File");
    }
    if (flags & SHGFI_ICON) {
        int (*create)(int, int, int, int, void *, void **);
        int (*startup)(unsigned long *, const void *, void *);
        struct { unsigned version; void *callback; int noThread, noCodecs; } input = { 1, NULL, 0, 0 };
        unsigned long token;
        int pixels = (flags & SHGFI_SMALLICON) ? 16 : 32;
        void *library = gdiplus();
        if (library == NULL) return 0;
        create = (int (*)(int, int, int, int, void *, void **))dlsym(library, "GdipCreateBitmapFromScan0");
        startup = (int (*)(unsigned long *, const void *, void *))dlsym(library, "GdiplusStartup");
        /* 0x26200A is PixelFormat32bppArgb; no scan0, so libgdiplus allocates a blank bitmap.
         * 18 is GdiplusNotInitialized: System.Drawing has not started GDI+ yet in this process. */
        int status = create(pixels, pixels, 0, 0x26200A, NULL, (void **)info);
        if (status == 18 && startup(&token, &input, NULL) == 0) status = create(pixels, pixels, 0, 0x26200A, NULL, (void **)info);
        if (status != 0) return 0;
    }
    return 1;
}

/* DestroyIcon: frees the libgdiplus bitmap that SHGetFileInfo gave as the icon. */
int DestroyIcon(void *icon)
{
    void *library = gdiplus();
    int (*dispose)(void *);
    if (library == NULL) return 0;
    dispose = (int (*)(void *))dlsym(library, "GdipDisposeImage");
    return dispose(icon) == 0;
}

/* GetVolumeInformation: the serial is the id of the file system that holds the given path. */
int GetVolumeInformationA(const char *root, char *volume, unsigned volumeSize, unsigned *serial,
                          unsigned *maxComponent, unsigned *flags, char *fileSystem, unsigned fileSystemSize)
{
    struct statvfs st;
    if (statvfs(root, &st) != 0) return 0;
    if (serial != NULL) *serial = (unsigned)((unsigned long long)st.f_fsid ^ ((unsigned long long)st.f_fsid >> 32));
    if (maxComponent != NULL) *maxComponent = (unsigned)st.f_namemax;
    if (flags != NULL) *flags = 0;
    if (volume != NULL && volumeSize > 0) volume[0] = '\0';
    if (fileSystem != NULL && fileSystemSize > 0) fileSystem[0] = '\0';
    return 1;
}
