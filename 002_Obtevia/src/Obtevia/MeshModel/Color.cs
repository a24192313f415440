/*
 * An immutable RGBA colour, with a packed 0xAARRGGBB int form that drives equality, hashing and
 * the hex text.
 */
using System;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// An RGBA colour of one byte per channel; AsInt packs it as 0xAARRGGBB.
    /// </summary>
    public readonly struct Color : IEquatable<Color>
    {
        public readonly byte R;
        public readonly byte G;
        public readonly byte B;
        public readonly byte A;

        public static readonly Color White = new Color(255, 255, 255, 255);
        public static readonly Color ObteviaHoverBlue = new Color(51, 153, 255, 255);

        public Color(in byte r, in byte g, in byte b, in byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Unpacks 0xAARRGGBB, so 0x803399FF gives A=0x80, R=0x33, G=0x99, B=0xFF.
        /// </summary>
        public Color(in int argb) : this((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24)) { }

        /// <summary>
        /// Alpha lands in the sign bit, so colours with A of 128 or more are negative; White is -1.
        /// </summary>
        public int AsInt => (A << 24) | (R << 16) | (G << 8) | B;

        /// <summary>
        /// The same colour with the given opacity.
        /// </summary>
        public Color Transparent(byte alpha) => new Color(R, G, B, alpha);

        /// <summary>
        /// Equal packed values mean all four channels are equal.
        /// </summary>
        public bool Equals(Color other) => AsInt == other.AsInt;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => AsInt;
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        /// <summary>
        /// White prints as "#FFFFFFFF", alpha first.
        /// </summary>
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}
