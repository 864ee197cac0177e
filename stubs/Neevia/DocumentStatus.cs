// Stand-in for Neevia's DocumentStatus, see README.
// The values checkStatusEx returns.

namespace Neevia
{
    public enum DocumentStatus
    {
        DS_COMPLETE = 0,
        DS_ERROR = 1,
        DS_INPROGRESS = 2
    }
}
