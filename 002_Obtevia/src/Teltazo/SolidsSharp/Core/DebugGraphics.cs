using System.Collections.Generic;
using System.Drawing;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A debug-drawing sink for Gfx when no viewer is attached: RegisterEventHandlers points the
    /// Gfx drawing events at this instance, which records every point, line, polyline, triangle
    /// and drawn object with its colour until Erase (or Clear) empties it. Show, Draw, Push, Pop and
    /// ZoomAll have nothing to show and only count the requests.
    /// </summary>
    public sealed class DebugGraphics
    {
        /// <summary>The single sink.</summary>
        public static DebugGraphics Instance { get; } = new DebugGraphics();

        private readonly object _lock = new object();

        private DebugGraphics() { }

        /// <summary>Recorded points with their colours.</summary>
        public List<(IwVector3d point, Color color)> Points { get; } = new List<(IwVector3d, Color)>();

        /// <summary>Recorded polylines (lines as two-point polylines, triangles and fans as given).</summary>
        public List<(List<IwVector3d> points, Color color)> Polylines { get; } = new List<(List<IwVector3d>, Color)>();

        /// <summary>Recorded objects drawn through Gfx.DrawObject.</summary>
        public List<(IwAObject obj, Color color)> Objects { get; } = new List<(IwAObject, Color)>();

        /// <summary>How many times the window was asked to show or draw.</summary>
        public int DrawRequests { get; private set; }

        /// <summary>Whether the handlers are registered with Gfx.</summary>
        public bool IsRegistered { get; private set; }

        /// <summary>Points the Gfx events at this sink (again, replacing any other handlers).</summary>
        public void RegisterEventHandlers()
        {
            lock (_lock)
            {
                Gfx.DrawPointEvent = (in IwVector3d point, in Color color) => Add(point, color);
                Gfx.DrawPointsEvent = (List<IwVector3d> points, in Color color) =>
                {
                    foreach (IwVector3d p in points)
                        Add(p, color);
                };
                Gfx.DrawLineEvent = (in IwVector3d start, in IwVector3d end, in Color color) => Add(new List<IwVector3d> { start, end }, color);
                Gfx.DrawPolyLineEvent = (List<IwVector3d> points, in Color color) => Add(new List<IwVector3d>(points), color);
                Gfx.DrawTriangleEvent = (List<IwVector3d> points, in Color color) =>
                {
                    var closed = new List<IwVector3d>(points);
                    if (closed.Count > 0)
                        closed.Add(closed[0]);
                    Add(closed, color);
                };
                Gfx.DrawTriangleFanEvent = (List<IwVector3d> points, in Color color) => Add(new List<IwVector3d>(points), color);
                Gfx.DrawEvent = (IwAObject obj, in Color color) =>
                {
                    lock (_lock)
                        Objects.Add((obj, color));
                };
                Gfx.EraseDebugWindowEvent = Clear;
                Gfx.ShowDebugWindowEvent = () => { lock (_lock) DrawRequests++; };
                Gfx.DrawDebugWindowEvent = (bool printScreen, bool center) => { lock (_lock) DrawRequests++; };
                IsRegistered = true;
            }
        }

        /// <summary>Forgets everything recorded.</summary>
        public void Clear()
        {
            lock (_lock)
            {
                Points.Clear();
                Polylines.Clear();
                Objects.Clear();
            }
        }

        private void Add(IwVector3d point, Color color)
        {
            lock (_lock)
                Points.Add((point, color));
        }

        private void Add(List<IwVector3d> points, Color color)
        {
            lock (_lock)
                Polylines.Add((points, color));
        }
    }
}
