/*
 * Stand-in for the Windows functions (Shell32, user32, kernel32) that ThemeDLL and DTF call.
 * Windows is the host there; under Mono an HICON is a libgdiplus GpBitmap*, so icons are
 * bitmaps decoded by libgdiplus (a blank 32x32 one for what it cannot read). Cursors from
 * LoadCursorFromFile are small records holding their frame count. Paths come as the program
 * wrote them ("/tmp/u\AppData\a.ico"): '\' is read as '/', as Mono's MONO_IOMAP does.
 * Preloaded, it also gives native code (libgdiplus) Windows' reading of '\' in fopen.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int (*FromFile)(const uint16_t *name, void **bitmap);
typedef int (*FromScan0)(int width, int height, int stride, int format, void *scan0, void **bitmap);
typedef int (*Dispose)(void *image);

#define PIXELFORMAT32BPPARGB 0x26200A
#define CURSOR_MAGIC 0x53525543 /* "CURS" */

typedef struct Cursor { uint32_t magic; int frames; struct Cursor *next; } Cursor;

static Cursor *cursors;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void *gdiplus(const char *name)
{
    static void *lib;
    if (!lib && !(lib = dlopen("libgdiplus.so.0", RTLD_NOW)))
        lib = dlopen("libgdiplus.so", RTLD_NOW);
    return lib ? dlsym(lib, name) : NULL;
}

static char *unix_path(const char *path)
{
    char *copy = strdup(path), *c;
    for (c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    return copy;
}

/* The host's file system: a name holding '\' that does not exist as given is opened with '\'
 * read as '/', as Windows does (libgdiplus opens image files with fopen). */
FILE *fopen(const char *name, const char *mode)
{
    static FILE *(*host_fopen)(const char *, const char *);
    char *unix_name;
    FILE *f;
    if (!host_fopen)
        host_fopen = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, "fopen");
    if (!strchr(name, '\\') || access(name, F_OK) == 0)
        return host_fopen(name, mode);
    unix_name = unix_path(name);
    f = host_fopen(unix_name, mode);
    free(unix_name);
    return f;
}

/* Reads the whole file; NULL when it cannot be opened. */
static unsigned char *read_all(const char *path, long *size)
{
    char *name = unix_path(path);
    FILE *f = fopen(name, "rb");
    unsigned char *data = NULL;
    free(name);
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    *size = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(*size + 1);
    if (fread(data, 1, *size, f) != (size_t)*size)
        *size = 0;
    fclose(f);
    return data;
}

static int file_exists(const char *path)
{
    char *name = unix_path(path);
    FILE *f = fopen(name, "rb");
    free(name);
    if (f)
        fclose(f);
    return f != NULL;
}

static void *load_bitmap(const char *path)
{
    FromFile from_file = (FromFile)gdiplus("GdipCreateBitmapFromFile");
    FromScan0 from_scan0 = (FromScan0)gdiplus("GdipCreateBitmapFromScan0");
    char *name = unix_path(path);
    uint16_t wide[4096];
    size_t n = 0;
    unsigned char *s = (unsigned char *)name;
    void *bitmap = NULL;

    /* UTF-8 to UTF-16, as libgdiplus takes its file names */
    while (*s && n < sizeof wide / sizeof wide[0] - 2) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        while (more-- && (*s & 0xC0) == 0x80)
            c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) {
            c -= 0x10000;
            wide[n++] = 0xD800 | (c >> 10);
            c = 0xDC00 | (c & 0x3FF);
        }
        wide[n++] = (uint16_t)c;
    }
    wide[n] = 0;
    free(name);

    if (!from_file || from_file(wide, &bitmap) != 0 || !bitmap)
        if (!from_scan0 || from_scan0(32, 32, 0, PIXELFORMAT32BPPARGB, NULL, &bitmap) != 0)
            bitmap = NULL;
    return bitmap;
}

/* An .ani's frame count from its anih chunk; 1 for any other file. */
static int frame_count(const char *path)
{
    long size = 0, at = 12;
    unsigned char *data = read_all(path, &size);
    int frames = 1;
    if (data && size >= 12 && !memcmp(data, "RIFF", 4) && !memcmp(data + 8, "ACON", 4)) {
        while (at + 8 <= size) {
            uint32_t length = data[at + 4] | data[at + 5] << 8 | data[at + 6] << 16 | (uint32_t)data[at + 7] << 24;
            if (!memcmp(data + at, "anih", 4) && length >= 8 && at + 16 <= size) {
                frames = data[at + 12] | data[at + 13] << 8 | data[at + 14] << 16 | data[at + 15] << 24;
                break;
            }
            at += 8 + length + (length & 1);
        }
    }
    free(data);
    return frames > 0 ? frames : 1;
}

