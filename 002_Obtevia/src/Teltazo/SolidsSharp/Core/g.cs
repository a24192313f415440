/*
 * Static methods that each make exactly one Gfx call with no other logic, so what they do depends
 * entirely on Gfx.
 */
namespace Teltazo.SolidsSharp.Core
{
    public class g
    {
        public static void s()
        {
            Gfx.Show();
        }
        public static void e()
        {
            Gfx.Erase();
        }
        public static void d()
        {
            // Always passes false; to pass true, call Gfx.Draw directly.
            Gfx.Draw(false);
        }

        public static void red()
        {
            Gfx.Red();
        }
        public static void cyan()
        {
            Gfx.Cyan();
        }
        public static void yellow()
        {
            Gfx.Yellow();
        }
        public static void black()
        {
            Gfx.Black();
        }
        public static void green()
        {
            Gfx.Green();
        }
        public static void blue()
        {
            Gfx.Blue();
        }
        public static void purple()
        {
            Gfx.Purple();
        }

        public static void zoomall()
        {
            Gfx.ZoomAll();
        }


    }
}
