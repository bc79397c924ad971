/* Stand-in for the Windows display API (user32.dll) on machines that have none: it keeps one
   display mode in memory, starting landscape 1366x768 at orientation 0, and prints each change. */
#include <stdio.h>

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
    width = dm->dmPelsWidth;
    height = dm->dmPelsHeight;
    orientation = dm->dmDisplayOrientation;
    printf("display %dx%d orientation %d\n", width, height, orientation);
    fflush(stdout);
    return 0; /* DISP_CHANGE_SUCCESSFUL */
}
