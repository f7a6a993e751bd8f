/* Stand-in for keylib32v3.dll, the Protection PLUS (P&P) license library, which cannot be had here.
 * It exports the functions that PPHelper declares, holds no key and accepts no license:
 * pp_eztrial1 opens no license file (handle 0) and fails with "file not found" or, when the
 * file can be read, "invalid license file"; every other call answers "invalid handle".
 * The numbers are those of PP_RET_EZTRIAL1 and PP_RET_CODE in src/Server/LicenseFile.cs. */
#include <stdio.h>

#define PP_FAILURE 0
#define PP_INVALID_HANDLE -1
#define PP_FILE_NOT_FOUND -2
#define PP_INVALID_LICENSE -3

int pp_eztrial1(const char *filename, const char *password, int *errorcode, int *lfhandle)
{
    FILE *file = filename ? fopen(filename, "rb") : NULL;

    *lfhandle = 0;
    *errorcode = file ? PP_INVALID_LICENSE : PP_FILE_NOT_FOUND;
    if (file)
        fclose(file);
    return PP_FAILURE;
}

int pp_lfclose(int handle) { return PP_INVALID_HANDLE; }
int pp_expired(int handle) { return PP_INVALID_HANDLE; }
int pp_valdate(int handle) { return PP_INVALID_HANDLE; }
int pp_daysleft(int handle, int *daysLeft) { return PP_INVALID_HANDLE; }
int pp_getvarchar(int handle, int varNo, char *buffer) { return PP_INVALID_HANDLE; }
int pp_setvarchar(int handle, int varNo, const char *buffer) { return PP_INVALID_HANDLE; }
int pp_getvarnum(int handle, int varNo, int *value) { return PP_INVALID_HANDLE; }
int pp_getvardate(int handle, int varNo, int *monthHours, int *dayMinutes, int *yearSeconds) { return PP_INVALID_HANDLE; }
int pp_setvardate(int handle, int varNo, int monthHours, int dayMinutes, int yearSeconds) { return PP_INVALID_HANDLE; }
