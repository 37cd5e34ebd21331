/* Stand-in for Shell32's SHGetKnownFolderPath, which only Windows has, for 006's KnownFolders
 * under Mono (built as libShell32.so, the name Mono tries for "Shell32.dll"). It knows the
 * per-user folders KnownFolders asks for by their FOLDERID and gives each as the folder of that
 * name in the user's home directory, or in /etc/skel, the default profile, for the default user
 * (token -1). It never checks that the folder exists, as KnownFolders asks (KF_FLAG_DONT_VERIFY).
 * The path is UTF-16, allocated with malloc as Marshal.FreeCoTaskMem expects on Mono. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    uint32_t data1;
    uint16_t data2, data3;
    uint8_t data4[8];
} GUID;

static const struct
{
    GUID id;
    const char *name;
} folders[] = {
    { { 0x56784854, 0xC6CB, 0x462B, { 0x81, 0x69, 0x88, 0xE3, 0x50, 0xAC, 0xB8, 0x82 } }, "Contacts" },
    { { 0xB4BFCC3A, 0xDB2C, 0x424C, { 0xB0, 0x29, 0x7F, 0xE9, 0x9A, 0x87, 0xC6, 0x41 } }, "Desktop" },
    { { 0xFDD39AD0, 0x238F, 0x46AF, { 0xAD, 0xB4, 0x6C, 0x85, 0x48, 0x03, 0x69, 0xC7 } }, "Documents" },
    { { 0x374DE290, 0x123F, 0x4565, { 0x91, 0x64, 0x39, 0xC4, 0x92, 0x5E, 0x46, 0x7B } }, "Downloads" },
    { { 0x1777F761, 0x68AD, 0x4D8A, { 0x87, 0xBD, 0x30, 0xB7, 0x59, 0xFA, 0x33, 0xDD } }, "Favorites" },
    { { 0xBFB9D5E0, 0xC6A9, 0x404C, { 0xB2, 0xB2, 0xAE, 0x6D, 0xB6, 0xAF, 0x49, 0x68 } }, "Links" },
    { { 0x4BD8D571, 0x6D19, 0x48D3, { 0xBE, 0x97, 0x42, 0x22, 0x20, 0x08, 0x0E, 0x43 } }, "Music" },
    { { 0x33E28130, 0x4E1E, 0x4676, { 0x83, 0x5A, 0x98, 0x39, 0x5C, 0x3B, 0xC3, 0xBB } }, "Pictures" },
    { { 0x4C5C32FF, 0xBB9D, 0x43B0, { 0xB5, 0xB4, 0x2D, 0x72, 0xE5, 0x4E, 0xAA, 0xA4 } }, "Saved Games" },
    { { 0x7D1D3A04, 0xDEBB, 0x4115, { 0x95, 0xCF, 0x2F, 0x29, 0xDA, 0x29, 0x20, 0xDA } }, "Searches" },
    { { 0x18989B1D, 0x99B5, 0x455B, { 0x84, 0x1C, 0xAB, 0x7C, 0x74, 0xE4, 0xDD, 0xFC } }, "Videos" },
};

#define S_OK 0
#define E_INVALIDARG ((int32_t)0x80070057)
#define E_FAIL ((int32_t)0x80004005)

int32_t SHGetKnownFolderPath(const GUID *id, uint32_t flags, intptr_t token, uint16_t **path)
{
    *path = NULL;
    for (size_t i = 0; i < sizeof folders / sizeof folders[0]; i++)
    {
        if (memcmp(id, &folders[i].id, sizeof(GUID)) != 0)
            continue;
        const char *home = token == -1 ? "/etc/skel" : getenv("HOME");
        char utf8[4096];
        int length = snprintf(utf8, sizeof utf8, "%s/%s", home ? home : "", folders[i].name);
        if (length < 0 || (size_t)length >= sizeof utf8)
            return E_FAIL;
        size_t in = (size_t)length, out = ((size_t)length + 1) * 2 * sizeof(uint16_t);
        uint16_t *wide = calloc(1, out);
        char *from = utf8, *to = (char *)wide;
        iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
        if (wide == NULL || cd == (iconv_t)-1 || iconv(cd, &from, &in, &to, &out) == (size_t)-1)
        {
            free(wide);
            if (cd != (iconv_t)-1)
                iconv_close(cd);
            return E_FAIL;
        }
        iconv_close(cd);
        *path = wide;
        return S_OK;
    }
    return E_INVALIDARG;
}
