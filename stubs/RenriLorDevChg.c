/* Stand-in for the vendor's RenriLorDevChg library, which switches the scanner over to its
 * converted model. Return values are DeviceControl.ErrCodeDeviceChange numbers. */
#include <string.h>
#include "scanner.h"

enum { SUCCESS = 0, NODEVICE = 1 };

/* iX500 is the one model with a converted one, iX500EE. */
int SSDevChgProc(void) {
	char model[32];
	int version;
	if (!read_scanner(model, &version) || strcmp(model, "iX500") != 0) return NODEVICE;
	write_scanner("iX500EE", version);
	return SUCCESS;
}
