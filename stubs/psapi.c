/* Stand-in for the operating system's psapi.dll: EmptyWorkingSet succeeds and does nothing. */
int EmptyWorkingSet(void *process) { return 1; }
