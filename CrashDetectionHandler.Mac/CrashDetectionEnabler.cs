using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Foundation;

namespace CrashManager
{
	/// <summary>
	/// Enables crash reporting at most once per process. The Mono or libc handlers for the three
	/// signals are set aside around the crash manager's setup and put back afterwards.
	/// </summary>
	internal class CrashDetectionEnabler
	{
		private static readonly object enableLock = new object();
		private static readonly NSString ExceptionTypeUnhandledException = new NSString("unhandledException");
		private static readonly NSString ExceptionTypeUnobservedTask = new NSString("unobservedTaskException");

		/// <summary>
		/// Static, so every instance shares it. It is read outside the lock as a fast path and
		/// checked again inside the lock.
		/// </summary>
		private static bool enabled;

		[DllImport("libc")]
		static extern int sigaction(Signal sig, IntPtr act, IntPtr oact);

		/// <summary>
		/// Disables the Mach exception and uncaught exception handlers before the instance is
		/// created from appId.
		/// </summary>
		public static MDCrashManager CreateCrashManagerInstance(string appId)
		{
			MDCrashManager.DisableMachExceptionHandler();
			MDCrashManager.DisableUncaughtExceptionHandler();

			return MDCrashManager.CrashManagerWithAppId(appId);
		}

		/// <summary>
		/// These values go straight to sigaction, so they must equal the platform's own signal
		/// numbers.
		/// </summary>
		enum Signal {
			SIGBUS  = 10,
			SIGSEGV = 11,
			SIGFPE  =  8,
		}


		/// <summary>
		/// These buffers receive the handlers that were in place before setup. Only the non-Mono
		/// path allocates them, and only DidSetUpCrashHandlers frees them.
		/// </summary>
		IntPtr sigbus, sigsegv, sigfpe;
		/**
		 * Saves the current signal handlers before the crash manager is enabled, so they can be put back afterwards.
		 */
		public void WillSetUpCrashHandlers ()
		{
			// On Mono we call `Mono.Runtime.RemoveSignalHandlers` to clear Mono's handlers.
			var monoType = Type.GetType ("Mono.Runtime");
			if (monoType != null){
				var removeSignalHandlers = monoType.GetMethod ("RemoveSignalHandlers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (removeSignalHandlers != null) {
					removeSignalHandlers.Invoke (null, null);
					// Returning here leaves the buffers unallocated. DidSetUpCrashHandlers takes
					// the same Mono branch, so it never frees them either.
					return;
				}
			}
			// Each buffer is passed as oact and receives a struct sigaction, so it must be at
			// least that large.
			sigbus  = Marshal.AllocHGlobal(512);
			sigsegv = Marshal.AllocHGlobal(512);
			sigfpe  = Marshal.AllocHGlobal(512);

			// For non-mono we back up SIGBUS, SIGSEGV and SIGFPE.
			sigaction(Signal.SIGBUS,  IntPtr.Zero, sigbus);
			sigaction(Signal.SIGSEGV, IntPtr.Zero, sigsegv);
			sigaction(Signal.SIGFPE,  IntPtr.Zero, sigfpe);
		}

		public void DidSetUpCrashHandlers ()
		{
			// Let Mono reinstall its handlers after the crash manager has set up its own
			var monoType = Type.GetType ("Mono.Runtime");
			if (monoType != null){
				var installSignalHandlers = monoType.GetMethod ("InstallSignalHandlers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (installSignalHandlers != null) {
					installSignalHandlers.Invoke (null, null);
					return;
				}
			}
			// Restore all three signal handlers
		    sigaction(Signal.SIGBUS,  sigbus,  IntPtr.Zero);
		    sigaction(Signal.SIGSEGV, sigsegv, IntPtr.Zero);
		    sigaction(Signal.SIGFPE,  sigfpe,  IntPtr.Zero);

		    // Freed only after all three restores, because those calls read from these buffers.
		    Marshal.FreeHGlobal(sigbus);
		    Marshal.FreeHGlobal(sigsegv);
		    Marshal.FreeHGlobal(sigfpe);
		}

		///<summary>
		///Enables crash reporting and invokes RegisterUncaughtExceptionHandler if not already enabled.
		///</summary>
		///<returns>true if crash reporting is enabled</returns>
		public bool Enable(MDCrashManager crashManager, CrashEventHandler crashEventHandler)
		{
			// Double-checked lock: the outer test skips locking once enabled, and the inner test
			// stops two racing callers from both enabling.
			if (!enabled) {
				lock (enableLock) {
					if (!enabled) {
						WillSetUpCrashHandlers ();
						try {
							EnableCrashReportingUnsafe (crashManager);
							// The exception handlers are added only after a successful enable.
							// After a failure, enabled stays false, so a later Enable call tries
							// again.
							if (enabled) {
								RegisterUncaughtExceptionHandler (crashEventHandler);
							}
						} finally {
							// Runs even if enabling throws, so the saved or Mono handlers are
							// always put back.
							DidSetUpCrashHandlers ();
						}
					}
				} // lock
			}
			return enabled;
		}

		private void EnableCrashReportingUnsafe(MDCrashManager crashManager)
		{
			// error is null on success, which is why Dispose below goes through ?. .
			enabled = crashManager.EnableCrashReportsAndReturnError(out NSError error);
			Console.WriteLine("CrashManager enabled : " + enabled + ", error:" + error);
			error?.Dispose();
		}

		private void RegisterUncaughtExceptionHandler(CrashEventHandler crashEventHandler)
		{
			// Enable reaches this only once, because enabled stays true, so each handler is added
			// a single time.
			AppDomain.CurrentDomain.UnhandledException += (s, args) =>
			{
				crashEventHandler.HandleException(args.ExceptionObject, ExceptionTypeUnhandledException, null);
			};
			TaskScheduler.UnobservedTaskException += (s, args) =>
			{
				crashEventHandler.HandleException(args.Exception, ExceptionTypeUnobservedTask, null);
			};
		}
	}
} 
