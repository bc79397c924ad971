/* Stand-in for the touch pointer driver's library on machines without the touch screen:
   it prints the pointer mode it is given and, where the environment variable POINTER_MODE_FILE
   names a file, writes the mode there. */
#include <stdio.h>
#include <stdlib.h>

void SetPointerMode(unsigned char mode)
{
    const char *name = getenv("POINTER_MODE_FILE");
    FILE *f = name ? fopen(name, "w") : NULL;
    if (f)
    {
        fprintf(f, "%d\n", mode);
        fclose(f);
    }
    printf("pointer mode %d\n", mode);
    fflush(stdout);
}
