/* Stand-in for the Windows display API (user32.dll) on machines that have none: it keeps one
   display mode in memory, starting landscape 1366x768 at orientation 0, and prints each change.
   A display that cannot take every orientation lists the ones it takes, as digits, in the
   environment variable DISPLAY_ORIENTATIONS (e.g. "02"); any other is refused. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The display layout of DEVMODE up to the fields this stand-in reads and writes. */
typedef struct {
    char dmDeviceName[32];
    short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    int dmFields, dmPositionX, dmPositionY, dmDisplayOrientation, dmDisplayFixedOutput;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    short dmLogPixels;
    int dmBitsPerPel, dmPelsWidth, dmPelsHeight;
} DEVMODE;

static int width = 1366, height = 768, orientation = 0;

int EnumDisplaySettings(const char *deviceName, int modeNum, DEVMODE *dm)
{
    dm->dmPelsWidth = width;
    dm->dmPelsHeight = height;
    dm->dmDisplayOrientation = orientation;
    return 1;
}

int ChangeDisplaySettings(DEVMODE *dm, int flags)
{
    const char *orientations = getenv("DISPLAY_ORIENTATIONS");
    if (orientations && !strchr(orientations, '0' + dm->dmDisplayOrientation))
        return -2; /* DISP_CHANGE_BADMODE */
    width = dm->dmPelsWidth;
    height = dm->dmPelsHeight;
    orientation = dm->dmDisplayOrientation;
    printf("display %dx%d orientation %d\n", width, height, orientation);
    fflush(stdout);
    return 0; /* DISP_CHANGE_SUCCESSFUL */
}
