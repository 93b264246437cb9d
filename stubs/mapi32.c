/* Stand-in for Simple MAPI (mapi32.dll): MAPISendMail writes the message into a new folder
   under $MAPI_OUTBOX (default ./outbox) instead of handing it to a mail client. The folder
   holds message.txt (To, Subject and Attachment lines, a blank line, the body) and a copy of
   each attached file. Build: gcc -shared -fPIC -o libmapi32.so mapi32.c */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

typedef unsigned int ULONG;

typedef struct {
    ULONG ulReserved, ulRecipClass;
    char *lpszName, *lpszAddress;
    ULONG ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    ULONG ulReserved, flFlags, nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    ULONG ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    ULONG flFlags;
    MapiRecipDesc *lpOriginator;
    ULONG nRecipCount;
    MapiRecipDesc *lpRecips;
    ULONG nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

static const char *str(const char *s) { return s ? s : ""; }

static const char *address(const MapiRecipDesc *r)
{
    const char *a = r->lpszAddress && *r->lpszAddress ? r->lpszAddress : str(r->lpszName);
    return strncasecmp(a, "SMTP:", 5) == 0 ? a + 5 : a;
}

static const char *basename_of(const MapiFileDesc *f)
{
    const char *n = f->lpszFileName && *f->lpszFileName ? f->lpszFileName : str(f->lpszPathName);
    const char *s = strrchr(n, '/'), *b = strrchr(n, '\\');
    if (b > s) s = b;
    return s ? s + 1 : n;
}

static int copy_file(const char *from, const char *to)
{
    char buf[65536];
    size_t n;
    FILE *in = fopen(from, "rb"), *out;
    if (!in) return -1;
    if (!(out = fopen(to, "wb"))) { fclose(in); return -1; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, n, out);
    fclose(in);
    return fclose(out);
}

ULONG MAPISendMail(unsigned long lhSession, unsigned long ulUIParam, MapiMessage *msg, ULONG flFlags, ULONG ulReserved)
{
    const char *outbox = getenv("MAPI_OUTBOX");
    char dir[4096], path[8192];
    struct timeval tv;
    struct tm tm;
    ULONG i;
    FILE *f;

    if (!msg) return MAPI_E_FAILURE;
    for (i = 0; i < msg->nFileCount; i++)
        if (access(str(msg->lpFiles[i].lpszPathName), R_OK) != 0) return MAPI_E_ATTACHMENT_NOT_FOUND;
    if (!outbox || !*outbox) outbox = "outbox";
    if (mkdir(outbox, 0777) != 0 && errno != EEXIST) return MAPI_E_FAILURE;
    gettimeofday(&tv, NULL);
    localtime_r(&tv.tv_sec, &tm);
    srand((unsigned)(tv.tv_usec ^ getpid()));
    do {
        snprintf(dir, sizeof dir, "%s/%04d%02d%02d-%02d%02d%02d-%03d-%08x", outbox, tm.tm_year + 1900,
                 tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec, (int)(tv.tv_usec / 1000),
                 (unsigned)rand());
    } while (mkdir(dir, 0777) != 0 && errno == EEXIST);
    snprintf(path, sizeof path, "%s/message.txt", dir);
    if (!(f = fopen(path, "w"))) return MAPI_E_FAILURE;
    for (i = 0; i < msg->nRecipCount; i++) fprintf(f, "To: %s\r\n", address(&msg->lpRecips[i]));
    fprintf(f, "Subject: %s\r\n", str(msg->lpszSubject));
    for (i = 0; i < msg->nFileCount; i++) fprintf(f, "Attachment: %s\r\n", basename_of(&msg->lpFiles[i]));
    fprintf(f, "\r\n%s\r\n", str(msg->lpszNoteText));
    if (fclose(f) != 0) return MAPI_E_FAILURE;
    for (i = 0; i < msg->nFileCount; i++) {
        snprintf(path, sizeof path, "%s/%s", dir, basename_of(&msg->lpFiles[i]));
        if (copy_file(msg->lpFiles[i].lpszPathName, path) != 0) return MAPI_E_FAILURE;
    }
    return SUCCESS_SUCCESS;
}
