/* Stand-in for the operating system's wininet.dll: InternetGetConnectedState reports a LAN
   connection. */
int InternetGetConnectedState(int *flags, int reserved) { if (flags) *flags = 0x02; return 1; }
