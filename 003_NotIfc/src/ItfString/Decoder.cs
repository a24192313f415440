/*
 * Decodes an escaped text string into a .NET string in one left-to-right pass. Convert copies
 * plain characters, collapses doubled apostrophes and doubled backslashes, and passes each
 * backslash directive to a helper. \P selects an ISO 8859 code page for later \S characters, \S
 * emits one upper-half character, and \X emits one hex byte or a run of 4- or 8-digit hex code
 * units ended by \X0\. Each helper returns how many characters past the directive's backslash it
 * consumed, and the loop's own increment steps over the last of them. The selected encoding is the
 * only state carried between directives, and every malformed sequence raises FormatException with
 * its position.
 */
using System;
using System.Text;

namespace NotIfc.ItfString
{
	public static class Decoder
	{
		public static string Convert(string str)
		{
			// Null means no \P directive yet, or \PA\, and \S then adds 128 straight to the
			// character code. A \P directive replaces it for all later \S in this call only.
			Encoding encoding = null;

			int index = 0;
			// Inclusive last index; an empty input gives -1, so the loop never runs and an empty
			// string is returned.
			int end = str.Length - 1;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = index; i <= end; i++) {
				var c = str[i];
				if (c == '\'') {
					// A lone apostrophe, including one as the last character, is rejected; only
					// the doubled form '' stands for one apostrophe.
					if (((i + 1) > end) || (str[i + 1] != '\'')) {
						throw new FormatException(string.Format("Malformed string, \"'\" not followed by \"'\" at position {0}", i));
					}
					sb.Append('\'');
					// Skips the second apostrophe; the for-loop increment then moves past it.
					i++;
				}
				else if (c == '\\') {
					if ((i + 1) > end) {
						throw new FormatException(string.Format("Malformed string, \"\\\" not followed by legal character at position {0}", i));
					}
					switch (str[i + 1]) {
						case '\\':
							sb.Append('\\');
							i++;
							break;
						case 'S': {
							// Uses whatever encoding the latest \P set, so \P has to come before
							// the \S it should affect.
							i += DecodeItfStringPage(str, i, end, sb, encoding);
						}
						break;
						case 'P': {
							// Replaces encoding through out; e.g. \PB\ returns 3, so i lands on
							// the closing backslash and the loop increment passes it.
							i += DecodeItfStringAlphabet(str, i, end, out encoding);
						}
						break;
						case 'X': {
							i += DecodeItfStringExtendedOrArbitary(str, i, end, sb);
						}
						break;
						default:
							throw new FormatException(string.Format("Malformed string, \"\\\" followed by illegal character at position {0}", i));
					}
				}
				else {
					sb.Append(c);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Appends a single character using a different encoding
		/// </summary>
		private static int DecodeItfStringPage(string str, int i, int end, System.Text.StringBuilder sb, Encoding encoding)
		{
			// Needs the four characters \S\k: for i = 0 in "\S\D", end is 3, so i + 3 == end
			// passes and k is 'D'.
			if (((i + 3) > end) || (str[i + 2] != '\\')) {
				throw new FormatException(string.Format("Malformed string, \"\\S\" not followed by legal character at position {0}", i));
			}
			var k = str[i + 3];

			// The accepted characters are exactly printable ASCII from space to tilde, so k + 128
			// lies in 0xA0..0xFE.
			if (k != ' ' && ((k < '0') || (k > '9')) && (k < 'a' || k > 'z') && (k < 'A' || k > 'Z') && k != '_' && k != '!' && k != '"' && k != '*' && k != '$' && k != '%' && k != '&' && k != '.' && k != '#' && k != '+' && k != ',' && k != '-' && k != '(' && k != ')' && k != '?' && k != '/' && k != ':' && k != ';' && k != '<' && k != '=' && k != '>' && k != '@' && k != '[' && k != ']' && k != '{' && k != '|' && k != '}' && k != '^' && k != '`' && k != '~' && k != '\\' && k != '\'') {
				throw new FormatException(string.Format("Malformed string, \"\\S\" not followed by legal character at position {0}", i));
			}

			if (encoding == null) {
				// With no code page selected the result is that code point itself, e.g. 'D' (0x44)
				// gives U+00C4.
				sb.Append((char)(k + 128));
			}
			else {
				// Otherwise the raised byte is decoded through the selected ISO 8859 code page, so
				// the same \S\D can yield a different character after \PB\.
				byte[] buffer = new byte[] { (byte)(k + 128) };
				sb.Append(encoding.GetString(buffer));
			}
			// An apostrophe is written doubled in a string, after \S\ too, so \S\'' uses both.
			return k == '\'' && i + 4 <= end && str[i + 4] == '\'' ? 4 : 3;
		}

		/// <summary>
		/// Sets the encoding to use for the following character using the ISO 8859 encodings
		/// </summary>
		private static int DecodeItfStringAlphabet(string str, int i, int end, out Encoding encoding)
		{
			// Expects \P, one letter, then a backslash, four characters from i.
			if (((i + 3) > end) || (str[i + 3] != '\\')) {
				throw new FormatException(string.Format("Malformed string, \"\\P\" not followed by legal character at position {0}", i));
			}
			char k = str[i + 2];
			if (((k < 'A') || (k > 'I'))) {
				throw new FormatException(string.Format("Malformed string, \"\\P\" not followed by legal character at position {0}", i));
			}

			// Letters A..I map to pages 0..8.
			int page = k - 'A';

			if (page == 0) {
				encoding = null; // default
			}
			else {
				var cp = 28591 + page;
				encoding = CodePagesEncodingProvider.Instance.GetEncoding(cp);
			}
			return 3;
		}

		/// <summary>
		/// Appends a string encoded using the UCS-2, UCS-4 or arbitary encoding format
		/// </summary>
		private static int DecodeItfStringExtendedOrArbitary(string str, int i, int end, System.Text.StringBuilder sb)
		{
			// Every \X form is at least five characters (\X\hh, or \X2\ or \X4\ plus one hex
			// digit), so this one length check guards all three branches.
			if ((i + 4) > end) {
				throw new FormatException(string.Format("Malformed string, \"\\X\" not followed by legal character at position {0}", i));
			}

			char ch = str[i + 2];
			if (ch == '\\') {
				// extended
				if (!TryFromHex(str[i + 3], out byte a) || !TryFromHex(str[i + 4], out byte b)) {
					throw new FormatException(string.Format("Malformed string, \"\\X\\\" not followed by legal character at position {0}", i));
				}
				// Two hex digits form one byte taken as a code point 0..255, e.g. \X\C4 gives
				// U+00C4; returning 4 lets the loop pass the last digit.
				byte value = (byte)(a * 16 + b);
				sb.Append((char)value);
				return 4;
			}
			else if (ch == '2') {
				if (str[i + 3] != '\\') {
					throw new FormatException(string.Format("Malformed string, \"\\X2\" not followed by legal character at position {0}", i));
				}
				// UCS-2
				// sequence consists of  \X2\ then 1 to N (4 hexfig) characters, then \X0\
				// where '\X2\' has already been tested for above
				int s = i + 4;

				// loop on groups of chars
				do {
					// Each group needs four hex digits at s..s+3, and at least one group is
					// required by the do-while.
					if ((s + 3) > end) {
						throw new FormatException(string.Format("Malformed string, \"\\X2\" not followed by legal sequence of characters at position {0}", s));
					}
					if (!TryFromHex(str[s + 0], out byte a) || !TryFromHex(str[s + 1], out byte b) || !TryFromHex(str[s + 2], out byte c) || !TryFromHex(str[s + 3], out byte d)) {
						throw new FormatException(string.Format("Malformed string, \"\\X2\\\" not followed by legal character at position {0}", s));
					}
					// Builds one UTF-16 code unit from four nibbles, e.g. 00E9 gives U+00E9.
					char value = unchecked((char)(a << 12 | b << 8 | c << 4 | d));

					sb.Append(value);
					s += 4; // skip past the char
					// After a group there must still be room for either another group or the
					// four-character \X0\ terminator.
					if ((s + 3) > end) {
						throw new FormatException(string.Format("Malformed string, \"\\X2\" not followed by legal sequence of characters at position {0}", s));
					}
				} while (str[s] != '\\');

				// check terminator
				if (str[s + 1] == 'X' && str[s + 2] == '0' && str[s + 3] == '\\') {
					// Moves s to the terminator's closing backslash; for "\X2\00C4\X0\" at i = 0,
					// s goes 4, 8, then 11, and 11 is returned.
					s += 3;
					return s - i;
				}
				throw new FormatException(string.Format("Malformed string, \"\\X2\" not followed by legal sequence of characters at position {0}", s));
			}
			else if (ch == '4') {
				if (str[i + 3] != '\\') {
					throw new FormatException(string.Format("Malformed string, \"\\X4\" not followed by legal character at position {0}", i));
				}
				// UCS-4
				int s = i + 4;

				do {
					// A UCS-4 group is eight hex digits: the first four form the high 16 bits, the
					// next four the low 16 bits, e.g. 0001F600 gives 0x1F600.
					if ((s + 7) > end) {
						throw new FormatException(string.Format("Malformed string, \"\\X4\" not followed by legal sequence of characters at position {0}", s));
					}
					int value;
					if (!TryFromHex(str[s + 0], out byte a) || !TryFromHex(str[s + 1], out byte b) || !TryFromHex(str[s + 2], out byte c) || !TryFromHex(str[s + 3], out byte d)) {
						throw new FormatException(string.Format("Malformed string, \"\\X4\\\" not followed by legal character at position {0}", s));
					}
					value = a << 12 | b << 8 | c << 4 | d;

					value <<= 16;
					s += 4; // skip past the char
							// the second UCS-2

					if (!TryFromHex(str[s + 0], out a) || !TryFromHex(str[s + 1], out b) || !TryFromHex(str[s + 2], out c) || !TryFromHex(str[s + 3], out d)) {
						throw new FormatException(string.Format("Malformed string, \"\\X4\\\" not followed by legal character at position {0}", s));
					}
					value |= (a << 12) | (b << 8) | (c << 4) | d;

					s += 4; // skip past the char

					// ConvertFromUtf32 appends a surrogate pair above 0xFFFF and throws
					// ArgumentOutOfRangeException for values past 0x10FFFF or in the surrogate
					// range.
					sb.Append(char.ConvertFromUtf32(value));
					if ((s + 3) > end) {
						throw new FormatException(string.Format("Malformed string, \"\\X4\" not followed by legal sequence of characters at position {0}", s));
					}
				}
				while (str[s] != '\\');

				// check terminator
				if (str[s + 1] == 'X' && str[s + 2] == '0' && str[s + 3] == '\\') {
					s += 3;
					return s - i;
				}
				throw new FormatException(string.Format("Malformed string, \"\\X4\" not followed by legal sequence of characters at position {0}", s));
			}

			throw new FormatException(string.Format("Malformed string, \"\\X\" not followed by legal character at position {0}", i));
		}

		/// <summary>
		/// Accepts upper- and lower-case hex digits; on failure value is 0 and false is returned,
		/// which every caller turns into a FormatException.
		/// </summary>
		private static bool TryFromHex(char ch, out byte value)
		{
			if (ch >= '0' && ch <= '9') {
				value = unchecked((byte)(ch - '0'));
				return true;
			}
			if (ch >= 'A' && ch <= 'F') {
				value = unchecked((byte)(0xA + (ch - 'A')));
				return true;
			}
			if (ch >= 'a' && ch <= 'f') {
				value = unchecked((byte)(0xA + (ch - 'a')));
				return true;
			}
			value = unchecked((byte)0);
			return false;
		}
	}
}
