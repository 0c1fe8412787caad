/*
 * Turns a .NET exception, plus optional string metadata, into a native error record on the
 * MDCrashManager. A null exception is logged and dropped. Otherwise the exception text and a
 * dictionary holding the metadata and the exception type are passed to RecordNativeError.
 */
using System;
using System.Collections.Generic;
using Foundation;

namespace CrashManager
{
    internal class CrashEventHandler
    {
		private readonly MDCrashManager crashManager;
		private readonly NSString ErrorDomain = new NSString("errorDomain");
		private readonly NSString CrashTypeWindows = new NSString("windows_app_crash");

		public CrashEventHandler (MDCrashManager mdCrashManager)
		{
			crashManager = mdCrashManager;
		}
        
        internal void HandleException(object exception, NSString exceptionType, IDictionary<string, string> crashMetadata)
		{
			Console.WriteLine("Recording " + exceptionType);

			if (exception != null)
			{
				string exceptionString = exception.ToString().Replace("%", "%%");

				using (var crashDictionary = new NSMutableDictionary<NSString, NSString>())
				{
					if (crashMetadata != null)
					{
						foreach (var key in crashMetadata.Keys)
						{
							crashDictionary.Add(new NSString(key), new NSString(crashMetadata[key]));
						}
					}

					// Added after the caller's metadata, so an errorDomain key supplied by the
					// caller is replaced by the exception type.
					crashDictionary.Add(ErrorDomain, exceptionType);

					crashManager.RecordNativeError(exceptionString, crashDictionary, CrashTypeWindows);
                }
			}
			else
			{
				Console.WriteLine("Invalid exception passed. Ignoring.");
			}
		}
    }
}