/* Shell32: 0 for a missing file; otherwise one icon, handed out in the arrays given. With no
 * arrays, index -1 asks for the number of icons, and any other index extracts none. */
int ExtractIconEx(const char *file, int index, void **large, void **small, int count)
{
    if (!file || !file_exists(file))
        return 0;
    if (!large && !small)
        return index == -1;
    if (count < 1)
        return 0;
    if (large)
        large[0] = load_bitmap(file);
    if (small)
        small[0] = load_bitmap(file);
    return 1;
}

/* user32 */
void *LoadCursorFromFile(const char *file)
{
    Cursor *cursor;
    if (!file || !file_exists(file))
        return NULL;
    cursor = malloc(sizeof *cursor);
    cursor->magic = CURSOR_MAGIC;
    cursor->frames = frame_count(file);
    pthread_mutex_lock(&lock);
    cursor->next = cursors;
    cursors = cursor;
    pthread_mutex_unlock(&lock);
    return cursor;
}

/* Removes a cursor from the list; 0 when the handle is not one of ours. */
static int take_cursor(void *handle, int remove, int *frames)
{
    Cursor **at;
    int found = 0;
    pthread_mutex_lock(&lock);
    for (at = &cursors; *at; at = &(*at)->next)
        if (*at == handle) {
            found = 1;
            *frames = (*at)->frames;
            if (remove)
                *at = (*at)->next;
            break;
        }
    pthread_mutex_unlock(&lock);
    return found;
}

int DestroyIcon(void *handle)
{
    int frames;
    Dispose dispose = (Dispose)gdiplus("GdipDisposeImage");
    if (!handle)
        return 0;
    if (take_cursor(handle, 1, &frames)) {
        free(handle);
        return 1;
    }
    return dispose && dispose(handle) == 0;
}

/* Paints nothing; TRUE for each frame step the cursor has, FALSE past them. */
int DrawIconEx(void *hdc, int x, int y, void *icon, int width, int height, int step, void *brush, int flags)
{
    int frames = 1;
    (void)hdc; (void)x; (void)y; (void)width; (void)height; (void)brush; (void)flags;
    take_cursor(icon, 0, &frames);
    return step >= 0 && step < frames;
}

int SetWindowLong(void *window, int index, void *value)
{
    (void)window; (void)index; (void)value;
    return 0;
}

/* kernel32: FILETIME (100 ns since 1601-01-01) to and from DOS date and time. */
#define TICKS_PER_SECOND 10000000LL
#define DAYS_1601_TO_1970 134774LL

int FileTimeToDosDateTime(const int64_t *file_time, uint16_t *dos_date, uint16_t *dos_time)
{
    int64_t seconds = *file_time / TICKS_PER_SECOND;
    int64_t days = seconds / 86400 - DAYS_1601_TO_1970, rest = seconds % 86400;
    /* days since 1970 to a civil date */
    int64_t z = days + 719468, era = (z >= 0 ? z : z - 146096) / 146097;
    int64_t doe = z - era * 146097, yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    int64_t doy = doe - (365 * yoe + yoe / 4 - yoe / 100), mp = (5 * doy + 2) / 153;
    int64_t day = doy - (153 * mp + 2) / 5 + 1, month = mp < 10 ? mp + 3 : mp - 9;
    int64_t year = yoe + era * 400 + (month <= 2);
    if (*file_time < 0 || year < 1980 || year > 2107)
        return 0;
    *dos_date = (uint16_t)((year - 1980) << 9 | month << 5 | day);
    *dos_time = (uint16_t)((rest / 3600) << 11 | (rest / 60 % 60) << 5 | (rest % 60) / 2);
    return 1;
}

int DosDateTimeToFileTime(uint16_t dos_date, uint16_t dos_time, int64_t *file_time)
{
    int64_t year = 1980 + (dos_date >> 9), month = (dos_date >> 5) & 15, day = dos_date & 31;
    int64_t y = month <= 2 ? year - 1 : year, era = y / 400, yoe = y - era * 400;
    int64_t doy = (153 * (month > 2 ? month - 3 : month + 9) + 2) / 5 + day - 1;
    int64_t days = era * 146097 + yoe * 365 + yoe / 4 - yoe / 100 + doy - 719468;
    int64_t seconds = (days + DAYS_1601_TO_1970) * 86400
        + (dos_time >> 11) * 3600 + ((dos_time >> 5) & 63) * 60 + (dos_time & 31) * 2;
    *file_time = seconds * TICKS_PER_SECOND;
    return 1;
}
