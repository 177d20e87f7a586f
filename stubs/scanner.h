/* Stand-in for the scanner itself, shared by the two library stand-ins: the connected scanner is
 * a text file "MODEL VERSION" (an SSType name and a firmware version number) at the path in the
 * environment variable RENRILOR_DEVICE. No file means no scanner. */
#include <stdio.h>
#include <stdlib.h>

/* Reads the scanner file; 0 when there is no scanner. */
static int read_scanner(char model[32], int *version) {
	const char *path = getenv("RENRILOR_DEVICE");
	FILE *f = path ? fopen(path, "r") : NULL;
	int found;
	if (!f) return 0;
	found = fscanf(f, "%31s %d", model, version) == 2;
	fclose(f);
	return found;
}

static void write_scanner(const char *model, int version) {
	FILE *f = fopen(getenv("RENRILOR_DEVICE"), "w");
	fprintf(f, "%s %d\n", model, version);
	fclose(f);
}
