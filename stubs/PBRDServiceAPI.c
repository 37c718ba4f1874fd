/* Stand-in for the scanner's native library PBRDServiceAPI.dll (a device): no fingerprint is read.
   Whether a scanner is connected and its serial, model and make come from the environment of the
   process, read at every call: PB_SCANNER_CONNECTED ("0" = unplugged, default connected),
   PB_SCANNER_SERIAL (default PBSIM0001), PB_SCANNER_MODEL (default PB510), PB_SCANNER_MAKE
   (default Precision). Capture results are computed from what the setters received before the
   capture; with no scanner, device info and capture set error code -206 (no scanner found). */
#include <stdlib.h>
#include <time.h>
#include "stub_common.h"

#define NO_SCANNER -206
#define MAX_FINGERS 10

static char rds_id[128], rds_ver[64], device_code[256], mc_value[1024], wadh[1024], otp[64], pin[64];
static char xml_version[32], demo[1024], pv[1024], cert[2048], processor_id[256], create_date[64], enc_cert[2048];
static char dp_id[128], dc_value[64], mi_value[128], ts[32], data_xml[512], hmac_xml[64], session_key[64];
static char expiry[16], mac_id[32], user_serial[256], enc_out[64];
static int log_level, gui, f_type, f_count = 1, data_format, timeout_ms = 15000, error_code, captured;
static int nfiq[MAX_FINGERS], nm_points[MAX_FINGERS];

static const char *setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return value && *value ? value : fallback;
}

static int connected(void) { return strcmp(setting("PB_SCANNER_CONNECTED", "1"), "0") != 0; }
static void copy(char *to, size_t size, const char *from) { snprintf(to, size, "%s", from ? from : ""); }

void EnableLog(int value) { log_level = value; }
void IsGUIRequired(int value) { gui = value; }
void UIDAIXMLVersion(const char *v) { copy(xml_version, sizeof xml_version, v); }
void DemoXML(const char *v) { copy(demo, sizeof demo, v); }
void PVXML(const char *v) { copy(pv, sizeof pv, v); }
void UIDAICert(const char *v) { copy(cert, sizeof cert, v); }
void setrdsId(const char *v) { copy(rds_id, sizeof rds_id, v); }
void setrdsVer(const char *v) { copy(rds_ver, sizeof rds_ver, v); }
void setDeviceCode(const char *v) { copy(device_code, sizeof device_code, v); }
void setMc(const char *v) { copy(mc_value, sizeof mc_value, v); }
void setWadh(const char *v) { copy(wadh, sizeof wadh, v); }
void setOTPValue(const char *v) { copy(otp, sizeof otp, v); }
void setPINValue(const char *v) { copy(pin, sizeof pin, v); }
void setProcessorid(const char *v) { copy(processor_id, sizeof processor_id, v); }
void SetEncryptedCert(const char *v) { copy(enc_cert, sizeof enc_cert, v); }
void setCreateDate(const char *v) { copy(create_date, sizeof create_date, v); }
void setfType(int v) { f_type = v; }
void setfCount(int v) { f_count = v < 1 ? 1 : v > MAX_FINGERS ? MAX_FINGERS : v; }
void setUIDAIDataFormat(int v) { data_format = v; }
void setCapturTimeout(int v) { timeout_ms = v; }

int IsScannerConnected(void) { return connected() ? 0 : NO_SCANNER; }
int IsScannerConnectedMgtClient(void) { return IsScannerConnected(); }
const char *SerialNumber(void) { return connected() ? setting("PB_SCANNER_SERIAL", "PBSIM0001") : ""; }
const char *GetScannerModel(void) { return connected() ? setting("PB_SCANNER_MODEL", "PB510") : ""; }
const char *GetScannerMake(void) { return connected() ? setting("PB_SCANNER_MAKE", "Precision") : ""; }
const char *GetUserSerialNumber(void)
{
    snprintf(user_serial, sizeof user_serial, "%s%s", GetScannerModel(), SerialNumber());
    return user_serial;
}
int ErrorCode(void) { return error_code; }

