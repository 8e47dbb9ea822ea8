/* Stand-in for the Windows console calls of kernel32 and user32 (GetConsoleWindow, AllocConsole,
   ShowWindow), which Mono lacks. There is no console window to show or hide here: a process
   runs in the terminal it was started from. Preloaded (LD_PRELOAD) by the start and test commands. */
#include <stddef.h>

void *GetConsoleWindow(void) { return NULL; }

int AllocConsole(void) { return 1; }

int ShowWindow(void *window, int command) { (void)window; (void)command; return 0; }
