/* Stand-in for SetServiceStatus of Windows' advapi32.dll, see README.
   The services report their state with it; under mono-service there is no
   service control manager to tell, so it accepts every report and says it worked. */

int SetServiceStatus(void *handle, void *status)
{
    (void)handle;
    (void)status;
    return 1;
}