/* Device info: the set service id and version echoed, the rest derived from the scanner. */
int GetDeviceInfo(void)
{
    char key[512];
    if (!connected()) {
        dp_id[0] = dc_value[0] = mi_value[0] = 0;
        return error_code = NO_SCANNER;
    }
    copy(dp_id, sizeof dp_id, GetScannerMake());
    copy(mi_value, sizeof mi_value, GetScannerModel());
    snprintf(key, sizeof key, "%s|%s", SerialNumber(), device_code);
    stub_hex(key, 1, dc_value);
    return error_code = 0;
}
const char *rdsId(void) { return rds_id; }
const char *rdsVer(void) { return rds_ver; }
const char *dpId(void) { return dp_id; }
const char *dc(void) { return dc_value; }
const char *mi(void) { return mi_value; }
const char *mc(void) { return mc_value; }

/* Capture: per finger an NFIQ value (1-5) and a minutiae count (20-59), derived from the finger,
   its place in the request, the finger type and the scanner. */
void GetFeatureUIDAIData(int fingerid)
{
    char key[512];
    int i;
    captured = 0;
    if (!connected()) { error_code = NO_SCANNER; return; }
    for (i = 0; i < f_count; i++) {
        snprintf(key, sizeof key, "%s|%d|%d|%d|%d", SerialNumber(), fingerid, i, f_type, timeout_ms);
        nfiq[i] = 1 + (int)(stub_digest(key, 2) % 5);
        nm_points[i] = 20 + (int)(stub_digest(key, 3) % 40);
    }
    captured = 1;
    error_code = 0;
}

/* Forms the data block, its HMAC and the session key from every value set for the capture. */
int FormUIDAIData(void)
{
    char pid[8192], part[17];
    time_t now = time(NULL);
    int i;
    if (!captured) return error_code = connected() ? -200 : NO_SCANNER;
    strftime(ts, sizeof ts, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    snprintf(pid, sizeof pid, "%d|%d|%d|%d|%s|%s|%s|%s|%s|%s|%s|%s|%s|%s", f_count, f_type, data_format, timeout_ms,
             wadh, otp, pin, cert, demo, pv, processor_id, create_date, enc_cert, ts);
    for (i = 0; i < f_count; i++) {
        size_t n = strlen(pid);
        snprintf(pid + n, sizeof pid - n, "|%d:%d", nfiq[i], nm_points[i]);
    }
    data_xml[0] = 0;
    for (i = 0; i < 4; i++) { stub_hex(pid, 10 + i, part); strcat(data_xml, part); }
    stub_hex(data_xml, 20, hmac_xml);
    snprintf(pid, sizeof pid, "%s|%s", cert, ts);
    stub_hex(pid, 30, session_key);
    copy(expiry, sizeof expiry, *cert ? "20301231" : "");
    stub_hex(SerialNumber(), 40, mac_id);
    return error_code = 0;
}
void ClearUIDAIData(void)
{
    captured = 0;
    memset(nfiq, 0, sizeof nfiq);
    memset(nm_points, 0, sizeof nm_points);
    data_xml[0] = hmac_xml[0] = session_key[0] = 0;
}
int *NFIQValue(void) { return nfiq; }
int *GetnmPoints(void) { return nm_points; }
const char *VersionNumber(void) { return *xml_version ? xml_version : "2.0"; }
const char *EncTimeStamp(void) { return ts; }
const char *TerminalID(void) { return GetUserSerialNumber(); }
const char *DataXML(void) { return data_xml; }
const char *HmacXML(void) { return hmac_xml; }
const char *UIDAIEncSessionKey(void) { return session_key; }
const char *UIDAICertExpiryDate(void) { return expiry; }
const char *ComputerMacID(void) { return mac_id; }
const char *udc(void) { return SerialNumber(); }

int FormInternalToken(const char *txno) { return stub_form_token(txno); }
const char *GetInternalToken(void) { return stub_token; }
int ValidateInternalToken(const char *tkn, const char *txno) { return stub_validate_token(tkn, txno); }

/* The encrypted certificate of an internal id, bound to the scanner's serial. */
const char *GetEncryptedCert(const char *internalid)
{
    char key[512];
    snprintf(key, sizeof key, "%s|%s", internalid ? internalid : "", SerialNumber());
    strcpy(enc_out, "ENC");
    stub_hex(key, 50, enc_out + 3);
    return enc_out;
}
