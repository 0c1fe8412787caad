/*
 * Translates macOS key codes into Windows keyboard codes using two lookup tables that the static
 * constructor fills once. The first maps Mac key codes to Windows scan codes. The second maps Mac
 * key codes to Windows virtual-key codes, but only for the letters, Return and Delete. Callers
 * check Exists or VirtualKeyCodeExists before calling Get or GetWindowsVirtualKeyCode, because
 * those methods index the dictionaries directly. IsExtended supplies the extended flag sent with
 * each scan code, and that flag is the only thing that tells apart entries sharing a scan-code
 * value, such as the arrow keys and the keypad digits.
 */
using System.Collections.Generic;
using Foundation;

namespace WorkSpacesClient.macOS.InSession.Keyboard {
	public static class MacOSKeyboardMap {
        
		/// <summary>
		/// Keyed by Mac key code, with Windows scan codes as values. Several keys map to the same
		/// value (Control and RightControl both give 0x1D), which Dictionary allows for values but
		/// never for keys.
		/// </summary>
		private static Dictionary<ushort, uint> mapping;
		/// <summary>
		/// Set to 0x100, which matches no MacKeyCodes constant and is not a key in either table, so
		/// Exists and VirtualKeyCodeExists both return false for it.
		/// </summary>
		public static readonly ushort FakeKeyCode;
		/// <summary>
		/// Runs once, before the first use of any static member, and fills both tables. Each Add
		/// throws ArgumentException if its key is already present, so constants that share a value,
		/// such as KeypadPeriod and KeypadDecimal (both 0x41), can appear only once per table. An
		/// exception here makes every later access to the class throw TypeInitializationException.
		/// </summary>
		static MacOSKeyboardMap() {
			FakeKeyCode = 0x100;
			mapping = new Dictionary<ushort, uint>();
			mapping.Add(MacKeyCodes.Escape, WindowsScanCodes.ESC);
			mapping.Add(MacKeyCodes.One, WindowsScanCodes.One);
			mapping.Add(MacKeyCodes.Two, WindowsScanCodes.Two);
			mapping.Add(MacKeyCodes.Three, WindowsScanCodes.Three);
			mapping.Add(MacKeyCodes.Four, WindowsScanCodes.Four);
			mapping.Add(MacKeyCodes.Five, WindowsScanCodes.Five);
			mapping.Add(MacKeyCodes.Six, WindowsScanCodes.Six);
			mapping.Add(MacKeyCodes.Seven, WindowsScanCodes.Seven);
			mapping.Add(MacKeyCodes.Eight, WindowsScanCodes.Eight);
			mapping.Add(MacKeyCodes.Nine, WindowsScanCodes.Nine);
			mapping.Add(MacKeyCodes.Zero, WindowsScanCodes.Zero);
			mapping.Add(MacKeyCodes.Minus, WindowsScanCodes.Minus);
			mapping.Add(MacKeyCodes.Equal, WindowsScanCodes.EqualTo);
			mapping.Add(MacKeyCodes.Delete, WindowsScanCodes.Backspace);
			mapping.Add(MacKeyCodes.Tab, WindowsScanCodes.Tab);
			mapping.Add(MacKeyCodes.Q, WindowsScanCodes.Q);
			mapping.Add(MacKeyCodes.W, WindowsScanCodes.W);
			mapping.Add(MacKeyCodes.E, WindowsScanCodes.E);
			mapping.Add(MacKeyCodes.R, WindowsScanCodes.R);
			mapping.Add(MacKeyCodes.T, WindowsScanCodes.T);
			mapping.Add(MacKeyCodes.Y, WindowsScanCodes.Y);
			mapping.Add(MacKeyCodes.U, WindowsScanCodes.U);
			mapping.Add(MacKeyCodes.I, WindowsScanCodes.I);
			mapping.Add(MacKeyCodes.O, WindowsScanCodes.O);
			mapping.Add(MacKeyCodes.P, WindowsScanCodes.P);
			mapping.Add(MacKeyCodes.LeftBracket, WindowsScanCodes.OpenBracket);
			mapping.Add(MacKeyCodes.RightBracket, WindowsScanCodes.CloseBracket);
			mapping.Add(MacKeyCodes.Return, WindowsScanCodes.Enter);
			// Left-hand modifiers get the plain scan codes (Ctrl 0x1D, LeftShift 0x2A, LeftAlt
			// 0x38). RightControl and RightOption further down reuse 0x1D and 0x38 and differ only
			// by the extended flag, while RightShift has its own 0x36.
			mapping.Add(MacKeyCodes.Control, WindowsScanCodes.Ctrl);
			mapping.Add(MacKeyCodes.A, WindowsScanCodes.A);
			mapping.Add(MacKeyCodes.S, WindowsScanCodes.S);
			mapping.Add(MacKeyCodes.D, WindowsScanCodes.D);
			mapping.Add(MacKeyCodes.F, WindowsScanCodes.F);
			mapping.Add(MacKeyCodes.G, WindowsScanCodes.G);
			mapping.Add(MacKeyCodes.H, WindowsScanCodes.H);
			mapping.Add(MacKeyCodes.J, WindowsScanCodes.J);
			mapping.Add(MacKeyCodes.K, WindowsScanCodes.K);
			mapping.Add(MacKeyCodes.L, WindowsScanCodes.L);
			mapping.Add(MacKeyCodes.Semicolon, WindowsScanCodes.SemiColon);
			mapping.Add(MacKeyCodes.Quote, WindowsScanCodes.Quote);
			mapping.Add(MacKeyCodes.Grave, WindowsScanCodes.Tilde);
			mapping.Add(MacKeyCodes.Shift, WindowsScanCodes.LeftShift);
			mapping.Add(MacKeyCodes.Backslash, WindowsScanCodes.BackSlash);
			mapping.Add(MacKeyCodes.Z, WindowsScanCodes.Z);
			mapping.Add(MacKeyCodes.X, WindowsScanCodes.X);
			mapping.Add(MacKeyCodes.C, WindowsScanCodes.C);
			mapping.Add(MacKeyCodes.V, WindowsScanCodes.V);
			mapping.Add(MacKeyCodes.B, WindowsScanCodes.B);
			mapping.Add(MacKeyCodes.N, WindowsScanCodes.N);
			mapping.Add(MacKeyCodes.M, WindowsScanCodes.M);
			mapping.Add(MacKeyCodes.Comma, WindowsScanCodes.Comma);
			mapping.Add(MacKeyCodes.Period, WindowsScanCodes.Period);
			mapping.Add(MacKeyCodes.Slash, WindowsScanCodes.Slash);
			// Asterix shares key code 0x43 with KeypadMultiply, so this one entry covers both
			// names.
			mapping.Add(MacKeyCodes.Asterix, WindowsScanCodes.Asterix);
			// Key code 0x69 is also the value of MacKeyCodes.F13, so this entry sends that code as
			// PrintScreen (0x37, extended). Adding a separate F13 entry would throw, because the
			// key is already present.
			mapping.Add(MacKeyCodes.PrintScreen, WindowsScanCodes.PrintScreen);
			mapping.Add(MacKeyCodes.Option, WindowsScanCodes.LeftAlt);
			mapping.Add(MacKeyCodes.Space, WindowsScanCodes.Spc);
			mapping.Add(MacKeyCodes.CapsLock, WindowsScanCodes.CapsLock);
			// NumLock shares key code 0x47 with KeypadClear, so that key is sent as the Windows
			// NumLock scan code 0x45, and the sync handler toggles its NumLock state on it.
			mapping.Add(MacKeyCodes.NumLock, WindowsScanCodes.NumLock);
			mapping.Add(MacKeyCodes.F1, WindowsScanCodes.F1);
			mapping.Add(MacKeyCodes.F2, WindowsScanCodes.F2);
			mapping.Add(MacKeyCodes.F3, WindowsScanCodes.F3);
			mapping.Add(MacKeyCodes.F4, WindowsScanCodes.F4);
			mapping.Add(MacKeyCodes.F5, WindowsScanCodes.F5);
			mapping.Add(MacKeyCodes.F6, WindowsScanCodes.F6);
			mapping.Add(MacKeyCodes.F7, WindowsScanCodes.F7);
			mapping.Add(MacKeyCodes.F8, WindowsScanCodes.F8);
			mapping.Add(MacKeyCodes.F9, WindowsScanCodes.F9);
			mapping.Add(MacKeyCodes.F10, WindowsScanCodes.F10);
			mapping.Add(MacKeyCodes.F11, WindowsScanCodes.F11);
			mapping.Add(MacKeyCodes.F12, WindowsScanCodes.F12);
			mapping.Add(MacKeyCodes.F14, WindowsScanCodes.F14);
			mapping.Add(MacKeyCodes.F15, WindowsScanCodes.F15);
			mapping.Add(MacKeyCodes.F16, WindowsScanCodes.F16);
			mapping.Add(MacKeyCodes.F17, WindowsScanCodes.F17);
			mapping.Add(MacKeyCodes.F18, WindowsScanCodes.F18);
			mapping.Add(MacKeyCodes.F19, WindowsScanCodes.F19);
			mapping.Add(MacKeyCodes.F20, WindowsScanCodes.F20);
			// SectionSign goes to EuBackslash (0x56); the UK and German key handlers swap 0x56 and
			// Tilde (0x29) when they are applied.
			mapping.Add(MacKeyCodes.SectionSign, WindowsScanCodes.EuBackslash);
			mapping.Add(MacKeyCodes.KeypadMinus, WindowsScanCodes.KeypadMinus);
			mapping.Add(MacKeyCodes.Keypad4, WindowsScanCodes.Keypad4);
			mapping.Add(MacKeyCodes.Keypad5, WindowsScanCodes.Keypad5);
			mapping.Add(MacKeyCodes.Keypad6, WindowsScanCodes.Keypad6);
			mapping.Add(MacKeyCodes.KeypadPlus, WindowsScanCodes.KeypadPlus);
			mapping.Add(MacKeyCodes.Keypad1, WindowsScanCodes.Keypad1);
			mapping.Add(MacKeyCodes.Keypad2, WindowsScanCodes.Keypad2);
			mapping.Add(MacKeyCodes.Keypad3, WindowsScanCodes.Keypad3);
			mapping.Add(MacKeyCodes.Keypad0, WindowsScanCodes.Keypad0);
			mapping.Add(MacKeyCodes.Keypad7, WindowsScanCodes.Keypad7);
			mapping.Add(MacKeyCodes.Keypad8, WindowsScanCodes.Keypad8);
			mapping.Add(MacKeyCodes.Keypad9, WindowsScanCodes.Keypad9);
			mapping.Add(MacKeyCodes.KeypadPeriod, WindowsScanCodes.KeypadPeriod);
			mapping.Add(MacKeyCodes.JP_Backslash, WindowsScanCodes.JP_Backslash);
			mapping.Add(MacKeyCodes.JP_Yen, WindowsScanCodes.JP_Yen);
			// JP_Eisu is sent as 0x29, the same value as Tilde, so any remapping that matches on
			// 0x29 treats both keys alike.
			mapping.Add(MacKeyCodes.JP_Eisu, WindowsScanCodes.JP_Hankaku_Zenkaku);
			mapping.Add(MacKeyCodes.JP_Kana, WindowsScanCodes.JP_Hiragana);
			// Entries for the 0x1xx codes that MacOSKeyboardSyncHandler substitutes for keypad
			// keys while its NumLock state is off. They yield navigation scan codes whose values
			// equal the keypad ones (Left 0x4B is Keypad4 0x4B), and IsExtended returns false for
			// them. Example: Keypad8 0x5B becomes 0x15B, which maps to Up 0x48, not extended.
			mapping.Add(MacKeyCodes.Keypad4NumLockOff, WindowsScanCodes.Left);
			// Keypad5 keeps scan code 0x4C whether NumLock is on or off.
			mapping.Add(MacKeyCodes.Keypad5NumLockOff, WindowsScanCodes.Keypad5);
			mapping.Add(MacKeyCodes.Keypad6NumLockOff, WindowsScanCodes.Right);
			mapping.Add(MacKeyCodes.Keypad1NumLockOff, WindowsScanCodes.End);
			mapping.Add(MacKeyCodes.Keypad2NumLockOff, WindowsScanCodes.Down);
			mapping.Add(MacKeyCodes.Keypad3NumLockOff, WindowsScanCodes.PageDown);
			mapping.Add(MacKeyCodes.Keypad0NumLockOff, WindowsScanCodes.Insert);
			mapping.Add(MacKeyCodes.Keypad7NumLockOff, WindowsScanCodes.Home);
			mapping.Add(MacKeyCodes.Keypad8NumLockOff, WindowsScanCodes.Up);
			mapping.Add(MacKeyCodes.Keypad9NumLockOff, WindowsScanCodes.PageUp);
			mapping.Add(MacKeyCodes.KeypadPeriodNumLockOff, WindowsScanCodes.Delete);
			// KeypadEquals sends the main-row EqualTo scan code 0x0D, not extended, so neither
			// scan code nor flag distinguishes it from the main-row Equal key.
			mapping.Add(MacKeyCodes.KeypadEquals, WindowsScanCodes.EqualTo);
			// The arrow keys reuse the values of Keypad8, Keypad2, Keypad4 and Keypad6 (0x48,
			// 0x50, 0x4B, 0x4D). IsExtended returns true for them, which is their only difference
			// from the keypad entries.
			mapping.Add(MacKeyCodes.UpArrow, WindowsScanCodes.Up);
			mapping.Add(MacKeyCodes.DownArrow, WindowsScanCodes.Down);
			mapping.Add(MacKeyCodes.LeftArrow, WindowsScanCodes.Left);
			mapping.Add(MacKeyCodes.RightArrow, WindowsScanCodes.Right);
			mapping.Add(MacKeyCodes.RightShift, WindowsScanCodes.RightShift);
			mapping.Add(MacKeyCodes.RightControl, WindowsScanCodes.RightControl); //This is the windows right control
			mapping.Add(MacKeyCodes.RightOption, WindowsScanCodes.RightAlt);
			mapping.Add(MacKeyCodes.RightCommand, WindowsScanCodes.RightWin);
			// Both Command keys become Windows keys (LeftWin 0x5B, RightWin 0x5C), and IsExtended
			// marks both.
			mapping.Add(MacKeyCodes.Command, WindowsScanCodes.LeftWin); //From RDP client code in windows client and rdp spec
			mapping.Add(MacKeyCodes.Insert, WindowsScanCodes.Insert); //Extened with 0xe0 
			mapping.Add(MacKeyCodes.Home, WindowsScanCodes.Home); //Extended with 0xe0
			// PageUp, PageDown and End, like Insert, Home and ForwardDelete, reuse keypad values
			// (0x49, 0x51, 0x4F), and IsExtended marks all of them.
			mapping.Add(MacKeyCodes.PageUp, WindowsScanCodes.PageUp);
			mapping.Add(MacKeyCodes.PageDown, WindowsScanCodes.PageDown);
			mapping.Add(MacKeyCodes.End, WindowsScanCodes.End);
			mapping.Add(MacKeyCodes.ForwardDelete, WindowsScanCodes.Delete);//Extended with 0xe0
			mapping.Add(MacKeyCodes.KeypadDivide, WindowsScanCodes.Divide); //Extended
			// RightEnter and Divide equal Enter 0x1C and Slash 0x35, so only the extended flag
			// tells KeypadEnter and KeypadDivide apart from Return and Slash.
			mapping.Add(MacKeyCodes.KeypadEnter, WindowsScanCodes.RightEnter); //Extended
			mapping.Add(MacKeyCodes.Apps, WindowsScanCodes.Apps);

			// Only the 26 letters plus Return and Delete get entries here, so VirtualKeyCodeExists
			// is false for every other key, digits and modifiers included.
			keyCodeMapping = new Dictionary<ushort, uint>();
			keyCodeMapping.Add(MacKeyCodes.A, WindowsVirtualKeyCodes.A);
			keyCodeMapping.Add(MacKeyCodes.B, WindowsVirtualKeyCodes.B);
			keyCodeMapping.Add(MacKeyCodes.C, WindowsVirtualKeyCodes.C);
			keyCodeMapping.Add(MacKeyCodes.D, WindowsVirtualKeyCodes.D);
			keyCodeMapping.Add(MacKeyCodes.E, WindowsVirtualKeyCodes.E);
			keyCodeMapping.Add(MacKeyCodes.F, WindowsVirtualKeyCodes.F);
			keyCodeMapping.Add(MacKeyCodes.G, WindowsVirtualKeyCodes.G);
			keyCodeMapping.Add(MacKeyCodes.H, WindowsVirtualKeyCodes.H);
			keyCodeMapping.Add(MacKeyCodes.I, WindowsVirtualKeyCodes.I);
			keyCodeMapping.Add(MacKeyCodes.J, WindowsVirtualKeyCodes.J);
			keyCodeMapping.Add(MacKeyCodes.K, WindowsVirtualKeyCodes.K);
			keyCodeMapping.Add(MacKeyCodes.L, WindowsVirtualKeyCodes.L);
			keyCodeMapping.Add(MacKeyCodes.M, WindowsVirtualKeyCodes.M);
			keyCodeMapping.Add(MacKeyCodes.N, WindowsVirtualKeyCodes.N);
			keyCodeMapping.Add(MacKeyCodes.O, WindowsVirtualKeyCodes.O);
			keyCodeMapping.Add(MacKeyCodes.P, WindowsVirtualKeyCodes.P);
			keyCodeMapping.Add(MacKeyCodes.Q, WindowsVirtualKeyCodes.Q);
			keyCodeMapping.Add(MacKeyCodes.R, WindowsVirtualKeyCodes.R);
			keyCodeMapping.Add(MacKeyCodes.S, WindowsVirtualKeyCodes.S);
			keyCodeMapping.Add(MacKeyCodes.T, WindowsVirtualKeyCodes.T);
			keyCodeMapping.Add(MacKeyCodes.U, WindowsVirtualKeyCodes.U);
			keyCodeMapping.Add(MacKeyCodes.V, WindowsVirtualKeyCodes.V);
			keyCodeMapping.Add(MacKeyCodes.W, WindowsVirtualKeyCodes.W);
			keyCodeMapping.Add(MacKeyCodes.X, WindowsVirtualKeyCodes.X);
			keyCodeMapping.Add(MacKeyCodes.Y, WindowsVirtualKeyCodes.Y);
			keyCodeMapping.Add(MacKeyCodes.Z, WindowsVirtualKeyCodes.Z);
			keyCodeMapping.Add(MacKeyCodes.Return, WindowsVirtualKeyCodes.Enter);
			// Mac Delete (0x33) maps to Backspace in both tables: scan code 0x0E above and
			// virtual-key 0x08 here.
			keyCodeMapping.Add(MacKeyCodes.Delete, WindowsVirtualKeyCodes.Backspace);
		}

