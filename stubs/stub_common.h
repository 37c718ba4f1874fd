/* Shared by the native stand-ins in stubs/: a 64-bit FNV-1a digest, and the internal-token rule
   that both PBManagementHelper and PBRDServiceAPI use, so that a token formed by one library is
   accepted by the other. */
#include <stdio.h>
#include <string.h>
#include <stdint.h>

static uint64_t stub_digest(const char *text, uint64_t seed)
{
    uint64_t h = 1469598103934665603ULL ^ seed;
    for (; text && *text; text++) { h ^= (unsigned char)*text; h *= 1099511628211ULL; }
    return h;
}

/* Writes the digest of text as 16 hex digits into out (17 bytes). */
static void stub_hex(const char *text, uint64_t seed, char *out)
{
    snprintf(out, 17, "%016llx", (unsigned long long)stub_digest(text, seed));
}

/* The token of a transaction number: "TKN" followed by the digest of the number. */
static char stub_token[32];

static int stub_form_token(const char *txno)
{
    if (!txno || !*txno) return 1;
    strcpy(stub_token, "TKN");
    stub_hex(txno, 0x746f6b656eULL, stub_token + 3);
    return 0;
}

static int stub_validate_token(const char *tkn, const char *txno)
{
    char expected[32];
    if (!tkn || !txno || !*txno) return 1;
    strcpy(expected, "TKN");
    stub_hex(txno, 0x746f6b656eULL, expected + 3);
    return strcmp(expected, tkn) == 0 ? 0 : 1;
}
