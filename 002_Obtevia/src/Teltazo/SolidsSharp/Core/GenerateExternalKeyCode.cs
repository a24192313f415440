/*
 * Builds a 64-digit code from random digits 0 to 8, hides today's day and month in four of its
 * digits, and checks such a code against today's date. The last three digits say where the date
 * sits and how much was added, so IsValidCode reads them back as GenerateCode wrote them.
 */
using System;
using System.Security.Cryptography;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Generates and validates 64 digit key codes that encode the day and month they were made on.
    /// </summary>
    public class GenerateExternalKeyCode
    {
        public static string GenerateCode()
        {
            int[] digits = new int[64];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                for (int ii = 0; ii < 64; ii++)
                {
                    digits[ii] = NextDigit(rng);
                }
            }

            // the last three digits give the position of the date and the offsets added to day and month
            int position = digits[63];
            int dayOffset = digits[62];
            int monthOffset = digits[61];

            DateTime now = DateTime.Now;
            // Offsets 0 to 8 halve to 0 to 4 and add 0 to 40: day 17 with offset 5 becomes 17 +
            // 2*10 = 37, always two digits.
            int day = now.Day + dayOffset / 2 * 10;
            int month = now.Month + monthOffset / 2 * 10;

            // Position is at most 8, so the date digits land in indices 0 to 11, clear of the
            // trailing control digits.
            digits[position++] = day / 10;
            digits[position++] = day % 10;
            digits[position++] = month / 10;
            digits[position++] = month % 10;

            string code = string.Empty;
            for (int ii = 0; ii < 64; ii++)
            {
                code += digits[ii].ToString();
            }
            return code;
        }

        public static bool IsValidCode(string keyCodeString)
        {
            int[] digits = new int[64];
            for (int ii = 0; ii < 64; ii++)
            {
                // Keeps the first ii+1 characters, then drops the first ii, leaving the character
                // at ii; for ii 63 the tail from index 63 is kept.
                string digitText = keyCodeString;
                if (ii < 63)
                {
                    digitText = keyCodeString.Remove(ii + 1);
                }
                if (ii > 0)
                {
                    digitText = digitText.Remove(0, ii);
                }
                // A character that does not parse leaves the digit at 0.
                int.TryParse(digitText, out int digit);
                digits[ii] = digit;
            }

            int position = digits[63];
            int dayOffset = digits[62];
            int monthOffset = digits[61];

            int dayTens = digits[position++];
            int dayUnits = digits[position++];
            int monthTens = digits[position++];
            int monthUnits = digits[position++];

            int day = dayUnits + 10 * dayTens;
            int month = monthUnits + 10 * monthTens;
            day -= dayOffset / 2 * 10;
            month -= monthOffset / 2 * 10;

            // Passes only on the same local day and month as generation.
            DateTime now = DateTime.Now;
            if (now.Day != day)
            {
                return false;
            }
            if (now.Month != month)
            {
                return false;
            }
            return true;
        }

        // Returns an evenly distributed digit from 0 to 8.
        private static int NextDigit(RandomNumberGenerator rng)
        {
            byte[] buffer = new byte[1];
            do
            {
                // Bytes 252 to 255 are redrawn because 252 is 28 times 9, so the remainder is
                // uniform.
                rng.GetBytes(buffer);
            }
            while (buffer[0] >= 252);
            return buffer[0] % 9;
        }
    }
}
