/*
 * Routes debug drawing, view changes and window control to handlers that a user interface plugs
 * into public static delegate fields; none of the methods here render anything themselves. Each
 * wrapper checks its delegate for null and does nothing when no handler is attached. Every draw
 * wrapper passes the shared currentColor, so callers choose a color first (SetColor, CurrentColor,
 * a named setter or ChangeCurrentColor) and then draw. A usual sequence is Push or Show, some draw
 * calls, Draw to render, then Pop, which the object returned by Push also performs when disposed.
 * Text is stroked by DrawCharacter, which builds short point lists in local glyph units and passes
 * them, with the target point and scale, to DrawPartialCharacter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static Teltazo.SolidsSharp.Core.GfxUtils;

namespace Teltazo.SolidsSharp.Core
{
    #region .NET Events

    public partial class Gfx
    {
        #region .Net Events

        /// <summary>
        /// Fired by Show and by its alias S. These handler slots are plain public static fields
        /// rather than C# events. Assigning one with = replaces every handler already attached, +=
        /// adds another, and any code can invoke the field or set it to null.
        /// </summary>
        public delegate void ShowDebugWindowCallback();
        public static ShowDebugWindowCallback ShowDebugWindowEvent;

        /// <summary>
        /// Fired by Push with the caller's keepDrawnGraphics value, which defaults to false there.
        /// Only the handler decides what is kept when the flag is true.
        /// </summary>
        public delegate void PushDebugWindowCallback(bool keepDrawnGraphics);
        public static PushDebugWindowCallback PushDebugWindowEvent;

        /// <summary>
        /// Fired by Pop, and also when the object returned by Push is disposed. A using block
        /// around Push therefore reaches this handler once on exit, even when the block is left by
        /// an exception.
        /// </summary>
        public delegate void PopDebugWindowCallback();
        public static PopDebugWindowCallback PopDebugWindowEvent;

        /// <summary>
        /// Fired by both Draw overloads. The one-argument overload and the D alias always pass
        /// false for bPrintScreen, so only a call with two arguments can request a screen print.
        /// </summary>
        public delegate void DrawDebugWindowCallback(bool bPrintScreen, bool center);
        public static DrawDebugWindowCallback DrawDebugWindowEvent;

        /// <summary>
        /// Fired by Erase and by its alias E. It takes no arguments, so the handler decides what
        /// counts as all graphics.
        /// </summary>
        public delegate void EraseDebugWindowCallback();
        public static EraseDebugWindowCallback EraseDebugWindowEvent;

        /// <summary>
        /// Fired only by ZoomAll. It takes no arguments, so the handler works out the extent of
        /// what has been drawn.
        /// </summary>
        public delegate void ZoomAllDebugWindowCallback();
        public static ZoomAllDebugWindowCallback ZoomAllDebugWindowEvent;

        /// <summary>
        /// The list reaches the handler as the same object the caller passed, not a copy. A handler
        /// that keeps it will see any later changes the caller makes to that list. The color is an
        /// in parameter that refers to the static currentColor field rather than to a separate
        /// copy.
        /// </summary>
        public delegate void DrawPolyLineCallback(List<IwVector3d> sPolyLine, in Color color);
        public static DrawPolyLineCallback DrawPolyLineEvent;

        /// <summary>
        /// Used by DrawPoint. Both the point and the color are in parameters, so they are passed by
        /// read-only reference instead of being copied into the call.
        /// </summary>
        public delegate void DrawPointCallback(in IwVector3d point, in Color color);
        public static DrawPointCallback DrawPointEvent;

        /// <summary>
        /// Center passes doCentering, point and radius through unchanged. No check is made on
        /// radius, so a zero or negative value reaches the handler as given.
        /// </summary>
        public delegate void CenterViewCallback(bool doCentering, IwVector3d point, double radius);
        public static CenterViewCallback CenterViewEvent;

        /// <summary>
        /// Has the same signature as CenterViewCallback but is a separate delegate type. An
        /// instance of one type cannot be stored in the other field, though the same method group
        /// can be attached to both.
        /// </summary>
        public delegate void HighPrecisionViewCenteringCallback(bool doCentering, IwVector3d point, double radius);
        public static HighPrecisionViewCenteringCallback HighPrecisionViewCenteringEvent;

        /// <summary>
        /// Used by DrawObject. The object is forwarded without any null or type check, so the
        /// handler must cope with whatever IwAObject it receives.
        /// </summary>
        public delegate void DrawCallback(IwAObject obj, in Color color);
        public static DrawCallback DrawEvent;

        /// <summary>
        /// Used by DrawLine. Both endpoints and the color are passed by read-only reference.
        /// Nothing here rejects a start point equal to the end point.
        /// </summary>
        public delegate void DrawLineCallback(in IwVector3d startPoint, in IwVector3d endPoint, in Color color);
        public static DrawLineCallback DrawLineEvent;

        /// <summary>
        /// Used by DrawTriangle. The list is forwarded as given, with no check that it holds
        /// exactly three points.
        /// </summary>
        public delegate void DrawTriangleCallback(List<IwVector3d> sTriangle, in Color color);
        public static DrawTriangleCallback DrawTriangleEvent;

        /// <summary>
        /// Used by DrawTriangleFan. The point list is forwarded unchanged, so its order and its
        /// count are left to the handler to interpret.
        /// </summary>
        public delegate void DrawTriangleFanCallback(List<IwVector3d> sPolyLine, in Color color);
        public static DrawTriangleFanCallback DrawTriangleFanEvent;

        /// <summary>
        /// Used by DrawPoints to hand a whole set of points to the handler in a single call,
        /// instead of firing DrawPointEvent once per point.
        /// </summary>
        public delegate void DrawPointsCallback(List<IwVector3d> points, in Color color);
        public static DrawPointsCallback DrawPointsEvent;

        #endregion

        #region private fields

        /// <summary>
        /// Shared text placement, read through TextPlacement and replaced by SetTextPlacement.
        /// DrawString(string, IwAxis2Placement, double) sets it for one string and afterwards
        /// stores a fresh IwAxis2Placement(false), the same expression used for this starting
        /// value.
        /// </summary>
        private static IwAxis2Placement textPlacement = new IwAxis2Placement(false);
        /// <summary>
        /// Position in the twelve-step cycle of ChangeCurrentColor. It stays within 0..11 because
        /// that method reduces it modulo 12 after every increment, so it cannot overflow.
        /// </summary>
        private static int changeCounter = 0;
        #endregion

        #region TXT Tools -- Write character frames to screen

        /// <summary>
        /// Returns whatever placement is stored at the moment of the call. That is either the
        /// starting value, the last value given to SetTextPlacement, or the reset value that
        /// DrawString(string, IwAxis2Placement, double) leaves behind.
        /// </summary>
        public static IwAxis2Placement TextPlacement()
        {
            return textPlacement;
        }

        /// <summary>
        /// Replaces the shared placement for all later text calls. No null check is made, so null
        /// is stored as given.
        /// </summary>
        public static void SetTextPlacement(IwAxis2Placement textSystem)
        {
            textPlacement = textSystem;
        }

        /// <summary>
        /// Short aliases. D binds to Draw(bool center = false) with center false, which in turn
        /// calls Draw(false, false), so it neither prints nor centers.
        /// </summary>
        public static void S() { Show(); }
        public static void E() { Erase(); }
        public static void D() { Draw(); }
        #endregion
        #region Color Functions

        #region current color
        // The color used for debugging.
        public static Color DefaultColor = GfxUtils.Black;
        /// <summary>
        /// Reads and writes the same field that SetColor and the named color setters change, so any
        /// of them can be used interchangeably. Each later draw call reads the value that is
        /// current at the time of that call.
        /// </summary>
        public static Color CurrentColor
        {
            set { currentColor = value; }
            get { return currentColor; }
        }
        /// <summary>
        /// Static field initializers run in textual order, and DefaultColor is declared above this
        /// one, so currentColor starts as GfxUtils.Black. Changing DefaultColor later does not
        /// change currentColor.
        /// </summary>
        private static Color currentColor = DefaultColor;
        #endregion

        /// <summary>
        /// Same effect as setting CurrentColor. Any Color value is accepted, and it applies to
        /// every draw call made afterwards until it is changed again.
        /// </summary>
        public static void SetColor(Color color)
        {
            currentColor = color;
        }

        /// <summary>
        /// Each named setter copies one predefined GfxUtils color into currentColor. The color only
        /// affects draw calls made after the setter runs; calls already made keep the color they
        /// were given.
        /// </summary>
        public static void Red() { currentColor = GfxUtils.Red; }
        public static void Green() { currentColor = GfxUtils.Green; }
        public static void LightGreen() { currentColor = GfxUtils.LightGreen; }
        public static void Blue() { currentColor = GfxUtils.Blue; }
        public static void LightBlue() { currentColor = GfxUtils.LightBlue; }
        public static void DarkBlue() { currentColor = GfxUtils.DarkBlue; }
        public static void Black() { currentColor = GfxUtils.Black; }
        public static void Gray() { currentColor = GfxUtils.Gray; }
        public static void LightGray() { currentColor = GfxUtils.LightGray; }
        public static void DarkGray() { currentColor = GfxUtils.DarkGray; }
        public static void DimGray() { currentColor = GfxUtils.DimGray; }
        public static void DarkSlateGray() { currentColor = GfxUtils.DarkSlateGray; }
        public static void SlateGray() { currentColor = GfxUtils.SlateGray; }
        public static void White() { currentColor = GfxUtils.White; }
        public static void Cyan() { currentColor = GfxUtils.Cyan; }
        public static void Yellow() { currentColor = GfxUtils.Yellow; }
        public static void Purple() { currentColor = GfxUtils.Purple; }
        public static void Beige() { currentColor = GfxUtils.Beige; }
        public static void Brown() { currentColor = GfxUtils.Brown; }
        public static void BlueViolet() { currentColor = GfxUtils.BlueViolet; }
        public static void Crimson() { currentColor = GfxUtils.Crimson; }
        public static void Orange() { currentColor = GfxUtils.Orange; }
        public static void PaleTurquoise() { currentColor = GfxUtils.PaleTurquoise; }
        public static void OrangeRed() { currentColor = GfxUtils.OrangeRed; }
        public static void Pink() { currentColor = GfxUtils.Pink; }

        /// <summary>
        /// Steps through a fixed cycle of twelve colors. The counter is incremented before the
        /// modulo, so starting from 0 the first call makes it 1 and selects Green. The eleventh
        /// call selects PaleTurquoise, the twelfth gives 12 % 12 = 0 and selects Red, and the
        /// thirteenth selects Green again. The counter is static, so every caller shares the same
        /// position in the cycle.
        /// </summary>
        public static void ChangeCurrentColor()
        {
            changeCounter++;
            changeCounter %= 12;

            // The counter always holds exactly one value in 0..11, and each of those values has a
            // branch, so exactly one color setter runs per call.
            if (changeCounter == 0)
                Gfx.Red();
            if (changeCounter == 1)
                Gfx.Green();
            if (changeCounter == 2)
                Gfx.Blue();
            if (changeCounter == 3)
                Gfx.OrangeRed();
            if (changeCounter == 4)
                Gfx.Yellow();
            if (changeCounter == 5)
                Gfx.Purple();
            if (changeCounter == 6)
                Gfx.Beige();
            if (changeCounter == 7)
                Gfx.Brown();
            if (changeCounter == 8)
                Gfx.BlueViolet();
            if (changeCounter == 9)
                Gfx.Crimson();
            if (changeCounter == 10)
                Gfx.Orange();
            if (changeCounter == 11)
                Gfx.PaleTurquoise();
        }
        #endregion
        #region Draw Object via .NET Events
        // These functions handle drawing objects using the .NET
        // Events/Callbacks. The event is fired when the function
        // is called. It is the UI's responsibility to register
        // a function to be called when these events are fired.

        /// <summary>
        /// Accepts a single point and draws it to the debug window.
        /// </summary>
        /// <param name='point'>Point to be drawn and added to the debug window.</param>
        public static void DrawPoint(IwVector3d point)
        {
            // With no handler attached the point is dropped. Nothing stores it for a handler that
            // is attached later, and the same holds for every other wrapper below.
            if (DrawPointEvent != null)
                DrawPointEvent(point, in currentColor);
        }

        #region Centering View with a 3D Point and optional radius

        /// <summary>
        /// Centers the view around the point. This function also takes
        /// a radius that zooms in as much as possible based
        /// on the size of the radius. To call this function use the
        /// following syntax:
        ///    Gfx.Center(doCentering, point, radius);
        /// </summary>
        /// <param name='doCentering'>Set to true to center the view around the point or false to use the UI default.</param>
        /// <param name='point'>Point to center the view around.</param>
        /// <param name='radius'>A scalar value of the radius around the point. Used to zoom in as much as possible.</param>
        public static void Center(bool doCentering, IwVector3d point, double radius)
        {
            // Forwards all three arguments unchanged. Whether false for doCentering restores a
            // default view is left entirely to the handler.
            if (CenterViewEvent != null)
                CenterViewEvent(doCentering, point, radius);
        }
        #endregion
        #region High Precision Centering View with a 3D Point and optional radius

        public static void HighPrecisionCenter(bool doCentering, IwVector3d point, double radius)
        {
            // Takes the same arguments as Center but fires the separate high-precision delegate.
            // When only one of the two delegates has a handler, calling the other method does
            // nothing.
            if (HighPrecisionViewCenteringEvent != null)
                HighPrecisionViewCenteringEvent(doCentering, point, radius);
        }
        #endregion

        /// <summary>
        /// Accepts a single IwAObject and draws the object to the debug window.
        /// </summary>
        /// <example>
        /// <code>
        ///    Gfx.DrawObject(wo);
        ///    Gfx.DrawObject(bz);
        /// </code>
        /// </example>
        /// <param name='aObject'>any IwAObject that contains graphics such as WireObject, Curve, or Surface.</param>
        public static void DrawObject(IwAObject aObject)
        {
            // The object is passed on without a null check. The color is the currentColor at the
            // time of this call.
            if (DrawEvent != null)
                DrawEvent(aObject, in currentColor);
        }

        /// <summary>
        /// Accepts a start and end point and draws the line segment between. The color is the current color.
        /// </summary>
        /// <example>
        /// <code>
        ///    Gfx.DrawLine(start, end);
        /// </code>
        /// </example>
        /// <param name='startPoint'>Start point of the line.</param>
        /// <param name='endPoint'>End point of the line.</param>
        public static void DrawLine(IwVector3d startPoint, IwVector3d endPoint)
        {
            // Draws a single segment in currentColor. A caller that wants several connected
            // segments in one call can use DrawPolyLine with the points in order instead.
            if (DrawLineEvent != null)
                DrawLineEvent(startPoint, endPoint, in currentColor);
        }

        /// <summary>
        /// Draws a C# List of three dimensional points as a polyline.
        /// </summary>
        /// <example>
        /// <code>
        ///    List&lt;IwVector3d&gt; polyLinePoints = new List&lt;IwVector3d&gt;();
        ///    polyLinePoints.Add(new IwVector3d(0.0, 1.0, 0.0));
        ///    polyLinePoints.Add(new IwVector3d(5.0, 3.0, 9.0));
        ///    polyLinePoints.Add(new IwVector3d(3.0, 8.0, 6.0));
        ///    polyLinePoints.Add(new IwVector3d(7.0, 8.0, 6.0));
        ///    polyLinePoints.Add(new IwVector3d(8.0, 2.0, 1.0));
        ///
        ///    Gfx.DrawPolyLine(polyLinePoints);
        /// </code>
        /// </example>
        /// <param name='sPolyline'>List containing three dimensional points in order.</param>
        public static void DrawPolyLine(List<IwVector3d> sPolyline)
        {
            // The list is handed over as is. A null or empty list, or one with a single point, is
            // passed on unchanged for the handler to deal with.
            if (DrawPolyLineEvent != null)
                DrawPolyLineEvent(sPolyline, in currentColor);
        }

        public static void DrawTriangle(List<IwVector3d> sTriangle)
        {
            // No check is made that the list holds three points. Any count the caller supplies
            // reaches the handler.
            if (DrawTriangleEvent != null)
                DrawTriangleEvent(sTriangle, in currentColor);
        }

        public static void DrawTriangleFan(List<IwVector3d> sTriangleFan)
        {
            // Forwards the fan's point list unchanged. How the points are grouped into triangles
            // is decided by the handler.
            if (DrawTriangleFanEvent != null)
                DrawTriangleFanEvent(sTriangleFan, in currentColor);
        }

        public static void DrawPoints(List<IwVector3d> points)
        {
            // Sends the whole list in one invocation rather than calling DrawPoint once per
            // element, so the handler receives every point together in the same color.
            if (DrawPointsEvent != null)
                DrawPointsEvent(points, in currentColor);
        }

        #endregion /* colors and drawing events */
        #region Debug Window Event Fliters

        /// <summary>
        /// Will open the debug window and leave the window open. 
        /// Any graphics drawn afterward will be added to the debug window.
        /// </summary>
        /// <example>
        /// <code>
        /// void MyFunction()
        /// {
        ///    Gfx.Show(); //Opens the debug window.
        ///
        ///    Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///    Gfx.DrawPoint(new IwVector3d(1, 2, 1));
        ///
        ///    Gfx.Draw(); //Draws the points to the debug window.
        /// }
        /// </code>
        /// </example>
        /// <seealso cref='Draw'/>
        /// <seealso cref='Erase'/>
        public static void Show()
        {
            // Fires the show event with no arguments. Unlike Push, nothing is returned, and no
            // matching close call is paired with it here.
            if (ShowDebugWindowEvent != null)
                ShowDebugWindowEvent();
        }

        /// <summary>
        /// Opens the debug window temporarily. Any graphics drawn afterward will be added
        /// to the debug window. To close the window use Gfx.Pop()
        /// </summary>
        /// <example>
        ///    using (Gfx.Push())
        ///    {
        ///       Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///       Gfx.DrawPoint(new IwVector3d(1, 2, 1));
        ///       Gfx.Draw();
        ///    }
        ///
        /// use the using scope block to preserve the state
        /// after the scope has been exited the debug window will close automatically
        /// </example>
        /// <seealso cref='Draw'/>
        /// <seealso cref='Erase'/>
        public static IDisposable Push(bool keepDrawnGraphics = false)
        {
            // The push event fires only when a handler is attached, but a new ScopedPop is
            // returned in every case. Disposing that object therefore fires the pop event even
            // when nothing was pushed.
            if (PushDebugWindowEvent != null)
                PushDebugWindowEvent(keepDrawnGraphics);
            // A caller that ignores the returned object has to call Pop itself. ScopedPop has no
            // finalizer, so discarding it without disposing it never triggers a pop.
            return new ScopedPop();
        }

        /// <summary>
        /// Holds no state and does not track whether it has been disposed, so disposing the same
        /// instance twice calls Pop twice.
        /// </summary>
        private class ScopedPop : IDisposable
        {
            public void Dispose()
            {
                // Goes through the public Pop, so a disposal behaves exactly like a direct Pop
                // call, including doing nothing when no handler is attached.
                Pop();
            }
        }

        /// <summary>
        /// Fires the pop event and nothing else. No count is kept of earlier Push calls, so an
        /// unmatched Pop is still forwarded to the handler.
        /// </summary>
        public static void Pop()
        {
            if (PopDebugWindowEvent != null)
                PopDebugWindowEvent();
        }

        /// <summary>
        /// Draws all graphics window to the debug window. It is only required
        /// to call this function once regardless of the number of graphics
        /// passed to the debug window.
        /// </summary>
        /// <example>
        /// <code>
        /// void MyFunction()
        /// {
        ///    Gfx.Push();
        ///
        ///    Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///    Gfx.DrawPoint(new IwVector3d(1, 2, 1));
        ///
        ///    Gfx.Draw(); //Draws the points to the debug window.
        ///
        ///    Gfx.Pop(); //Closes the debug window.
        /// }
        /// </code>
        /// </example>
        /// <seealso cref='Erase'/>
        /// <seealso cref='Push'/>
        /// <seealso cref='Pop'/>
        public static void Draw(bool center = false)
        {
            // Passes false for bPrintScreen. Overload resolution matters here: Draw() can only
            // bind to this overload. Draw(true) also binds here, because C# prefers the candidate
            // whose parameters are all supplied over one that needs a default filled in, so
            // Draw(true) centers the view and does not print. To print, call Draw(true, false)
            // with both arguments.
            Draw(false, center);
        }


        /// <summary>
        /// Draws all the graphics in the debug window.  This function
        /// also takes a Boolean to print a screen shot of the
        /// window.
        /// </summary>
        /// <example>
        /// <code>
        /// void MyFunction()
        /// {
        ///    Gfx.Push();
        ///
        ///    Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///    Gfx.DrawPoint(new IwVector3d(1, 2, 1));
        ///
        ///    Gfx.Draw(true, false); //Draws the points to the debug window.
        ///
        ///    Gfx.Pop(); //Closes the debug window.
        /// }
        /// </code>
        /// </example>
        /// <param name='bPrintScreen'>Set to true to print a screen shot of the debug window.</param>
        /// <param name='center'>Set to true to center the view around the graphics.</param>
        /// <seealso cref='Erase'/>
        /// <seealso cref='Push'/>
        /// <seealso cref='Pop'/>
        public static void Draw(bool bPrintScreen, bool center = false)
        {
            // Both flags go to the handler unchanged. They are independent, so printing and
            // centering can be requested together or separately.
            if (DrawDebugWindowEvent != null)
                DrawDebugWindowEvent(bPrintScreen, center);
        }

        /// <summary>
        /// Erases all graphics in the debug window.
        /// </summary>
        /// <example>
        /// <code>
        /// void MyFunction()
        /// {
        ///    Gfx.Push();
        ///
        ///    Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///    Gfx.DrawPoint(new IwVector3d(1, 2, 1));
        ///
        ///    Gfx.Draw(); //Draws the points to the debug window.
        ///
        ///    Gfx.Pop(); //Closes the debug window.
        ///
        ///    Gfx.Push(); //Called second time after the debug window was closed.
        ///
        ///    //The following two function calls remove all graphics added to the
        ///    //debug window and renders a blank screen.
        ///    Gfx.Erase();
        ///    Gfx.Draw();
        /// }
        /// </code>
        /// </example>
        /// <seealso cref='Draw'/>
        public static void Erase()
        {
            // Fires the erase event with no arguments. The example above pairs it with Draw, and
            // whether the window updates without that Draw is up to the handler.
            if (EraseDebugWindowEvent != null)
                EraseDebugWindowEvent();
        }

        /// <summary>
        /// Zooms the view to where all the debug graphics are visible.
        /// </summary>
        /// <example>
        /// <code>
        /// void MyFunction()
        /// {
        ///    Gfx.Push();
        ///
        ///    Gfx.DrawPoint(new IwVector3d(0, 0, 0));
        ///    Gfx.DrawPoint(new IwVector3d(1e16, 2e7, 1));
        ///
        ///    Gfx.Draw(); //Draws the points to the debug window.
        ///
        ///    Gfx.Pop(); //Closes the debug window.
        ///
        ///    Gfx.Push(); //Called second time after the debug window was closed.
        ///
        ///    Gfx.ZoomAll(); //Zooms out away from the cramped view to show the two points.
        /// }
        /// </code>
        /// </example>
        /// <seealso cref='Draw'/>
        public static void ZoomAll()
        {
            // Fires the zoom-all event with no arguments. Unlike Center, no point or radius is
            // supplied, so the handler must work out the extent of everything drawn.
            if (ZoomAllDebugWindowEvent != null)
                ZoomAllDebugWindowEvent();
        }

        #endregion /* debug window events */
        #region Text functions for the debug window

        /// <summary>
        /// Sets textPlace as the shared placement, then draws the string through the overload that
        /// takes an IwVector3d, passing the origin (0,0,0) as the point. Afterwards the shared
        /// placement is replaced by a new IwAxis2Placement(false). The placement that was active
        /// before the call is not put back, so a value set earlier with SetTextPlacement no longer
        /// applies after this method returns.
        /// </summary>
        public static void DrawString(string str, IwAxis2Placement textPlace, double scale)
        {
            SetTextPlacement(textPlace);
            DrawString(str, new IwVector3d(0, 0, 0), scale);

            // Runs only if the inner DrawString returns normally. If that call throws, textPlace
            // stays as the shared placement.
            SetTextPlacement(new IwAxis2Placement(false));
        }

        /// <summary>
        /// Draws a closed eight-sided loop filling the lower half of the glyph cell, with x from 0
        /// to 0.4 and y from 0 to 0.5. The last point repeats the first, (0.3,0.5), so the outline
        /// closes. The characters a, b, d, g, o, p and q reuse it as their bowl and add their stems
        /// separately.
        /// </summary>
        public static void DrawLowerCircle(IwVector3d point, double scale)
        {
            List<IwVector3d> curve = new List<IwVector3d>();

            curve.Add(new IwVector3d(0.3, 0.5, 0));
            curve.Add(new IwVector3d(0.4, 0.4, 0));
            curve.Add(new IwVector3d(0.4, 0.1, 0));
            curve.Add(new IwVector3d(0.3, 0.0, 0));
            curve.Add(new IwVector3d(0.1, 0.0, 0));
            curve.Add(new IwVector3d(0.0, 0.1, 0));
            curve.Add(new IwVector3d(0.0, 0.4, 0));
            curve.Add(new IwVector3d(0.1, 0.5, 0));
            curve.Add(new IwVector3d(0.3, 0.5, 0));
            DrawPartialCharacter(point, scale, curve);
        }

        /// <summary>
        /// Draws ch from a built-in table of strokes. Coordinates are in local glyph units: x runs
        /// 0..0.4 for every glyph except q, whose tail reaches 0.7; the baseline is y = 0; capitals
        /// and digits reach 1.0; lowercase bodies reach 0.5; descenders go down to -0.5. Each
        /// stroke is one list passed with the caller's point and scale to DrawPartialCharacter, and
        /// glyphs with several strokes clear and refill the list between calls.
        /// </summary>
        public static void DrawCharacter(char ch, IwVector3d point, double scale)
        {
            // A single list is reused for every stroke of one character. It must be cleared before
            // it is refilled, otherwise the earlier stroke's points would be passed again together
            // with the new ones.
            List<IwVector3d> curve = new List<IwVector3d>();

            switch (ch)
            {
                // A dot on the baseline, plus a short tail from (0.3,0) down to (0.15,-0.2) that
                // drops below the baseline.
                case ',':
                    DrawDot(new IwVector3d(0.2, 0.0, 0), point, scale);
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.15, -0.2, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // An arc from (0.2,0) bowing left to x = 0 and back to (0.2,1.0). The closing
                // parenthesis below uses the same points mirrored about x = 0.2 (0.05 becomes
                // 0.35, 0.0 becomes 0.4).
                case '(':
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.05, 0.2, 0));
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.0, 0.6, 0));
                    curve.Add(new IwVector3d(0.05, 0.8, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                case ')':
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.35, 0.2, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.6, 0));
                    curve.Add(new IwVector3d(0.35, 0.8, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A single horizontal stroke across the full glyph width at y = 0.5, which is half
                // the height of a capital.
                case '-':
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Drawn only as a dot, with no line strokes. It uses the same DrawDot helper as
                // the comma, i, and j, placed at (0.15,0).
                case '.':
                    DrawDot(new IwVector3d(0.15, 0.0, 0), point, scale);
                    break;
                // The lower bowl plus a right-hand stem that runs from the baseline up to the
                // bowl's top at 0.5.
                case 'a':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The lower bowl plus a left-hand stem that runs from the baseline up to the full
                // height of 1.0. The d case below uses the right-hand side instead.
                case 'b':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Traces the bowl outline from (0.4,0.1) around the bottom, up the left side and
                // across the top to (0.4,0.4). The right side between y 0.1 and 0.4 stays open.
                case 'c':
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                case 'd':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Starts with the crossbar at y = 0.3, then runs up the right side, around the top
                // and left side, and ends at (0.4,0.1), leaving the lower right side open.
                case 'e':
                    curve.Add(new IwVector3d(0.0, 0.3, 0));
                    curve.Add(new IwVector3d(0.4, 0.3, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two strokes: a stem at x = 0.1 with a hook at the top ending at (0.4,0.9), then
                // a crossbar at y = 0.5.
                case 'f':
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.9, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The lower bowl plus a descender. It starts at (0.4,0.5), drops to -0.4, and
                // curls left to end at (0,-0.3).
                case 'g':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, -0.4, 0));
                    curve.Add(new IwVector3d(0.3, -0.5, 0));
                    curve.Add(new IwVector3d(0.1, -0.5, 0));
                    curve.Add(new IwVector3d(0.0, -0.4, 0));
                    curve.Add(new IwVector3d(0.0, -0.3, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A full-height left stem, then a second stroke forming an arch from (0,0.4) over
                // the top to (0.4,0).
                case 'h':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A half-height stem at x = 0.2 and a dot at (0.15,0.6), just above the lowercase
                // body height of 0.5.
                case 'i':
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    DrawDot(new IwVector3d(0.15, 0.6, 0.0), point, scale);
                    break;
                // A single stroke running from the hook at (0,-0.3) below the baseline up to
                // (0.4,0.5). A dot is placed above it at (0.3,0.6).
                case 'j':
                    curve.Add(new IwVector3d(0.0, -0.3, 0));
                    curve.Add(new IwVector3d(0.0, -0.4, 0));
                    curve.Add(new IwVector3d(0.1, -0.5, 0));
                    curve.Add(new IwVector3d(0.3, -0.5, 0));
                    curve.Add(new IwVector3d(0.4, -0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    DrawDot(new IwVector3d(0.3, 0.6, 0.0), point, scale);
                    break;
                // A full-height stem, then two separate diagonals that both start from (0,0.4):
                // one down to (0.4,0) and one up to (0.4,0.8).
                case 'k':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.8, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A stem at x = 0.2 with a short flag at the top toward (0.1,1.0), and a separate
                // base stroke across the full width.
                case 'l':
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One half-height zigzag: up the left side, down to the baseline at the middle
                // (0.2,0), up to (0.4,0.5), and down the right side.
                case 'm':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One half-height stroke: up the left side, diagonally down to (0.4,0), then up
                // the right side to 0.5.
                case 'n':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Only the lower bowl is drawn. No extra stroke is added, so the list declared
                // above stays empty for this case.
                case 'o':
                    DrawLowerCircle(point, scale);
                    break;
                // The lower bowl plus a left stem that runs from the body top at 0.5 down to the
                // descender at -0.5.
                case 'p':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, -0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The lower bowl plus a right descender whose tail swings right out to x = 0.7.
                // This is the only glyph wider than 0.4.
                case 'q':
                    DrawLowerCircle(point, scale);
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, -0.4, 0));
                    curve.Add(new IwVector3d(0.5, -0.5, 0));
                    curve.Add(new IwVector3d(0.6, -0.5, 0));
                    curve.Add(new IwVector3d(0.7, -0.4, 0));
                    curve.Add(new IwVector3d(0.7, -0.3, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A half-height left stem, and a separate shoulder stroke from (0,0.4) over to
                // (0.4,0.4).
                case 'r':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A single twelve-point stroke. It has two half-height bends that meet at y =
                // 0.25, and it starts and ends with small end ticks at y 0.05 and 0.45.
                case 's':
                    curve.Add(new IwVector3d(0.0, 0.05, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.05, 0));
                    curve.Add(new IwVector3d(0.4, 0.2, 0));
                    curve.Add(new IwVector3d(0.3, 0.25, 0));
                    curve.Add(new IwVector3d(0.1, 0.25, 0));
                    curve.Add(new IwVector3d(0.0, 0.3, 0));
                    curve.Add(new IwVector3d(0.0, 0.45, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.45, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A stem at x = 0.2 that rises to 0.7, above the lowercase height, and a crossbar
                // at y = 0.5.
                case 't':
                    curve.Add(new IwVector3d(0.2, 0, 0));
                    curve.Add(new IwVector3d(0.2, 0.7, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A cup from (0,0.5) down round to (0.4,0.5). A second stroke then adds a short
                // tail on the right from (0.4,0.1) down to the baseline.
                case 'u':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke from the top left down to the middle of the baseline and up to the
                // top right, all within the lowercase height of 0.5.
                case 'v':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One four-segment stroke that alternates between the baseline and y = 0.5, using
                // x steps of 0.1.
                case 'w':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two separate diagonals that cross, each spanning the full lowercase box from the
                // baseline to 0.5.
                case 'x':
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The same cup as u. From (0.4,0.5) the stroke then continues straight down into
                // the descender, so the right side between y 0.1 and 0.5 is traced twice within
                // one stroke.
                case 'y':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, -0.4, 0));
                    curve.Add(new IwVector3d(0.3, -0.5, 0));
                    curve.Add(new IwVector3d(0.1, -0.5, 0));
                    curve.Add(new IwVector3d(0.0, -0.4, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke: the top bar, a diagonal from the top right to the bottom left, then
                // the bottom bar, all within the lowercase height.
                case 'z':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One polyline: the left leg up to the apex (0.2,1.0), the right leg down to
                // (0.4,0), then back up to (0.3,0.5) and left to (0.1,0.5), which forms the
                // crossbar.
                case 'A':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two bowls stacked one above the other. SemiCircleRight fills the list from a
                // base point at y = 0 and then at y = 0.5. Because the list is cleared in between,
                // each bowl is drawn as its own stroke.
                case 'B':
                    SemiCircleRight(new IwVector3d(0.0, 0.0, 0), curve);
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    SemiCircleRight(new IwVector3d(0.0, 0.5, 0), curve);
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A full-height version of c. It goes from (0.4,0.1) around the bottom, up the
                // left side and across the top to (0.4,0.9).
                case 'C':
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A closed outline whose last point repeats the first, (0,0). It has a straight
                // left side and corners cut on the right at y 0.1 and 0.9.
                case 'D':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One polyline for the whole letter. It goes along the bottom bar, up to the
                // middle, out along the middle arm to 0.3 and back, then up to the top and along
                // the top bar.
                case 'E':
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Like E but without the bottom bar. The stroke starts at the bottom of the stem
                // and retraces the middle arm in the same way.
                case 'F':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Starts with the inner bar at y = 0.5 and runs down the right side, around the
                // bottom and up the left side, ending at (0.4,0.9).
                case 'G':
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Three separate strokes: the left stem, the right stem, then the crossbar at y =
                // 0.5.
                case 'H':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Three separate strokes: the bottom serif, the centre stem at x = 0.2, then the
                // top serif.
                case 'I':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke: a hook from (0,0.5) around the bottom, then straight up the right
                // side to the full height.
                case 'J':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A stem, then two diagonals that both start from (0,0.5), the middle of the
                // full-height stem.
                case 'K':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke down the left side and along the base. It ends with a small upturn at
                // (0.4,0.1).
                case 'L':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two outer stems with the middle point at (0.2,0.5). Compared with m, the V in
                // the middle is upside down.
                case 'M':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke up the left side, diagonally down to the bottom right, then up the
                // right side.
                case 'N':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A closed nine-point outline that starts and ends at (0.4,0.9). The same points
                // are reused unchanged in Q and 0.
                case 'O':
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The stem only reaches y = 0.5. The bowl is then added from that point by
                // SemiCircleRight, which leaves the upper half without a separate stem.
                case 'P':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    SemiCircleRight(new IwVector3d(0.0, 0.5, 0), curve);
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The O outline, then a separate short tail from (0.3,0.1) to the bottom right
                // corner.
                case 'Q':
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.3, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Three strokes: a half-height stem, a leg from (0.2,0.5) to (0.4,0), and the
                // upper bowl built by SemiCircleRight from (0,0.5).
                case 'R':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    SemiCircleRight(new IwVector3d(0.0, 0.5, 0), curve);
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A full-height version of s in one twelve-point stroke. Its two bends meet at y =
                // 0.5.
                case 'S':
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.6, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A stem at x = 0.2, then the top bar across the full width at y = 1.0.
                case 'T':
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A full-height cup. As in u, a second stroke adds a tail on the right from
                // (0.4,0.1) to the baseline.
                case 'U':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke from the top left down to (0.2,0) and back up to the top right, at
                // full height.
                case 'V':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One four-segment stroke that alternates between the top at 1.0 and the baseline,
                // using x steps of 0.1.
                case 'W':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two crossing diagonals drawn as separate strokes, each spanning the full height.
                case 'X':
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The first stroke runs up the stem to the fork at (0.2,0.5) and on to the top
                // right. The second adds the top left arm down to the same fork.
                case 'Y':
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke: the top bar, a diagonal from the top right to the bottom left, then
                // the bottom bar, at full height.
                case 'Z':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // The same closed outline as O, plus a separate diagonal slash from the bottom
                // left to the top right.
                case '0':
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // A stem at x = 0.2 with a short flag at the top toward (0.1,0.9), and a separate
                // base bar across the full width.
                case '1':
                    curve.Add(new IwVector3d(0.1, 0.9, 0));
                    curve.Add(new IwVector3d(0.2, 1.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke: a rounded top, down the right side to 0.5, a diagonal to the bottom
                // left, then the base bar.
                case '2':
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke with two right-hand bows that meet at (0.3,0.5). It starts and ends
                // on the left side, at y 0.9 and 0.1.
                case '3':
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.4, 0.6, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Two strokes: an open corner from the top left down to 0.5 and across, then a
                // separate vertical at x = 0.2 that stops at 0.8.
                case '4':
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    curve.Clear();
                    curve.Add(new IwVector3d(0.2, 0.0, 0));
                    curve.Add(new IwVector3d(0.2, 0.8, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke that starts at the bottom left. It goes round the lower bowl to
                // (0,0.5), up the left side, and along the top bar.
                case '5':
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke that draws the lower loop first, starting and ending near (0,0.5),
                // then continues up the left side and curls over to (0.4,0.9).
                case '6':
                    curve.Add(new IwVector3d(0.0, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke: a small tick at the top left, the top bar, then a diagonal down to
                // the bottom left.
                case '7':
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.0, 1.0, 0));
                    curve.Add(new IwVector3d(0.4, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.0, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke around both loops of the figure eight. It starts at (0.3,0.5), goes
                // round the upper loop, crosses the middle, goes round the lower loop, and ends at
                // (0.1,0.5).
                case '8':
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.6, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.0, 0.6, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.3, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.4, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.0, 0.4, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // One stroke from the bottom left: along the bottom, up the right side, around the
                // top loop, and back across to (0.4,0.5) at the middle.
                case '9':
                    curve.Add(new IwVector3d(0.0, 0.1, 0));
                    curve.Add(new IwVector3d(0.1, 0.0, 0));
                    curve.Add(new IwVector3d(0.3, 0.0, 0));
                    curve.Add(new IwVector3d(0.4, 0.1, 0));
                    curve.Add(new IwVector3d(0.4, 0.9, 0));
                    curve.Add(new IwVector3d(0.3, 1.0, 0));
                    curve.Add(new IwVector3d(0.1, 1.0, 0));
                    curve.Add(new IwVector3d(0.0, 0.9, 0));
                    curve.Add(new IwVector3d(0.0, 0.6, 0));
                    curve.Add(new IwVector3d(0.1, 0.5, 0));
                    curve.Add(new IwVector3d(0.4, 0.5, 0));
                    DrawPartialCharacter(point, scale, curve);
                    break;
                // Any character without a case, such as a space or most punctuation, leaves the
                // switch without drawing anything and without any error.
                default:
                    break;
            }
        }
        #endregion
    }

    #endregion
}
