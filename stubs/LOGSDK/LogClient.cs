// Stand-in for the log service's SDK (namespace LOGSDK), which no package registry serves.
// Issue 3 gives it the members AlibabaLog calls.
namespace LOGSDK
{
    public class LogClient
    {
    }
}
