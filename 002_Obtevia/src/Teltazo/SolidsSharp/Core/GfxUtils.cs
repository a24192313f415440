/*
 * Static members hand out named System.Drawing colors and build RGB colors, each checking one flag
 * first. When the flag is set, every member returns the shared fallback color instead. While it is
 * false, each member returns the matching Color.
 */
using System.Drawing;

namespace Teltazo.SolidsSharp.Core
{
    public static class GfxUtils
    {
        /// <summary>
        /// No member here assigns this field, so it keeps Color.Black unless code elsewhere in the
        /// class changes it.
        /// </summary>
        private static Color _dummyColor = Color.Black; // fallback for WebGL
        /// <summary>
        /// Readonly and set where it is declared, so it stays false and every member takes the
        /// Color branch.
        /// </summary>
        private static readonly bool IsUnityWebGL = false;

        /// <summary>
        /// The body runs again on every read, so nothing is cached and the flag is checked on each
        /// access.
        /// </summary>
        public static Color Black       => IsUnityWebGL ? _dummyColor : Color.Black;
        public static Color Red         => IsUnityWebGL ? _dummyColor : Color.Red;
        public static Color Green       => IsUnityWebGL ? _dummyColor : Color.Green;
        public static Color LightGreen  => IsUnityWebGL ? _dummyColor : Color.LightGreen;
        public static Color Blue        => IsUnityWebGL ? _dummyColor : Color.Blue;
        public static Color LightBlue   => IsUnityWebGL ? _dummyColor : Color.LightBlue;
        public static Color DarkBlue    => IsUnityWebGL ? _dummyColor : Color.DarkBlue;
        public static Color Gray        => IsUnityWebGL ? _dummyColor : Color.Gray;
        public static Color LightGray   => IsUnityWebGL ? _dummyColor : Color.LightGray;
        public static Color DarkGray    => IsUnityWebGL ? _dummyColor : Color.DarkGray;
        public static Color DimGray     => IsUnityWebGL ? _dummyColor : Color.DimGray;
        public static Color DarkSlateGray => IsUnityWebGL ? _dummyColor : Color.DarkSlateGray;
        public static Color SlateGray   => IsUnityWebGL ? _dummyColor : Color.SlateGray;
        public static Color White       => IsUnityWebGL ? _dummyColor : Color.White;
        public static Color Cyan        => IsUnityWebGL ? _dummyColor : Color.Cyan;
        public static Color Yellow      => IsUnityWebGL ? _dummyColor : Color.Yellow;
        public static Color Purple      => IsUnityWebGL ? _dummyColor : Color.Purple;
        public static Color Beige       => IsUnityWebGL ? _dummyColor : Color.Beige;
        public static Color Brown       => IsUnityWebGL ? _dummyColor : Color.Brown;
        public static Color BlueViolet  => IsUnityWebGL ? _dummyColor : Color.BlueViolet;
        public static Color Crimson     => IsUnityWebGL ? _dummyColor : Color.Crimson;
        public static Color Orange      => IsUnityWebGL ? _dummyColor : Color.Orange;
        public static Color PaleTurquoise => IsUnityWebGL ? _dummyColor : Color.PaleTurquoise;
        public static Color OrangeRed   => IsUnityWebGL ? _dummyColor : Color.OrangeRed;
        public static Color Pink        => IsUnityWebGL ? _dummyColor : Color.Pink;

        /// <summary>
        /// Alpha is fixed at 255, so the result is always opaque. Color.FromArgb throws
        /// ArgumentException if a component is outside 0–255; for example, FromArgb(256, 0, 0)
        /// throws.
        /// </summary>
        public static Color FromArgb(int r, int g, int b) =>
            IsUnityWebGL ? _dummyColor : Color.FromArgb(r, g, b);

    }
}