		/// <summary>
		/// Decides the flag from the Mac key code, not from the scan code, so two keys with the
		/// same scan code can get different answers. Only the listed codes return true; the
		/// NumLockOff keypad codes, Shift, RightShift and every code without a map entry return
		/// false.
		/// </summary>
		public static bool IsExtended(ushort keycode) {
			switch (keycode) {
				case MacKeyCodes.RightCommand:
				case MacKeyCodes.Command:
				case MacKeyCodes.RightOption:
				case MacKeyCodes.RightControl:
				case MacKeyCodes.KeypadEnter:
				case MacKeyCodes.PrintScreen:  //this is from windows inSession code. 
				case MacKeyCodes.ForwardDelete:
				case MacKeyCodes.End:
				case MacKeyCodes.PageUp:
				case MacKeyCodes.PageDown:
				case MacKeyCodes.LeftArrow:
				case MacKeyCodes.RightArrow:
				case MacKeyCodes.DownArrow:
				case MacKeyCodes.UpArrow:
				case MacKeyCodes.KeypadDivide:
				case MacKeyCodes.Home:
				case MacKeyCodes.Insert:
				case MacKeyCodes.Apps:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The guard to call before Get. It is true only for codes added in the static constructor,
		/// such as 0x15B from the NumLock remap, and false for codes such as VolumeUp (0x48),
		/// Function (0x3F) or FakeKeyCode.
		/// </summary>
		public static bool Exists(ushort macKeyCode) {
			return mapping.ContainsKey(macKeyCode);
		}

		/// <summary>
		/// Indexes the dictionary directly, so a code without an entry throws KeyNotFoundException
		/// instead of returning a default.
		/// </summary>
		public static uint Get(ushort macKeyCode) {
			return mapping[macKeyCode];
		}

		#region Windows Virtual Key Codes
		/// <summary>
		/// Maps Mac key codes to Windows virtual-key codes; the static constructor fills it
		/// together with mapping.
		/// </summary>
		private static Dictionary<ushort, uint> keyCodeMapping;

		/// <summary>
		/// Same guard-then-fetch pairing as Exists and Get: GetWindowsVirtualKeyCode throws
		/// KeyNotFoundException for any code this method rejects.
		/// </summary>
		public static bool VirtualKeyCodeExists(ushort macKeyCode) {
			return keyCodeMapping.ContainsKey(macKeyCode);
		}

		public static uint GetWindowsVirtualKeyCode(ushort macKeyCode) {
			return keyCodeMapping[macKeyCode];
		}

		/// <summary>
		/// These are plain static fields rather than constants. The static constructor copies their
		/// uint values into keyCodeMapping, so reassigning a field afterwards does not change the
		/// table. A to Z are 0x41 to 0x5A, the uppercase ASCII letter codes.
		/// </summary>
		public static class WindowsVirtualKeyCodes {
			public static uint A = 0x41;
			public static uint B = 0x42;
			public static uint C = 0x43;
			public static uint D = 0x44;
			public static uint E = 0x45;
			public static uint F = 0x46;
			public static uint G = 0x47;
			public static uint H = 0x48;
			public static uint I = 0x49;
			public static uint J = 0x4A;
			public static uint K = 0x4B;
			public static uint L = 0x4C;
			public static uint M = 0x4D;
			public static uint N = 0x4E;
			public static uint O = 0x4F;
			public static uint P = 0x50;
			public static uint Q = 0x51;
			public static uint R = 0x52;
			public static uint S = 0x53;
			public static uint T = 0x54;
			public static uint U = 0x55;
			public static uint V = 0x56;
			public static uint W = 0x57;
			public static uint X = 0x58;
			public static uint Y = 0x59;
			public static uint Z = 0x5A;
			public static uint Enter = 0x0D;
			public static uint Delete = 0x2E;
			public static uint Backspace = 0x08;
		}

		#endregion

		#region macOS Key Codes
		/// <summary>
		/// Mac key codes used as keys of both tables and as case labels in IsExtended and in the
		/// sync handler's NumLock remap. Because they are const they can serve as labels, but two
		/// names with one value, such as KeypadPeriod and KeypadDecimal, cannot both be labels in
		/// one switch.
		/// </summary>
		public static class MacKeyCodes {
			public const ushort Zero = 0x1D;
			public const ushort One = 0x12;
			public const ushort Two = 0x13;
			public const ushort Three = 0x14;
			public const ushort Four = 0x15;
			public const ushort Five = 0x17;
			public const ushort Six = 0x16;
			public const ushort Seven = 0x1A;
			public const ushort Eight = 0x1C;
			public const ushort Nine = 0x19;
			public const ushort A = 0x00;
			public const ushort B = 0x0B;
			public const ushort C = 0x08;
			public const ushort D = 0x02;
			public const ushort E = 0x0E;
			public const ushort F = 0x03;
			public const ushort G = 0x05;
			public const ushort H = 0x04;
			public const ushort I = 0x22;
			public const ushort J = 0x26;
			public const ushort K = 0x28;
			public const ushort L = 0x25;
			public const ushort M = 0x2E;
			public const ushort N = 0x2D;
			public const ushort O = 0x1F;
			public const ushort P = 0x23;
			public const ushort Q = 0x0C;
			public const ushort R = 0x0F;
			public const ushort S = 0x01;
			public const ushort T = 0x11;
			public const ushort U = 0x20;
			public const ushort V = 0x09;
			public const ushort W = 0x0D;
			public const ushort X = 0x07;
			public const ushort Y = 0x10;
			public const ushort Z = 0x06;
			public const ushort SectionSign = 0x0A;
			public const ushort Grave = 0x32;
			public const ushort Minus = 0x1B;
			public const ushort Equal = 0x18;
			public const ushort LeftBracket = 0x21;
			public const ushort RightBracket = 0x1E;
			public const ushort Semicolon = 0x29;
			public const ushort Quote = 0x27;
			public const ushort Comma = 0x2B;
			public const ushort Period = 0x2F;
			public const ushort Slash = 0x2C;
			public const ushort Backslash = 0x2A;
			public const ushort Keypad0 = 0x52;
			public const ushort Keypad1 = 0x53;
			public const ushort Keypad2 = 0x54;
			public const ushort Keypad3 = 0x55;
			public const ushort Keypad4 = 0x56;
			public const ushort Keypad5 = 0x57;
			public const ushort Keypad6 = 0x58;
			public const ushort Keypad7 = 0x59;
			public const ushort Keypad8 = 0x5B;
			public const ushort Keypad9 = 0x5C;
			public const ushort JP_Yen = 0x5D;
			public const ushort JP_Backslash = 0x5E;
			public const ushort JP_Eisu = 0x66;
			public const ushort JP_Kana = 0x68;
			public const ushort KeypadPeriod = 0x41;
			/// <summary>
			/// Each is the keypad code plus 0x100 (Keypad0 0x52 becomes 0x152, KeypadPeriod 0x41
			/// becomes 0x141). These are the values MacOSKeyboardSyncHandler substitutes while
			/// NumLock is off, and the offset keeps them clear of every other constant here.
			/// </summary>
			public const ushort Keypad0NumLockOff = 0x152;
			public const ushort Keypad1NumLockOff = 0x153;
			public const ushort Keypad2NumLockOff = 0x154;
			public const ushort Keypad3NumLockOff = 0x155;
			public const ushort Keypad4NumLockOff = 0x156;
			public const ushort Keypad5NumLockOff = 0x157;
			public const ushort Keypad6NumLockOff = 0x158;
			public const ushort Keypad7NumLockOff = 0x159;
			public const ushort Keypad8NumLockOff = 0x15B;
			public const ushort Keypad9NumLockOff = 0x15C;
			public const ushort KeypadPeriodNumLockOff = 0x141;
			public const ushort KeypadDecimal = 0x41;
			public const ushort KeypadMultiply = 0x43;
			public const ushort KeypadPlus = 0x45;
			public const ushort KeypadDivide = 0x4B;
			public const ushort KeypadMinus = 0x4E;
			public const ushort KeypadEquals = 0x51;
			public const ushort KeypadClear = 0x47;
			public const ushort KeypadEnter = 0x4C;
			public const ushort Space = 0x31;
			public const ushort Return = 0x24;
			public const ushort Tab = 0x30;
			public const ushort Delete = 0x33;
			public const ushort ForwardDelete = 0x75;
			public const ushort Linefeed = 0x34;
			public const ushort Escape = 0x35;
			public const ushort RightCommand = 0x36;
			public const ushort Command = 0x37;
			public const ushort Shift = 0x38;
			public const ushort CapsLock = 0x39;
			public const ushort Option = 0x3A;
			public const ushort Control = 0x3B;
			/// <summary>
			/// Aliases with the same values as Option and Control, so they hit the same table
			/// entries.
			/// </summary>
			public const ushort LeftAlt = Option;
			public const ushort LeftControl = Control;
			public const ushort RightShift = 0x3C;
			public const ushort RightOption = 0x3D;
			public const ushort RightControl = 0x3E;
			public const ushort Function = 0x3F;
			public const ushort Asterix = 0x43;
			public const ushort NumLock = 0x47;
			public const ushort F1 = 0x7A;
			public const ushort F2 = 0x78;
			public const ushort F3 = 0x63;
			public const ushort F4 = 0x76;
			public const ushort F5 = 0x60;
			public const ushort F6 = 0x61;
			public const ushort F7 = 0x62;
			public const ushort F8 = 0x64;
			public const ushort F9 = 0x65;
			public const ushort F10 = 0x6D;
			public const ushort F11 = 0x67;
			public const ushort F12 = 0x6F;
			public const ushort F13 = 0x69;
			public const ushort F14 = 0x6B;
			public const ushort F15 = 0x71;
			public const ushort F16 = 0x6A;
			public const ushort F17 = 0x40;
			public const ushort F18 = 0x4F;
			public const ushort F19 = 0x50;
			public const ushort F20 = 0x5A;
			public const ushort VolumeUp = 0x48;
			public const ushort VolumeDown = 0x49;
			public const ushort Mute = 0x4A;
			public const ushort Apps = 0x6E;
			public const ushort Insert = 0x72;
			public const ushort Home = 0x73;
			public const ushort End = 0x77;
			public const ushort PageUp = 0x74;
			public const ushort PageDown = 0x79;
			public const ushort LeftArrow = 0x7B;
			public const ushort RightArrow = 0x7C;
			public const ushort DownArrow = 0x7D;
			public const ushort UpArrow = 0x7E;
			public const ushort PrintScreen = 0x69;
		}
		#endregion

		#region Windows Scan Codes
		/// <summary>
		/// Scan-code values passed to the protocol adapter along with the extended flag from
		/// IsExtended. Many share a value: the navigation keys equal keypad digits, RightControl
		/// equals Ctrl and RightAlt equals LeftAlt, so a value alone does not identify a key.
		/// </summary>
		public static class WindowsScanCodes {
			public const uint ESC = 0x01;
			public const uint One = 0x02;
			public const uint Two = 0x03;
			public const uint Three = 0x04;
			public const uint Four = 0x05;
			public const uint Five = 0x06;
			public const uint Six = 0x07;
			public const uint Seven = 0x08;
			public const uint Eight = 0x09;
			public const uint Nine = 0x0A;
			public const uint Zero = 0x0B;
			public const uint Minus = 0x0C;
			public const uint EqualTo = 0x0D;
			public const uint Backspace = 0x0E;
			public const uint Tab = 0x0F;
			public const uint Q = 0x10;
			public const uint W = 0x11;
			public const uint E = 0x12;
			public const uint R = 0x13;
			public const uint T = 0x14;
			public const uint Y = 0x15;
			public const uint U = 0x16;
			public const uint I = 0x17;
			public const uint O = 0x18;
			public const uint P = 0x19;
			public const uint OpenBracket = 0x1A;
			public const uint CloseBracket = 0x1B;
			public const uint Enter = 0x1C;
			public const uint Ctrl = 0x1D;
			public const uint A = 0x1E;
			public const uint S = 0x1F;
			public const uint D = 0x20;
			public const uint F = 0x21;
			public const uint G = 0x22;
			public const uint H = 0x23;
			public const uint J = 0x24;
			public const uint K = 0x25;
			public const uint L = 0x26;
			public const uint SemiColon = 0x27;
			public const uint Quote = 0x28;
			public const uint Tilde = 0x29;
			public const uint LeftShift = 0x2A;
			public const uint BackSlash = 0x2B;
			public const uint Z = 0x2C;
			public const uint X = 0x2D;
			public const uint C = 0x2E;
			public const uint V = 0x2F;
			public const uint B = 0x30;
			public const uint N = 0x31;
			public const uint M = 0x32;
			public const uint Comma = 0x33;
			public const uint Period = 0x34;
			public const uint Slash = 0x35;
			public const uint Asterix = 0x37;
			public const uint LeftAlt = 0x38;
			public const uint Spc = 0x39;
			public const uint CapsLock = 0x3a;
			public const uint F1 = 0x3b;
			public const uint F2 = 0x3c;
			public const uint F3 = 0x3d;
			public const uint F4 = 0x3e;
			public const uint F5 = 0x3f;
			public const uint F6 = 0x40;
			public const uint F7 = 0x41;
			public const uint F8 = 0x42;
			public const uint F9 = 0x43;
			public const uint F10 = 0x44;
			public const uint NumLock = 0x45;
			public const uint ScrollLock = 0x46;
			public const uint KeypadMinus = 0x4A;
			public const uint Keypad4 = 0x4B;
			public const uint Keypad5 = 0x4C;
			public const uint Keypad6 = 0x4D;
			public const uint KeypadPlus = 0x4E;
			public const uint Keypad1 = 0x4F;
			public const uint Keypad2 = 0x50;
			public const uint Keypad3 = 0x51;
			public const uint Keypad0 = 0x52;
			public const uint Keypad7 = 0x47;
			public const uint Keypad8 = 0x48;
			public const uint Keypad9 = 0x49;
			public const uint KeypadPeriod = 0x53;
			public const uint EuBackslash = 0x56;
			public const uint F11 = 0x57;
			public const uint F12 = 0x58;
			public const uint F14 = 0x65;
			public const uint F15 = 0x66;
			public const uint F16 = 0x67;
			public const uint F17 = 0x68;
			public const uint F18 = 0x69;
			public const uint F19 = 0x6a;
			public const uint F20 = 0x6b;
			public const uint RightShift = 0x36;
			/// <summary>
			/// 0x01 &lt;&lt; 8 evaluates to 0x100, which is above every other value in this class.
			/// </summary>
			public const uint Pause = 0x01 << 8;
			public const uint Up = 0x48;
			public const uint Down = 0x50;
			public const uint Left = 0x4B;
			public const uint Right = 0x4D;
			public const uint RightControl = 0x1D;
			public const uint RightAlt = 0x38;
			public const uint LeftWin = 0x5B;
			public const uint RightWin = 0x5C;
			public const uint Apps = 0x5D;
			/// <summary>
			/// Insert, Home, PageUp, Delete, End and PageDown equal Keypad0, Keypad7, Keypad9,
			/// KeypadPeriod, Keypad1 and Keypad3; only the extended flag distinguishes them.
			/// </summary>
			public const uint Insert = 0x52;
			public const uint Home = 0x47;
			public const uint PageUp = 0x49;
			public const uint Delete = 0x53;
			public const uint End = 0x4F;
			public const uint PageDown = 0x51;
			/// <summary>
			/// PrintScreen equals Asterix (0x37), Divide equals Slash (0x35) and RightEnter equals
			/// Enter (0x1C).
			/// </summary>
			public const uint PrintScreen = 0x37;
			public const uint Divide = 0x35;
			public const uint RightEnter = 0x1C;
			public const uint JP_Yen = 0x7D;
			public const uint JP_Backslash = 0x73;
			public const uint JP_Hankaku_Zenkaku = 0x29;
			public const uint JP_Hiragana = 0x70;
		}
		#endregion
	}
}
