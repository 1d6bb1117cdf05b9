/* Stand-in of the Windows window calls that ModifyWindowTitle makes (user32.dll): there is no host window here,
   so finding the window gives a token handle and setting its text prints the title. Built by Assembly-CSharp.csproj. */
#include <stdio.h>

void *FindWindow(const char *className, const char *windowName) { (void)className; (void)windowName; return (void *)1; }

int SetWindowText(void *hwnd, const char *text)
{
    (void)hwnd;
    printf("Window title: %s\n", text ? text : "");
    fflush(stdout);
    return 1;
}
