/*
 * Stand-in for the native utility library db2vutil91 of the database client: the client's
 * install path and the API trace. The install path is read from the DB2PATH environment
 * variable, and the trace appends one line a call to the file named by traceSetFileAPI.
 * Only the functions that the library's DllImports declare are here.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define STR(s) ((s) ? (s) : "")

static char *traceFile_m = NULL;
static int lastHandle_m = 0;

/* Appends one line to the trace file; does nothing while tracing is off. */
static void traceLine(const char *fmt, ...)
{
   FILE *fp;
   va_list args;

   if (traceFile_m == NULL) { return; }
   fp = fopen(traceFile_m, "a");
   if (fp == NULL) { return; }

   va_start(args, fmt);
   vfprintf(fp, fmt, args);
   va_end(args);
   fputc('\n', fp);
   fclose(fp);
}

int vsnGetDB2Path(char *buf, int max)
{
   const char *path = getenv("DB2PATH");

   if (buf == NULL || max <= 0) { return 1; }
   buf[0] = '\0';
   if (path == NULL) { return 1; }

   strncat(buf, path, (size_t) (max - 1));
   return 0;
}

void traceSetFileAPI(const char *fileName)
{
   free(traceFile_m);
   traceFile_m = NULL;
   if (fileName != NULL && fileName[0] != '\0') {
      traceFile_m = strdup(fileName);
   }
}

int traceGetTraceOn(void)
{
   return traceFile_m != NULL ? 1 : 0;
}

int traceEntryAPI(int handle, const char *funcName, int traceLevel, int classInstance,
      const char *className, int numParms)
{
   if (traceFile_m == NULL) { return 0; }
   if (handle == 0) { handle = ++lastHandle_m; }

   traceLine("%d ENTRY %s::%s level=%d instance=%d parms=%d", handle, STR(className),
         STR(funcName), traceLevel, classInstance, numParms);
   return handle;
}

void traceExitAPI(int handle, int funcUid, int rc)
{
   traceLine("%d EXIT uid=%d rc=%d", handle, funcUid, rc);
}

void traceErrorAPI(int handle, int funcUid, const char *funcName, int error, int unused)
{
   traceLine("%d ERROR uid=%d %s error=%d", handle, funcUid, STR(funcName), error);
}

void traceAssertAPI(int handle, int funcUid, const char *funcName, int unused)
{
   traceLine("%d ASSERT uid=%d %s", handle, funcUid, STR(funcName));
}

void traceSQLAPI(int handle, int funcUid, const char *text, int unused)
{
   traceLine("%d SQL uid=%d %s", handle, funcUid, STR(text));
}

void traceXMLAPI(int handle, int funcUid, const char *text, int unused)
{
   traceLine("%d XML uid=%d %s", handle, funcUid, STR(text));
}

void traceTextAPI(int handle, int funcUid, const char *text, int unused)
{
   traceLine("%d TEXT uid=%d %s", handle, funcUid, STR(text));
}

void traceDataAPI(int handle, int funcUid, const char *text, unsigned char *data, int dataLength,
      int unused)
{
   char *hex;
   int i;

   if (traceFile_m == NULL || dataLength < 0) { return; }
   hex = malloc((size_t) dataLength * 2 + 1);
   if (hex == NULL) { return; }
   for (i = 0; i < dataLength; i++) {
      sprintf(hex + i * 2, "%02x", data[i]);
   }
   hex[dataLength * 2] = '\0';

   traceLine("%d DATA uid=%d %s len=%d %s", handle, funcUid, STR(text), dataLength, hex);
   free(hex);
}
