/*
 * Exposes six native notification names and user-info keys as NSString properties. Each property
 * resolves its value by symbol name from the executable's own exports and caches it in a private
 * static field. The getters share only this pattern: check the cache, call Dlfcn.GetStringConstant
 * on first use, then return the cached object. No call order is needed, and any property can be
 * read first.
 */
using Foundation;
using ObjCRuntime;

namespace UpsparkleNet {
	public static class Notifications {
		// extern NSString *const _Nonnull SUUpdaterAppcastItemNotificationKey __attribute__((swift_name("SUUpdaterDidFindValidUpdateAppcastItemKey")));
		[Field ("SUUpdaterAppcastItemNotificationKey", "__Internal")]
		public static NSString SUUpdaterAppcastItemNotificationKey {
			get {
				// The symbol string passed below must match the C export exactly; the C# property
				// name follows that symbol, not its Swift name.
				if (_SUUpdaterAppcastItemNotificationKey == null)
					_SUUpdaterAppcastItemNotificationKey = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterAppcastItemNotificationKey");
				return _SUUpdaterAppcastItemNotificationKey;
			}
		}
		/// <summary>
		/// Backing cache, null until the first read. It stays null if the lookup found nothing, so
		/// a later read looks the symbol up again.
		/// </summary>
		static NSString? _SUUpdaterAppcastItemNotificationKey;

		// extern NSString *const _Nonnull SUUpdaterAppcastNotificationKey __attribute__((swift_name("SUUpdaterDidFinishLoadingAppCastAppcastKey")));
		[Field ("SUUpdaterAppcastNotificationKey", "__Internal")]
		public static NSString SUUpdaterAppcastNotificationKey {
			get {
				if (_SUUpdaterAppcastNotificationKey == null)
					_SUUpdaterAppcastNotificationKey = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterAppcastNotificationKey");
				return _SUUpdaterAppcastNotificationKey;
			}
		}
		static NSString? _SUUpdaterAppcastNotificationKey;

		// extern NSString *const _Nonnull SUUpdaterDidFindValidUpdateNotification;
		[Field ("SUUpdaterDidFindValidUpdateNotification", "__Internal")]
		public static NSString SUUpdaterDidFindValidUpdateNotification {
			get {
				// Same lazy pattern as the keys above: one symbol lookup, then the cached object
				// is returned on every later read.
				if (_SUUpdaterDidFindValidUpdateNotification == null)
					_SUUpdaterDidFindValidUpdateNotification = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterDidFindValidUpdateNotification");
				return _SUUpdaterDidFindValidUpdateNotification;
			}
		}
		static NSString? _SUUpdaterDidFindValidUpdateNotification;

		// extern NSString *const _Nonnull SUUpdaterDidFinishLoadingAppCastNotification;
		[Field ("SUUpdaterDidFinishLoadingAppCastNotification", "__Internal")]
		public static NSString SUUpdaterDidFinishLoadingAppCastNotification {
			get {
				if (_SUUpdaterDidFinishLoadingAppCastNotification == null)
					_SUUpdaterDidFinishLoadingAppCastNotification = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterDidFinishLoadingAppCastNotification");
				return _SUUpdaterDidFinishLoadingAppCastNotification;
			}
		}
		static NSString? _SUUpdaterDidFinishLoadingAppCastNotification;

		// extern NSString *const _Nonnull SUUpdaterDidNotFindUpdateNotification;
		[Field ("SUUpdaterDidNotFindUpdateNotification", "__Internal")]
		public static NSString SUUpdaterDidNotFindUpdateNotification {
			get {
				if (_SUUpdaterDidNotFindUpdateNotification == null)
					_SUUpdaterDidNotFindUpdateNotification = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterDidNotFindUpdateNotification");
				return _SUUpdaterDidNotFindUpdateNotification;
			}
		}
		static NSString? _SUUpdaterDidNotFindUpdateNotification;

		// extern NSString *const _Nonnull SUUpdaterWillRestartNotification;
		[Field ("SUUpdaterWillRestartNotification", "__Internal")]
		public static NSString SUUpdaterWillRestartNotification {
			get {
				if (_SUUpdaterWillRestartNotification == null)
					_SUUpdaterWillRestartNotification = Dlfcn.GetStringConstant (Libraries.__Internal.Handle, "SUUpdaterWillRestartNotification");
				return _SUUpdaterWillRestartNotification;
			}
		}
		/// <summary>
		/// If two threads read first at once, each may run the lookup and assign this field; both
		/// store a value resolved from the same symbol.
		/// </summary>
		static NSString? _SUUpdaterWillRestartNotification;
	}
}
