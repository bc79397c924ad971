/* Stand-in for the BRIROVEL accelerometer interface library on machines without the sensor:
   the tilt is what a person or a test last wrote, as "x y", into the file named by the
   environment variable ACCEL_TILT_FILE. No file reads as 0 0. */
#include <stdio.h>
#include <stdlib.h>

static short readAxis(int axis)
{
    short tilt[2] = {0, 0};
    const char *name = getenv("ACCEL_TILT_FILE");
    FILE *f = name ? fopen(name, "r") : NULL;
    if (f)
    {
        if (fscanf(f, "%hd %hd", &tilt[0], &tilt[1]) != 2)
            tilt[0] = tilt[1] = 0;
        fclose(f);
    }
    return tilt[axis];
}

void InitializeAccelerometer(void) {}
void UninitializeAccelerometer(void) {}
short GetX(void) { return readAxis(0); }
short GetY(void) { return readAxis(1); }
