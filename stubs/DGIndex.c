/*
 * Stand-in for DGIndex.exe, built with gcc into Tools/DGIndex.exe. The program's worker waits
 * while a process named "DGIndex" runs, so this launcher, under that name, runs DGIndex.sh from
 * the same folder with bash, handing on its arguments, and waits for it to finish.
 */
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <sys/wait.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    char exe[PATH_MAX];
    char script[PATH_MAX];
    char *args[argc + 2];
    int status = 0;
    ssize_t length = readlink("/proc/self/exe", exe, sizeof(exe) - 1);

    if (length < 0)
    {
        return 1;
    }

    exe[length] = '\0';
    snprintf(script, sizeof(script), "%s/DGIndex.sh", dirname(exe));
    args[0] = "bash";
    args[1] = script;

    for (int i = 1; i < argc; i++)
    {
        args[i + 1] = argv[i];
    }

    args[argc + 1] = NULL;
    pid_t pid = fork();

    if (pid == 0)
    {
        execv("/bin/bash", args);
        _exit(127);
    }

    waitpid(pid, &status, 0);
    return WIFEXITED(status) ? WEXITSTATUS(status) : 1;
}
