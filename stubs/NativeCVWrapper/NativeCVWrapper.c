/* Stand-in of the native NativeCVWrapper plugin (a device library), written for this project's build:
   only the calls the code makes. Built by src/Assembly-CSharp.csproj with the machine's C compiler. */
#include <stdlib.h>

typedef struct { float x, y, size, angle, response; int octave, class_id; } KeyPoint;

static int initialised;

void Initial(void) { initialised = 1; }
void Release(void) { initialised = 0; }

static int by_response_desc(const void *a, const void *b)
{
    float ra = ((const KeyPoint *)a)->response, rb = ((const KeyPoint *)b)->response;
    return (ra < rb) - (ra > rb);
}

/* Keeps the nLength strongest key points at the front of the array and returns how many were kept. */
long Nth_ElememtExt(KeyPoint *kpArray, int length, int nLength)
{
    if (kpArray == NULL || length <= 0) return 0;
    qsort(kpArray, (size_t)length, sizeof(KeyPoint), by_response_desc);
    return nLength < length ? nLength : length;
}
