/*
 * Stand-in for the native Simd.dll that the program does not ship. Built with gcc into a shared
 * library named Simd.dll beside the program. DetectFeatures returns one bit per feature, in the
 * order the Simd class reads them: 3DNow!, 3DNow!+, MMX, MMX+, SSE, SSE2, SSE3, SSSE3, SSE4.1,
 * SSE4.2, SSE4a, SSE5. The flags come from cpuid on x86; other processors report none.
 */
#if defined(__i386__) || defined(__x86_64__)
#include <cpuid.h>
#endif

int DetectFeatures(void)
{
    int result = 0;
#if defined(__i386__) || defined(__x86_64__)
    unsigned int eax, ebx, ecx, edx;

    if (__get_cpuid(1, &eax, &ebx, &ecx, &edx))
    {
        if (edx & (1u << 23)) result |= 4;      /* MMX */
        if (edx & (1u << 25)) result |= 16;     /* SSE */
        if (edx & (1u << 26)) result |= 32;     /* SSE2 */
        if (ecx & (1u << 0)) result |= 64;      /* SSE3 */
        if (ecx & (1u << 9)) result |= 128;     /* SSSE3 */
        if (ecx & (1u << 19)) result |= 256;    /* SSE4.1 */
        if (ecx & (1u << 20)) result |= 512;    /* SSE4.2 */
    }

    if (__get_cpuid(0x80000001, &eax, &ebx, &ecx, &edx))
    {
        if (edx & (1u << 31)) result |= 1;      /* 3DNow! */
        if (edx & (1u << 30)) result |= 2;      /* 3DNow!+ */
        if (edx & (1u << 22)) result |= 8;      /* MMX+ (AMD extensions) */
        if (ecx & (1u << 6)) result |= 1024;    /* SSE4a */
        if (ecx & (1u << 11)) result |= 2048;   /* SSE5 (XOP) */
    }
#endif
    return result;
}
