/* Stand-in for the touch pointer driver's library on machines without the touch screen:
   it prints the pointer mode it is given. */
#include <stdio.h>

void SetPointerMode(unsigned char mode)
{
    printf("pointer mode %d\n", mode);
    fflush(stdout);
}
