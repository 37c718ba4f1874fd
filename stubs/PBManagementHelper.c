/* Stand-in for the native helper library PBManagementHelper.dll (outside code that cannot be had):
   a small working replacement. The store and the SSL certificate are encrypted by XOR with a key
   stream and written as hex, so the file on disk is not the plain text and decryption reverses
   encryption; internal tokens follow the rule in stub_common.h. */
#include <stdlib.h>
#include "stub_common.h"

static char *encrypted_db, *decrypted_db, *decrypted_ssl;

static char *crypt_text(const char *in, int decrypt)
{
    size_t n = strlen(in), i, len = decrypt ? n / 2 : n;
    char *out;
    if (decrypt && n % 2) return NULL;
    out = malloc(decrypt ? len + 1 : len * 2 + 1);
    for (i = 0; i < len; i++) {
        unsigned char key = (unsigned char)(stub_digest("store", i) & 0xff), c;
        if (decrypt) {
            unsigned int byte;
            if (sscanf(in + 2 * i, "%2x", &byte) != 1) { free(out); return NULL; }
            out[i] = (char)(byte ^ key);
        } else {
            c = (unsigned char)in[i] ^ key;
            sprintf(out + 2 * i, "%02x", c);
        }
    }
    out[decrypt ? len : len * 2] = 0;
    return out;
}

static int keep(char **slot, char *value)
{
    if (!value) return 1;
    free(*slot);
    *slot = value;
    return 0;
}

int FormEncryptedDatabase(const char *data) { return data ? keep(&encrypted_db, crypt_text(data, 0)) : 1; }
const char *GetEncryptedDatabase(void) { return encrypted_db ? encrypted_db : ""; }
int FormDecrptedDatabase(const char *data) { return data ? keep(&decrypted_db, crypt_text(data, 1)) : 1; }
const char *GetDecrptedDatabase(void) { return decrypted_db ? decrypted_db : ""; }
int FormDecrptedSSL(const char *data) { return data ? keep(&decrypted_ssl, crypt_text(data, 1)) : 1; }
const char *GetDecrptedSSL(void) { return decrypted_ssl ? decrypted_ssl : ""; }

int FormInternalToken(const char *txno) { return stub_form_token(txno); }
const char *GetInternalToken(void) { return stub_token; }
int ValidateInternalToken(const char *tkn, const char *txno) { return stub_validate_token(tkn, txno); }
