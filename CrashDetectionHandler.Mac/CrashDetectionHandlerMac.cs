/*
 * Presents the native crash manager to callers through ICrashDetectionHandler. One shared handler
 * is built lazily. Its constructor gets an MDCrashManager from
 * CrashDetectionEnabler.CreateCrashManagerInstance, which turns off the manager's Mach and
 * uncaught exception handlers before creating it, and wraps that manager in a CrashEventHandler.
 * Enabling goes through CrashDetectionEnabler, the setters forward to the manager, and recorded
 * exceptions go through the event handler.
 */
using System;
using System.Collections.Generic;
using Foundation;

namespace CrashManager
{
	public interface ICrashDetectionHandler {
		bool EnableCrashDetection();
		void UploadLastCrash();
		void SetDeviceId(string deviceId);
		void SetAllowsCellularAccess(bool allowed);
		void SetTestMode(bool testMode);
		void SetMarketplaceId(string marketplaceId);
		void SetCountryOfResidence(string countryOfResidence);
		void RecordException(Exception exception, IDictionary<string, string> crashSpecificMetadata);
	}

	public class CrashDetectionHandlerMac : ICrashDetectionHandler
	{
		private static readonly NSString ExceptionTypeHandled = new NSString("handledException");
		private static CrashDetectionHandlerMac crashDetectionHandler;

		private readonly MDCrashManager crashManager;
		private readonly CrashEventHandler crashEventHandler;

		/// <summary>
		/// The appId is used only when the shared instance is first created; later calls return
		/// that instance and ignore their argument.
		/// </summary>
		public static ICrashDetectionHandler Instance(string appId) {
			if (crashDetectionHandler == null) {
				crashDetectionHandler = new CrashDetectionHandlerMac(appId);
			}
			return crashDetectionHandler;
		}

		private CrashDetectionHandlerMac(string appId)
		{
			crashManager = CrashDetectionEnabler.CreateCrashManagerInstance(appId);
			crashEventHandler = new CrashEventHandler(crashManager);
		}

		/// <summary>
		/// A fresh enabler on each call is enough because its enabled flag and lock are static:
		/// after one success, later calls just return true, while a failed attempt is tried again
		/// on the next call.
		/// </summary>
		public bool EnableCrashDetection() {
			return new CrashDetectionEnabler().Enable(crashManager, crashEventHandler);
		}

		public void UploadLastCrash() {
			crashManager.UploadLastCrashReport();
		}

		public void SetDeviceId(string deviceId) {
			MDCrashManager.InsertDeviceID(deviceId);
		}

		public void SetAllowsCellularAccess(bool allowed)
		{
			crashManager.AllowsCellularAccess = allowed;
		}

		public void SetTestMode(bool testMode)
		{
			crashManager.TestMode = testMode; 
		}

		public void SetMarketplaceId(string marketplaceId) {
			crashManager.SetMarketplaceId(marketplaceId);
		}

		public void SetCountryOfResidence(string countryOfResidence) {
			crashManager.SetCountryOfResidence(countryOfResidence);
		}

		/// <summary>
		/// Tags the report as handledException, unlike the unhandled and unobserved-task paths that
		/// the enabler registers.
		/// </summary>
		public void RecordException(Exception e, IDictionary<string, string> crashMetadata) {
			crashEventHandler.HandleException(e, ExceptionTypeHandled, crashMetadata);
		}
	}
}
