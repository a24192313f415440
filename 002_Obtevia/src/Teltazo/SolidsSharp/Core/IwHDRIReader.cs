/*
 * Reads RGBE high-dynamic-range images from a byte stream. ReadHeader is called first. It checks
 * the "#?" signature, copies the program type, searches for the format line, and parses the "-Y
 * height +X width" size line. ReadPixelsRLE then fills a caller-supplied IwVector4f array with
 * numScanlines rows. Rows are either plain four-byte pixels or run-length-encoded scanlines, which
 * ReadScanLine decodes one channel at a time. It then scales each pixel by its exponent byte and
 * reports the largest decoded component. The remaining helpers read a fixed number of bytes, or
 * one header line, a byte at a time.
 */
using System;
using System.IO;

using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Holds the parsed header. ReadHeader fills only programtype and valid, so gamma and exposure
    /// keep the constructor's value of 1.
    /// </summary>
    public class RgbeHeader
    {
        public InfoFlags valid;            /* indicate which fields are valid */
        /// <summary>
        /// ReadHeader writes at most 15 characters and then a '\n' terminator, so the 16 slots are
        /// always enough.
        /// </summary>
        public char[] programtype = new char[16];    /* listed at end of file */
        public float gamma;
        public float exposure;        /* watts/steradian/m^2 */

        public RgbeHeader()
        {
            valid = 0;
            gamma = exposure = 1;
            programtype[0] = '\0';
        }
    }

    public class IwHDRIReader
    {
        /// <summary>
        /// Copies numberOfPixels uncompressed pixels into rgbe, starting at startIndex. Each
        /// component is the raw byte value 0..255; the exponent is applied later by ReadPixelsRLE.
        /// Bad counts fail before any byte is read. For example, startIndex 10 with 5 pixels needs
        /// rgbe.Length of at least 15.
        /// </summary>
        public static bool ReadPixels(Stream binaryStream, int numberOfPixels, IwVector4f[] rgbe, int startIndex )
        {
            if (numberOfPixels < 0 || startIndex < 0 ||
                (long)numberOfPixels * 4 > int.MaxValue ||
                (long)startIndex + numberOfPixels > rgbe.Length)
                return false;
            // Zero pixels succeed without touching the stream.
            if (numberOfPixels == 0)
                return true;

            int totalBytesToRead = numberOfPixels * 4;
            byte[] bytesRead = new byte[totalBytesToRead];
            int numBytesRead = 0;
            do
            {
                bytesRead[numBytesRead++] = (byte)binaryStream.ReadByte();
                if (numBytesRead > totalBytesToRead)
                    return false;
            } while (numBytesRead != totalBytesToRead);

            // The bytes are interleaved: each pixel's four components are stored together.
            // With 3 pixels, bytes 0 to 3 fill pixel 0 and bytes 4 to 7 fill pixel 1.
            for (int i = 0; i < numberOfPixels; i++)
            {
                rgbe[i + startIndex].x = Convert.ToInt32(bytesRead[4 * i]);
                rgbe[i + startIndex].y = Convert.ToInt32(bytesRead[4 * i + 1]);
                rgbe[i + startIndex].z = Convert.ToInt32(bytesRead[4 * i + 2]);
                rgbe[i + startIndex].w = Convert.ToInt32(bytesRead[4 * i + 3]);
            }

            return true;
        }

        /// <summary>
        /// Reads exactly four bytes into the first four slots of rgbe, so the caller's array needs
        /// at least four slots. ReadPixelsRLE uses this to fetch each scanline's four-byte header.
        /// </summary>
        public static bool ReadRGBE(Stream binaryStream, int[] rgbe)
        {
            int totalBytesToRead = sizeof(byte) * 4;
            byte[] bytesRead = new byte[totalBytesToRead];
            int numBytesRead = 0;
            do
            {
                bytesRead[numBytesRead++] = (byte)binaryStream.ReadByte();
                if (numBytesRead > totalBytesToRead)
                    return false;
            } while (numBytesRead != totalBytesToRead);

            for (int i = 0; i < totalBytesToRead; i++)
                rgbe[i] = Convert.ToInt32(bytesRead[i]);

            return true;
        }

        /// <summary>
        /// Reads bytes up to and including '\n', at most 128; a full buffer with no newline returns
        /// false. All 128 buffer slots are then copied, so charString must hold 128 chars. The
        /// slots after the newline are '\0' because the buffer is new on each call. ReadHeader
        /// relies on this when it builds 128-char strings and finds the line end with
        /// IndexOf("\n").
        /// </summary>
        public static bool ReadLine(Stream binaryStream, char[] charString)
        {
            const int totalBytesToRead = 128;

            byte[] bytesRead = new byte[totalBytesToRead];
            int numBytesRead = 0;
            for (; ; )
            {
                bytesRead[numBytesRead++] = (byte)binaryStream.ReadByte();
                if (Convert.ToChar(bytesRead[numBytesRead - 1]) == '\n')
                {
                    break;
                }
                else if (numBytesRead >= totalBytesToRead)
                    return false;
            }
            for (int i = 0; i < totalBytesToRead; i++)
                charString[i] = Convert.ToChar(bytesRead[i]);

            return true;
        }

        /// <summary>
        /// The outputs are set to zero and a fresh header first, so every failure return still
        /// leaves them assigned.
        /// </summary>
        public static ReturnStatus ReadHeader(Stream binaryStream, out int width, out int height, out RgbeHeader header)
        {
            width = 0;
            height = 0;
            header = new RgbeHeader();

            const int totalBytesToRead = 128;
            char[] line = new char[totalBytesToRead];
            if (!ReadLine(binaryStream, line))
                return ReturnStatus.Failure;

            // Read first line, which contains program type.
            if ((line[0] != '#') || (line[1] != '?'))
                return ReturnStatus.Failure;
            // i is declared outside the loop so that after a break it marks where the terminator
            // goes. Copying stops at a NUL, at whitespace or after 15 chars. For example,
            // "#?ABC\n" copies A, B, C and writes '\n' at index 3.
            int i = 0;
            for (i = 0; i < (header.programtype.Length - 1); i++)
            {
                if (line[i + 2] == 0 || char.IsWhiteSpace(line[i + 2]))
                    break;
                header.programtype[i] = line[i + 2];
            }
            header.programtype[i] = '\n';
            string readBuffer = new string(line, 0, totalBytesToRead);

            // Look for the format line.
            if (!readBuffer.Contains("FORMAT=32-bit_rle_rgbe"))
            {
                bool found = false;
                // Searches at most 100 more lines; if none holds the format line, the header is
                // rejected.
                for (int j = 0; j < 100; j++)
                {
                    if (!ReadLine(binaryStream, line))
                        return ReturnStatus.Failure;

                    readBuffer = new string(line, 0, totalBytesToRead);
                    if (readBuffer.Contains("FORMAT=32-bit_rle_rgbe"))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return ReturnStatus.Failure;
            }

            // Skip the next line, then parse the size line, which looks like
            //     -Y 480 +X 640
            if (!ReadLine(binaryStream, line))
                return ReturnStatus.Failure;

            // Convert line into a string and look for the size line.
            string buffer = null;
            int yIndex = -1;
            // Keeps reading lines until one contains "-Y ", so only a match or a ReadLine failure
            // ends the loop.
            do
            {
                if (!ReadLine(binaryStream, line))
                    return ReturnStatus.Failure;
                buffer = new string(line, 0, totalBytesToRead);
                yIndex = buffer.IndexOf("-Y ");
            } while (yIndex == -1);

            // Worked through "-Y 480 +X 640\n": yIndex is 0 and xIndex is 7. Chars 3..6, "480 ",
            // become the height text, which int.TryParse accepts despite the trailing space. Chars
            // 10..12, "640", up to the newline at 13, become the width. A "+X " found before the
            // height digits would give a negative length, so it is rejected.
            int xIndex = buffer.IndexOf("+X ");
            if (xIndex < yIndex + 3)
                return ReturnStatus.Failure;
            string lineBuffer = new string(line, yIndex + 3, xIndex - (yIndex + 3));
            int numBytesInLine = buffer.IndexOf("\n");
            if (numBytesInLine < xIndex + 3)
                return ReturnStatus.Failure;
            string heightLine = new string(line, xIndex + 3, numBytesInLine - (xIndex + 3));

            if (!int.TryParse(lineBuffer, out int yHeight))
                return ReturnStatus.Failure;
            if (!int.TryParse(heightLine, out int xWidth))
                return ReturnStatus.Failure;
            // Requiring positive sizes whose product fits in an int keeps the later
            // widthOfScanline * numScanlines products from overflowing.
            if (yHeight <= 0 || xWidth <= 0 || (long)xWidth * yHeight > int.MaxValue)
                return ReturnStatus.Failure;

            header.valid = InfoFlags.RGBE_VALID_PROGRAMTYPE;
            width = xWidth;
            height = yHeight;

            return ReturnStatus.Success;
        }

        /// <summary>
        /// data must hold widthOfScanline * numScanlines pixels. On any failure maxIntensity stays
        /// 0.
        /// </summary>
        public static ReturnStatus ReadPixelsRLE(Stream binaryStream, IwVector4f[] data, int widthOfScanline, int numScanlines, out float maxIntensity)
        {
            maxIntensity = 0;
            if (widthOfScanline <= 0 || numScanlines <= 0 ||
                (long)widthOfScanline * numScanlines > data.Length)
                return ReturnStatus.Failure;
            // Widths outside 8..32767 are never run-length encoded, so the whole image is read as
            // plain pixels.
            if ((widthOfScanline < 8) || (widthOfScanline > 0x7fff))
            {
                if (!ReadPixels(binaryStream, widthOfScanline * numScanlines, data, 0))
                    return ReturnStatus.Failure;
            }
            else
            {
                int scanLineIndex = 0;
                int[] rgbe = new int[4];
                int[,] scanBuffer = new int[4, widthOfScanline];
                for (; scanLineIndex < numScanlines; scanLineIndex++)
                {
                    ReadRGBE(binaryStream, rgbe);
                    // An encoded scanline starts with bytes 2, 2 and a third byte whose high bit
                    // is clear. Anything else means the image is plain. The four bytes already
                    // consumed become data[0], and the remaining width * numScanlines - 1 pixels
                    // are read after it, which ends the scanline loop.
                    if (rgbe[0] != 2 ||
                       rgbe[1] != 2 ||
                       (rgbe[2] & 0x80) != 0)
                    {
                        data[0].x = rgbe[0];
                        data[0].y = rgbe[1];
                        data[0].z = rgbe[2];
                        data[0].w = rgbe[3];
                        if (!ReadPixels(binaryStream, widthOfScanline * numScanlines - 1, data, 1))
                            return ReturnStatus.Failure;
                        break;

                    }
                    // The third and fourth header bytes give the scanline width, high byte first.
                    // For example, 2, 2, 2, 128 gives 2 * 256 + 128 = 640, which must equal
                    // widthOfScanline.
                    if (((rgbe[2] << 8) | rgbe[3]) != widthOfScanline)
                        return ReturnStatus.Failure;

                    if (ReadScanLine(binaryStream, widthOfScanline, scanBuffer) != ReturnStatus.Success)
                        return ReturnStatus.Failure;

                    // scanBuffer holds one row per channel; here it is regrouped into one
                    // IwVector4f per pixel at offset scanLineIndex * widthOfScanline.
                    for (int index = 0; index < widthOfScanline; index++)
                    {
                        IwVector4f tempVector;
                        tempVector.x = scanBuffer[0, index];
                        tempVector.y = scanBuffer[1, index];
                        tempVector.z = scanBuffer[2, index];
                        tempVector.w = scanBuffer[3, index];
                        data[scanLineIndex * widthOfScanline + index] = tempVector;
                    }
                }
            }
            // Each rgb component is multiplied by 2^(w - 136), i.e. mantissa/256 times 2^(w -
            // 128). For example, w = 129 and x = 128 give 128 * 2^-7 = 1.0, while w = 136 leaves x
            // unchanged. w itself stays as the raw exponent byte, and maxIntensity keeps the
            // largest MaxDimension over all pixels.
            double maxNormValue = 0;
            for (int i = 0; i < (widthOfScanline * numScanlines); i++)
            {
                IwVector4f localData = data[i];
                float temp = (float)(1.0 * Math.Pow(2.0, (float)(localData.w - (128.0 + 8.0))));
                localData.x *= temp;
                localData.y *= temp;
                localData.z *= temp;
                IwVector3d normValue = new IwVector3d(localData.x, localData.y, localData.z);
                maxNormValue = Math.Max(maxNormValue, normValue.MaxDimension);
                data[i] = localData;
            }
            maxIntensity = (float)maxNormValue;

            return ReturnStatus.Success;
        }

        /// <summary>
        /// Reads two bytes and widens each to an int; ReadScanLine uses them as a packet's count
        /// byte and its first data byte.
        /// </summary>
        public static void ReadTwoInts(Stream binaryStream, out int firstInt, out int secondInt)
        {
            byte firstByte = (byte)binaryStream.ReadByte();
            byte secondByte = (byte)binaryStream.ReadByte();
            firstInt = Convert.ToInt32(firstByte);
            secondInt = Convert.ToInt32(secondByte);
        }

        public static void ReadOneInt(Stream binaryStream, out int firstInt)
        {
            byte firstByte = (byte)binaryStream.ReadByte();
            firstInt = Convert.ToInt32(firstByte);
        }

        /// <summary>
        /// Decodes one scanline stored as four channel sequences. Each sequence fills
        /// widthOfScanLine entries of scanBuffer row color, with packets read until that row is
        /// full.
        /// </summary>
        public static ReturnStatus ReadScanLine(Stream binaryStream, int widthOfScanLine, int[,] scanBuffer)
        {
            for (int color = 0; color < 4; color++)
            {
                int x = 0;
                while (x < widthOfScanLine)
                {
                    ReadTwoInts(binaryStream, out int code, out int value);
                    // A count above 128 is a run: count & 127 copies of the next byte. For
                    // example, bytes 130, 7 write two 7s. A zero length or a run past the row end
                    // fails.
                    if (code > 128)
                    {
                        code &= 127;
                        if (code == 0 || code + x > widthOfScanLine)
                            return ReturnStatus.Failure;
                        while (code-- > 0)
                            scanBuffer[color, x++] = value;
                    }
                    else
                    {
                        // Otherwise the count, 1..128, is a literal packet of that many bytes. The
                        // first byte was already read as value, and the loop below reads the rest.
                        // For example, 3, a, b, c writes a, b, c.
                        if (code == 0 || code + x > widthOfScanLine)
                            return ReturnStatus.Failure;

                        scanBuffer[color, x++] = value;
                        code--;
                        while (code-- > 0)
                        {
                            ReadOneInt(binaryStream, out value);
                            scanBuffer[color, x++] = value;
                        }
                    }
                }
            }
            return ReturnStatus.Success;
        }
    }
}
