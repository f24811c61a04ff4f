// Stand-in for the UnityHTTP library's HTTP.Request: only its logging switches are used.
namespace HTTP
{
	public class Request
	{
		public static bool LogAllRequests;
		public static bool VerboseLogging;
	}
}
