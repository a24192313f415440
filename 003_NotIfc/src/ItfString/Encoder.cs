/*
 * Encodes a .NET string as ASCII text in which apostrophes, backslashes, control characters and
 * non-ASCII characters are written as backslash escape sequences. Convert first asks IsSimple
 * whether the whole input is printable ASCII other than backslash and apostrophe, and if so it
 * returns the input unchanged. Otherwise it walks the UTF-16 code units once. A CodeRegion tracks
 * which hex block, if any, is open, and SwitchRegion opens, switches or closes blocks in the
 * shared StringBuilder before each character is written. A final call closes any block still open.
 */
using System;
using System.Text;
using System.Linq;

namespace NotIfc.ItfString
{
    public static class Encoder 
    {
        /// <summary>
        /// None is plain text, X2 holds groups of four hex digits, and X4 holds groups of eight.
        /// </summary>
        enum CodeRegion : byte 
        {
            None = 0,
            X2 = 1,
            X4 = 2
        }

        /// <summary>
        /// Indexed by a nibble from 0 to 15 to emit one uppercase hex digit.
        /// </summary>
        const string _hexLut = "0123456789ABCDEF";
        
        /// <summary>
        /// Empty input counts as simple, so Convert returns it as is.
        /// </summary>
        static bool IsSimple(string input)
        {
            foreach(char c in input)
            {
                ushort t = (ushort)c;
                if (t < 32u || t > 126u || t == 0x5c || t == 0x27 )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the new region for the caller to store. Moving directly between X2 and X4 emits
        /// \X0\ first, so one block is closed before the next opens. Asking for the current region
        /// appends nothing, which lets consecutive wide characters share one opening marker.
        /// </summary>
        static CodeRegion SwitchRegion(CodeRegion current, CodeRegion desired, StringBuilder sb)
        {
            if (current == desired)
            {
                return desired;
            }
            switch (desired)
            {
                case CodeRegion.None:
                    switch (current)
                    {
                        case CodeRegion.X2:
                        case CodeRegion.X4:
                            sb.Append(@"\X0\");
                            return desired;
                        default:
                            throw new NotImplementedException();
                    }
                case CodeRegion.X2:
                    switch (current)
                    {
                        case CodeRegion.None:
                            sb.Append(@"\X2\");
                            return desired;
                        case CodeRegion.X4:
                            sb.Append(@"\X0\");
                            sb.Append(@"\X2\");
                            return desired;
                        default:
                            throw new NotImplementedException();
                    }
                case CodeRegion.X4:
                    switch (current)
                    {
                        case CodeRegion.None:
                            sb.Append(@"\X4\");
                            return desired;
                        case CodeRegion.X2:
                            sb.Append(@"\X0\");
                            sb.Append(@"\X4\");
                            return desired;
                        default:
                            throw new NotImplementedException();
                    }
                default:
                    throw new NotImplementedException();
            }
        }
        
        public static string Convert(string input)
        {
            if (IsSimple(input))
            {
                return input;
            }

            var sb = new StringBuilder();
            int c = 0;
            var cr = CodeRegion.None;
            while (c < input.Length)
            {
                char h = input[c];
                ushort t = (ushort)h;
                // Code units below 256 are written outside any hex block. Control characters and
                // 127 to 255 become \X\ followed by two hex digits; for example, 0xE9 gives \X\E9.
                if (t < 256u)
                {
                    cr = SwitchRegion(cr, CodeRegion.None, sb);
                    if (t < 32u || t > 126u)
                    {
                        sb.Append(@"\X\");
                        for (int i = 0; i < 2; i++)
                        {
                            sb.Append(_hexLut[((t >> (4 * (1 - i))) & 0x0F)]);
                        }
                    }
                    else
                    {
                        // Backslash and apostrophe are doubled, so the input it's becomes it''s.
                        if (t == 0x5c)
                        {
                            sb.Append(@"\\");
                        }
                        else if (t == 0x27)
                        {
                            sb.Append(@"''");
                        }
                        else
                        {
                            sb.Append((char)t);
                        }
                    }
                    c++;
                }
                else if (t < 0xD800u || t > 0xDFFFu)
                {
                    // Any other code unit outside the surrogate range 0xD800 to 0xDFFF is written
                    // into an X2 block as four hex digits. For example, 0x4E2D followed by 0x4E2E
                    // gives \X2\4E2D4E2E\X0\ with a single opening marker.
                    cr = SwitchRegion(cr, CodeRegion.X2, sb);
                    for (int i = 0; i < 4; i++)
                    {
                        sb.Append(_hexLut[((t >> (4 * (3 - i))) & 0x0F)]);
                    }
                    c++;
                }
                else if (t < 0xDC00u && c + 1 < input.Length)
                {
                    // A high surrogate followed by a low surrogate is combined into one code
                    // point. For 0xD800 then 0xDC00, k = 0x10000 + 0x400*0 + 0 = 0x10000, which is
                    // written in an X4 block as 00010000 and consumes two units.
                    char e = input[c + 1];
                    ushort s = (ushort)e;
                    if (s > 0xdbff && s < 0xe000u)
                    {
                        int k = 0x10000 + 0x400 * (t - 0xd800) + (s - 0xdc00);
                        cr = SwitchRegion(cr, CodeRegion.X4, sb);
                        for (int i = 0; i < 8; i++)
                        {
                            sb.Append(_hexLut[((k >> (4 * (7 - i))) & 0x0F)]);
                        }
                        c += 2;
                    }
                    else
                    {
                        // A high surrogate that is not followed by a low surrogate is rejected;
                        // the message carries the whole input and the failing index.
                        throw new ArgumentException($"{input} : position {c}");
                    }
                }
                else
                {
                    // Reached by a lone low surrogate, or by a high surrogate that is the last
                    // code unit.
                    throw new ArgumentException($"{input} : position {c}");
                }
            }
            // Closes an open X2 or X4 block with \X0\; if the output ended in plain text, nothing
            // is appended.
            cr = SwitchRegion(cr, CodeRegion.None, sb);
            return sb.ToString();
        }
    }
}
