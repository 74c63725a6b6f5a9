/* Sylatro.WinApi: the native helper SylatroWinLibrary binds by ordinal 1 ("#1"). */
double Sum(double parama, double paramb)
{
    return parama + paramb;
}

extern double Sum_ordinal1(double, double) __asm__("\"#1\"") __attribute__((alias("Sum")));
