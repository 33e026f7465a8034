/* Stand-in for ShellBH.dll, the tax-control device driver (Windows only). It keeps one invoice in the
   process and numbers invoices itself; nothing reaches a device. Strings it returns are malloc'ed UTF-8,
   which Mono frees. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char buyer[256], fpdm[32], fphm[32], error[256];
static int lines, issued;

static char *copy(const char *text)
{
    return strcpy(malloc(strlen(text) + 1), text);
}

static int fail(const char *message)
{
    snprintf(error, sizeof error, "%s", message);
    return 0;
}

static int shell(int type)
{
    if (lines == 0)
        return fail("没有明细行");
    snprintf(fpdm, sizeof fpdm, "%s", type == 1 ? "3200191130" : type == 3 ? "032001900111" : "3200191320");
    snprintf(fphm, sizeof fphm, "%08d", ++issued);
    return 1;
}

int SetBaseInfo(const char *khmc, const char *sbh, const char *dzdh, const char *khh, const char *xskhh, const char *sk, const char *fh, const char *bz)
{
    snprintf(buyer, sizeof buyer, "%s", khmc);
    lines = 0;
    return 1;
}

int SetInputLine(int line, const char *mc, const char *xh, const char *dw, const char *sl, const char *dj)
{
    return ++lines;
}

int SetInputLineA(int line, const char *mc, const char *xh, const char *dw, const char *sl, const char *dj, const char *zje)
{
    return ++lines;
}

int SetShell(int style, int type, int popindex, int method, int time)
{
    return shell(type);
}

int SetShellA(int style, int type, int popindex, int method, int time)
{
    return shell(type);
}

int SetShellCheck(int style, const char *code, const char *number, int type, int popindex, int method, int time)
{
    snprintf(fpdm, sizeof fpdm, "%s", code);
    snprintf(fphm, sizeof fphm, "%s", number);
    return 1;
}

char *GetError(void) { return copy(error); }
char *GetFpdm(void) { return copy(fpdm); }
char *GetFphm(void) { return copy(fphm); }

int SetPrint(int type, int time)
{
    return issued ? 1 : fail("没有可打印的发票");
}

int SetRed(int type, int popindex, const char *code, const char *number, int time)
{
    return *code && *number ? 1 : fail("发票代码或号码为空");
}

int SetFind(const char *number, int time)
{
    return *number ? 1 : fail("发票号码为空");
}
