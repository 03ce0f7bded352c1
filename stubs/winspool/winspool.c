/*
 * Stand-in for the Windows print spooler (winspool.drv) for raw printing, as LPrinter calls it.
 * Mono loads it for winspool.drv when this folder is on LD_LIBRARY_PATH. There is no printer:
 * each raw document is written to a file named after the printer, <printer name>.prn, in
 * $WINSPOOL_DIR (default /tmp), so that what a test page sends can be read back.
 * Build: cc -shared -fPIC -o libwinspool.drv.so winspool.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char *pDocName; char *pOutputFile; char *pDatatype; } DOC_INFO_1A;
typedef struct { char name[256]; FILE *doc; } PRINTER;

int OpenPrinterA(const char *name, void **handle, void *defaults)
{
    PRINTER *p;
    (void)defaults;
    if (name == NULL || name[0] == '\0') return 0;
    p = calloc(1, sizeof(PRINTER));
    strncpy(p->name, name, sizeof(p->name) - 1);
    for (char *c = p->name; *c; c++) if (*c == '/') *c = '_';
    *handle = p;
    return 1;
}

int StartDocPrinterA(void *handle, int level, DOC_INFO_1A *info)
{
    PRINTER *p = handle;
    const char *dir = getenv("WINSPOOL_DIR");
    char path[1024];
    (void)level; (void)info;
    snprintf(path, sizeof(path), "%s/%s.prn", dir && dir[0] ? dir : "/tmp", p->name);
    p->doc = fopen(path, "wb");
    return p->doc ? 1 : 0;
}

int StartPagePrinter(void *handle) { return ((PRINTER *)handle)->doc ? 1 : 0; }

int WritePrinter(void *handle, const void *buf, int count, int *written)
{
    PRINTER *p = handle;
    *written = p->doc ? (int)fwrite(buf, 1, count, p->doc) : 0;
    return *written == count;
}

int EndPagePrinter(void *handle) { return ((PRINTER *)handle)->doc ? 1 : 0; }

int EndDocPrinter(void *handle)
{
    PRINTER *p = handle;
    if (!p->doc) return 0;
    fclose(p->doc);
    p->doc = NULL;
    return 1;
}

int ClosePrinter(void *handle)
{
    PRINTER *p = handle;
    if (p->doc) fclose(p->doc);
    free(p);
    return 1;
}
