/*
 * Exposes a native error-domain string constant, looked up by symbol name in the executable's own
 * exports on first access and then cached.
 */
using Foundation;
using ObjCRuntime;

namespace UpsparkleNet {
	public static class Constants {
		// extern NSString *const SUSparkleErrorDomain;
		[Field ("SUSparkleErrorDomain", "__Internal")]
		public static NSString SUSparkleErrorDomain {
			get {
				// Null lookup results are retried.
				if (_SUSparkleErrorDomain == null)
					_SUSparkleErrorDomain = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUSparkleErrorDomain");
				return _SUSparkleErrorDomain;
			}
		}
		static NSString? _SUSparkleErrorDomain;
	}
}
