/*
 * Stand-in for the Windows print spooler (winspool.drv) on machines without one.
 * Built as libwinspool.drv.so beside DRAMEVAN.exe, where Mono finds it for DllImport("winspool.drv").
 * Holds the calls RawPrinterHelper makes. Every printer name is accepted; each RAW document is written to
 * its own file <dir>/<printer>/<n>.prn, <dir> being $TORTAVO_SPOOL_DIR or ./spool; an empty name is "default".
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct { char name[256]; FILE *doc; } Printer;
typedef struct { char *docName; char *outputFile; char *dataType; } DocInfo1;

int OpenPrinterA(const char *name, void **handle, void *defaults)
{
    Printer *p = calloc(1, sizeof *p);
    char *c;
    snprintf(p->name, sizeof p->name, "%s", name && *name ? name : "default");
    for (c = p->name; *c; c++)
        if (*c == '/')
            *c = '_';
    *handle = p;
    return 1;
}

int StartDocPrinterA(void *handle, int level, DocInfo1 *info)
{
    Printer *p = handle;
    const char *root = getenv("TORTAVO_SPOOL_DIR");
    char dir[1024], path[1100];
    int n;
    if (!root || !*root)
        root = "spool";
    mkdir(root, 0777);
    snprintf(dir, sizeof dir, "%s/%s", root, p->name);
    mkdir(dir, 0777);
    for (n = 1; n < 100000; n++) {
        snprintf(path, sizeof path, "%s/%05d.prn", dir, n);
        if ((p->doc = fopen(path, "wbx")) != NULL)
            return n;
    }
    return 0;
}

int StartPagePrinter(void *handle) { return 1; }
int EndPagePrinter(void *handle) { return 1; }

int WritePrinter(void *handle, const void *bytes, int count, int *written)
{
    Printer *p = handle;
    *written = p->doc ? (int)fwrite(bytes, 1, count, p->doc) : 0;
    return *written == count;
}

int EndDocPrinter(void *handle)
{
    Printer *p = handle;
    if (p->doc)
        fclose(p->doc);
    p->doc = NULL;
    return 1;
}

int ClosePrinter(void *handle)
{
    free(handle);
    return 1;
}
