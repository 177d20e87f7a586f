/* Stand-in for the vendor's RenriLorFirmUp library, which updates the scanner's firmware over USB.
 * The firmware file is a placeholder holding only its version number. Return values are
 * DeviceControl.ErrorCode numbers. */
#include <string.h>
#include "scanner.h"

enum { NOT_ERROR = 0, INVALID_PARAMETER = 1, NODEVICE = 5, NOT_TARGET = 7, NEWVERSION = 10,
	NOT_INIT = 12, FAILED_UPDATE = 14 };

typedef struct { int status; int percent; } Progress;
typedef int (*UpdCallback)(Progress progress);

static int session_open = 0;

/* The SSType names, numbered as the program's enum. */
static const char *const ss_types[] = {
	"fi5110EOX", "S510", "S300", "S1500", "S1300", "S1100", "S1500i", "S1300i",
	"SV600", "iX500", "iX100", "S1100i", "iX500EE", "ScanSnapMax", "Unkown"
};

static int read_firm_version(const char *firm_path, int *version) {
	FILE *f = fopen(firm_path, "r");
	int found;
	if (!f) return 0;
	found = fscanf(f, "%d", version) == 1;
	fclose(f);
	return found;
}

int SSFU_Init(const char *firm_path, int ss_type) {
	char model[32];
	int version, firm_version;
	if (!read_firm_version(firm_path, &firm_version)) return INVALID_PARAMETER;
	if (!read_scanner(model, &version)) return NODEVICE;
	if (ss_type < 0 || ss_type >= (int)(sizeof ss_types / sizeof *ss_types) || strcmp(model, ss_types[ss_type]) != 0)
		return NOT_TARGET;
	if (version >= firm_version) return NEWVERSION;
	session_open = 1;
	return NOT_ERROR;
}

/* Reports each KindUpdateStatus, INITIALIZING to UNINITIALIZING, with a percent rising to 100. */
int SSFU_UpdateFirm(const char *firm_path, UpdCallback callback) {
	char model[32];
	int version, firm_version, status;
	if (!session_open) return NOT_INIT;
	session_open = 0;
	for (status = 0; status < 6; status++) {
		Progress progress = { status, (status + 1) * 100 / 6 };
		if (!callback(progress)) return FAILED_UPDATE;
	}
	if (!read_firm_version(firm_path, &firm_version) || !read_scanner(model, &version)) return FAILED_UPDATE;
	write_scanner(model, firm_version);
	return NOT_ERROR;
}

int SSFU_Exit(void) {
	if (!session_open) return NOT_INIT;
	session_open = 0;
	return NOT_ERROR;
}
