/*
 * Checks the STEP string escapes through Encoder.Convert and Decoder.Convert: round trips of
 * plain, quoted and non-ASCII text, the \S\ and \PB\ page escapes, and the malformed input that
 * each side rejects.
 */
using System;
using NotIfc.ItfString;

namespace NotIfc.Tests
{
    // STEP string encoding and decoding.
    public class ItfStringTests
    {
        [Theory]
        [InlineData("plain text", "plain text")]
        [InlineData("it's a \\ path", "it''s a \\\\ path")]
        [InlineData("caf\u00e9", "caf\\X\\E9")]
        [InlineData("\u20ac\u0416", "\\X2\\20AC0416\\X0\\")]
        [InlineData("a\U0001F600b", "a\\X4\\0001F600\\X0\\b")]
        public void EncodesAndDecodesBack(string text, string encoded)
        {
            // Apostrophes and backslashes are doubled, and a character up to 0xFF takes \X\ with
            // two hex digits. Other BMP characters share one \X2\ run closed by \X0\, and a
            // character beyond the BMP takes \X4\ with eight digits.
            Assert.Equal(encoded, Encoder.Convert(text));
            Assert.Equal(text, Decoder.Convert(encoded));
        }

        [Fact]
        public void DecodesPageEscapes()
        {
            // 'i' is 0x69; adding 128 gives 0xE9, which is é in the default page.
            Assert.Equal("\u00e9", Decoder.Convert("\\S\\i"));
            // \PB\ selects ISO 8859-2, where 0xB1 is a with ogonek.
            Assert.Equal("\u0105", Decoder.Convert("\\PB\\\\S\\1"));
        }

        [Fact]
        public void DecodesAPageEscapeOfTheDoubledApostrophe()
        {
            // 0x27 + 128 is the section sign; the apostrophe after \S\ is written doubled.
            Assert.Equal("\u00a7 x", Decoder.Convert("\\S\\'' x"));
        }

        [Theory]
        [InlineData("it's")]
        [InlineData("end\\")]
        [InlineData("\\Q")]
        [InlineData("\\X\\G1")]
        [InlineData("\\X2\\00E9")]
        public void MalformedEscapesAreReported(string encoded)
        {
            Assert.Throws<FormatException>(() => Decoder.Convert(encoded));
        }

        [Fact]
        public void UnpairedSurrogateIsRejected()
        {
            Assert.Throws<ArgumentException>(() => Encoder.Convert("x\ud83d"));
        }
    }
}
