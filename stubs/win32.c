/*
 * Stand-in for the Windows entry points that Program.cs imports from kernel32.dll
 * (AttachConsole, FreeConsole) and USER32.DLL (ShowWindow, SetForegroundWindow).
 * Built by the program's build on non-Windows machines only; AD_Tool.exe.config maps both
 * DLL names to it for Mono.
 *
 * AttachConsole succeeds when the process has a controlling terminal, as ATTACH_PARENT_PROCESS
 * does when the program is started from a console window; a detached start fails and so opens
 * the settings window. There are no windows to show or bring forward here.
 */
#include <fcntl.h>
#include <unistd.h>

int AttachConsole(unsigned int process_id)
{
    int fd = open("/dev/tty", O_RDWR | O_NOCTTY);
    (void)process_id;
    if (fd < 0)
        return 0;
    close(fd);
    return 1;
}

int FreeConsole(void)
{
    return 1;
}

/* Returns whether the window was visible before: it never was. */
int ShowWindow(void *window, int command)
{
    (void)window;
    (void)command;
    return 0;
}

/* The window could not be brought to the foreground. */
int SetForegroundWindow(void *window)
{
    (void)window;
    return 0;
}
