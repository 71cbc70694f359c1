// Stand-in for the tracing library (GoldPocket.Util.Tracing), which is not served anywhere.
// It hands each message to System.Diagnostics.Trace; Web.config sets the listener that writes the log.
namespace GoldPocket.Util.Tracing {
	using System.Diagnostics;

	public class TraceWrapper {
		public static void TraceInfo(string message) {
			Trace.TraceInformation(message);
		}

		public static void TraceError(string message) {
			Trace.TraceError(message);
		}
	}
}
