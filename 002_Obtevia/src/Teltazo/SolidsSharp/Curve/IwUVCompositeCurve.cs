using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// One piece of a UV composite curve: a UV curve over an interval of its parameter that lies
    /// inside the surface's domain, with the periods (whole periods the piece was moved by, in U
    /// and V, to bring it into the domain), the boundary it runs along (if any), its orientation
    /// on the face, the UV tolerance used when it was split off, and the offset that takes its
    /// curve parameter to the composite's (composite parameter = curve parameter + offset).
    /// </summary>
    public class IwUVComponentCurve : IwObject
    {
        /// <summary>The UV curve of the piece.</summary>
        public IwCurve Curve { get; internal set; }

        /// <summary>The interval of the curve that the piece uses.</summary>
        public IwExtent1d CurveInterval { get; internal set; }

        /// <summary>Composite parameter minus curve parameter.</summary>
        public double CompositeIntervalOffset { get; internal set; }

        /// <summary>Position of the piece in its composite.</summary>
        public int Index { get; internal set; }

        /// <summary>Whole periods in U the piece was moved by to come into the domain.</summary>
        public int UPeriod { get; internal set; }

        /// <summary>Whole periods in V the piece was moved by to come into the domain.</summary>
        public int VPeriod { get; internal set; }

        /// <summary>Orientation of the face the curve trims.</summary>
        public IwOrientationType Orientation { get; internal set; }

        /// <summary>
        /// The direction of the domain boundary the piece runs along (UDirection: a boundary of
        /// constant u), or null when it crosses the domain.
        /// </summary>
        public IwSrfParamType? LiesOnBoundary { get; internal set; }

        /// <summary>The UV tolerance of the piece.</summary>
        public double Tolerance { get; internal set; }

        /// <summary>The interval of the piece in composite parameters.</summary>
        public IwExtent1d CompositeInterval => new IwExtent1d(CurveInterval.Min + CompositeIntervalOffset, CurveInterval.Max + CompositeIntervalOffset);

        public IwUVComponentCurve(IwCurve curve, IwExtent1d curveInterval, double compositeIntervalOffset, int index,
            int uPeriod, int vPeriod, IwOrientationType orientation, IwSrfParamType? liesOnBoundary, double tolerance)
        {
            Curve = curve;
            CurveInterval = curveInterval;
            CompositeIntervalOffset = compositeIntervalOffset;
            Index = index;
            UPeriod = uPeriod;
            VPeriod = vPeriod;
            Orientation = orientation;
            LiesOnBoundary = liesOnBoundary;
            Tolerance = tolerance;
        }

        /// <summary>A copy owning a copy of the curve.</summary>
        public IwUVComponentCurve(IwUVComponentCurve source)
        {
            Curve = source.Curve?.Copy();
            CurveInterval = source.CurveInterval;
            CompositeIntervalOffset = source.CompositeIntervalOffset;
            Index = source.Index;
            UPeriod = source.UPeriod;
            VPeriod = source.VPeriod;
            Orientation = source.Orientation;
            LiesOnBoundary = source.LiesOnBoundary;
            Tolerance = source.Tolerance;
        }

        internal IwUVComponentCurve() { }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwUVComponentCurve(this);

        /// <summary>The curve parameter of a composite parameter.</summary>
        public double ToCurveParameter(double compositeParameter) => compositeParameter - CompositeIntervalOffset;

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The order must match ReadFields.
            writer.Write(CurveInterval.Min);
            writer.Write(CurveInterval.Max);
            writer.Write(CompositeIntervalOffset);
            writer.Write(Index);
            writer.Write(UPeriod);
            writer.Write(VPeriod);
            writer.Write((int)Orientation);
            writer.Write(LiesOnBoundary.HasValue ? (int)LiesOnBoundary.Value : -1);
            writer.Write(Tolerance);
            writer.WriteReference(Curve, ERefType.eOwner);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            double min = reader.ReadDouble();
            double max = reader.ReadDouble();
            CurveInterval = new IwExtent1d(min, max);
            CompositeIntervalOffset = reader.ReadDouble();
            Index = reader.ReadInt32();
            UPeriod = reader.ReadInt32();
            VPeriod = reader.ReadInt32();
            Orientation = (IwOrientationType)reader.ReadInt32();
            int boundary = reader.ReadInt32();
            LiesOnBoundary = boundary < 0 ? null : (IwSrfParamType)boundary;
            Tolerance = reader.ReadDouble();
            reader.ReadReference(this, _setCurve);
        }

        private static readonly Action<IwObject, IwObject> _setCurve = (component, obj) => ((IwUVComponentCurve)component).Curve = obj as IwCurve;

        public override SerializationType ObjectType() => SerializationType.eUVComponentCurve;

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) => new IwUVComponentCurve().Init(reader, opts);
    }

    /// <summary>
    /// A UV curve of a face on a periodic surface cut into pieces that each lie inside the
    /// surface's domain (IwSurface.SubdivideUVCurveToDomain): the pieces follow one another in
    /// the composite's parameter, each keeping its own curve; the composite evaluates the piece
    /// holding the parameter. Pieces that run along a periodic boundary make the curve a seam.
    /// </summary>
    public class IwUVCompositeCurve : IwCurve
    {
        private List<IwUVComponentCurve> m_components = new List<IwUVComponentCurve>();

        /// <summary>The surface whose domain the pieces lie in.</summary>
        public IwSurface Surface { get; private set; }

        /// <summary>Orientation of the face the curve trims (that of its first piece).</summary>
        public IwOrientationType Orientation { get; private set; } = IwOrientationType.UnknownOrientation;

        /// <summary>The pieces, in the order of the composite parameter.</summary>
        public List<IwUVComponentCurve> Components => m_components;

        /// <summary>Number of pieces.</summary>
        public int NumComponents => m_components.Count;

        /// <summary>A UV composite curve on the surface, with no pieces yet.</summary>
        public IwUVCompositeCurve(IwSurface surface) : base(IwConstants.IW_SP_2D)
        {
            Surface = surface;
        }

        /// <summary>A copy owning copies of the pieces, on the same surface.</summary>
        public IwUVCompositeCurve(IwUVCompositeCurve source) : base(source)
        {
            Surface = source.Surface;
            Orientation = source.Orientation;
            foreach (var component in source.m_components)
                m_components.Add(new IwUVComponentCurve(component));
        }

        internal IwUVCompositeCurve() { }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwUVCompositeCurve(this);

        /// <summary>
        /// Appends a piece: the curve over the interval (its whole natural interval when the
        /// interval is wider), placed right after the last piece in the composite's parameter
        /// (the first piece keeps its own parameters), with its periods, boundary, orientation
        /// and UV tolerance. The composite takes the orientation of its first piece.
        /// </summary>
        public void AddUVComponent(IwCurve curve, IwExtent1d interval, IwSrfParamType? liesOnBoundary, int uPeriod, int vPeriod,
            IwOrientationType orientation, double tolerance)
        {
            IwExtent1d natural = curve.NaturalInterval;
            var used = new IwExtent1d(Math.Max(interval.Min, natural.Min), Math.Min(interval.Max, natural.Max));
            double start = m_components.Count == 0 ? used.Min : m_components[^1].CompositeInterval.Max;
            if (m_components.Count == 0)
                Orientation = orientation;
            m_components.Add(new IwUVComponentCurve(curve, used, start - used.Min, m_components.Count, uPeriod, vPeriod,
                orientation, liesOnBoundary, tolerance));
        }

        /// <summary>
        /// True when every piece runs along a domain boundary in a direction in which the
        /// surface's domain is a full period (so the curve lies on a seam), false otherwise, null
        /// without pieces.
        /// </summary>
        public bool? IsSeam
        {
            get
            {
                if (m_components.Count == 0)
                    return null;
                IwPeriodicUVDomain? domain = Surface?.PeriodicUVDomain;
                foreach (var component in m_components)
                {
                    if (component.LiesOnBoundary is not IwSrfParamType side)
                        return false;
                    if (domain is IwPeriodicUVDomain d)
                    {
                        bool fullPeriod = side == IwSrfParamType.UDirection
                            ? d.IsPeriodicU && d.UInterval.IsFullPeriod
                            : d.IsPeriodicV && d.VInterval.IsFullPeriod;
                        if (!fullPeriod)
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The whole periods (U, V) between the first and the last piece: how many periods the
        /// curve crosses from its start to its end.
        /// </summary>
        public (int U, int V) PeriodChangeAtEndPoints
        {
            get
            {
                if (m_components.Count == 0)
                    return (0, 0);
                var first = m_components[0];
                var last = m_components[^1];
                return (last.UPeriod - first.UPeriod, last.VPeriod - first.VPeriod);
            }
        }

        /// <summary>
        /// When the curve is a seam, adds to the list its image on the other side of the seam:
        /// a copy whose pieces are moved by one period across the domain (towards the far
        /// boundary of the direction they run along).
        /// </summary>
        public void GetBothSidesIfSeam(List<IwCurve> curves)
        {
            if (IsSeam != true || Surface == null)
                return;
            IwPeriodicUVDomain domain = Surface.PeriodicUVDomain;
            var other = new IwUVCompositeCurve(this);
            foreach (var component in other.m_components)
            {
                IwSrfParamType side = component.LiesOnBoundary!.Value;
                component.Curve.EvaluatePoint(component.CurveInterval.Evaluate(0.5), out IwVector3d mid);
                IwVector3d shift;
                if (side == IwSrfParamType.UDirection)
                {
                    double period = domain.UPeriod ?? domain.UInterval.GetLength();
                    bool nearMin = Math.Abs(mid.x - domain.MinU) <= Math.Abs(mid.x - domain.MaxU);
                    shift = new IwVector3d(nearMin ? period : -period, 0.0, 0.0);
                    component.UPeriod += nearMin ? -1 : 1;
                }
                else
                {
                    double period = domain.VPeriod ?? domain.VInterval.GetLength();
                    bool nearMin = Math.Abs(mid.y - domain.MinV) <= Math.Abs(mid.y - domain.MaxV);
                    shift = new IwVector3d(0.0, nearMin ? period : -period, 0.0);
                    component.VPeriod += nearMin ? -1 : 1;
                }
                component.Curve.Transform(IwAxis2Placement.Translation(shift), null);
            }
            curves.Add(other);
        }

        /// <summary>
        /// The piece holding the composite parameter: at a joint the earlier piece when
        /// fromLeft, else the later one; parameters outside go to the first or last piece.
        /// </summary>
        private IwUVComponentCurve my_component_at(double parameter, bool fromLeft)
        {
            if (m_components.Count == 0)
                throw new IwException("IwUVCompositeCurve has no components");
            for (int i = 0; i < m_components.Count; i++)
            {
                IwExtent1d range = m_components[i].CompositeInterval;
                if (fromLeft ? parameter <= range.Max : parameter < range.Max)
                    return m_components[i];
            }
            return m_components[^1];
        }

        public override IwExtent1d NaturalInterval
        {
            get
            {
                if (m_components.Count == 0)
                    return new IwExtent1d(0.0, 0.0);
                return new IwExtent1d(m_components[0].CompositeInterval.Min, m_components[^1].CompositeInterval.Max);
            }
        }

        public override int Degree
        {
            get
            {
                int degree = 1;
                foreach (var component in m_components)
                    degree = Math.Max(degree, component.Curve.Degree);
                return degree;
            }
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            var component = my_component_at(dParameter, bFromLeft);
            component.Curve.Evaluate(component.ToCurveParameter(dParameter), lNumDerivatives, bFromLeft, aPointAndDerivatives);
        }

        /// <summary>The joints of the pieces and the knots of each piece, in composite parameters.</summary>
        public override void GetKnots(List<double> rKnots)
        {
            rKnots.Clear();
            var pieceKnots = new List<double>();
            foreach (var component in m_components)
            {
                IwExtent1d range = component.CompositeInterval;
                if (rKnots.Count == 0 || rKnots[^1] < range.Min)
                    rKnots.Add(range.Min);
                pieceKnots.Clear();
                component.Curve.GetKnots(pieceKnots);
                foreach (double knot in pieceKnots)
                {
                    double t = knot + component.CompositeIntervalOffset;
                    if (t > range.Min && t < range.Max)
                        rKnots.Add(t);
                }
                rKnots.Add(range.Max);
            }
        }

        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            foreach (var component in m_components)
                component.Curve.Transform(crRotateNMove, cpOptScale);
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var mirrored = new IwUVCompositeCurve(Surface) { Orientation = Orientation };
            mirrored.m_lDim = m_lDim;
            foreach (var component in m_components)
            {
                IwCurve curve = component.Curve.CreateMirrorCurve(mirrorPlane);
                mirrored.m_components.Add(new IwUVComponentCurve(curve, curve.NaturalInterval,
                    component.CompositeInterval.Min - curve.NaturalInterval.Min, component.Index, component.UPeriod, component.VPeriod,
                    component.Orientation, component.LiesOnBoundary, component.Tolerance));
            }
            return mirrored;
        }

        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            var projected = new IwUVCompositeCurve(Surface) { Orientation = Orientation };
            projected.m_lDim = m_lDim;
            foreach (var component in m_components)
            {
                component.Curve.CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                    rProjDirOrCenterOfProj, out IwCurve curve);
                projected.m_components.Add(new IwUVComponentCurve(curve, curve.NaturalInterval,
                    component.CompositeInterval.Min - curve.NaturalInterval.Min, component.Index, component.UPeriod, component.VPeriod,
                    component.Orientation, component.LiesOnBoundary, component.Tolerance));
            }
            rpProjectedCurve = projected;
        }

        /// <summary>
        /// The pieces' splines (each over its interval) joined, with the composite's interval.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            var splines = new List<IwBSplineCurve>(m_components.Count);
            foreach (var component in m_components)
            {
                var spline = new IwBSplineCurve(component.Curve.GetNURBS(bAnalytic));
                IwExtent1d interval = component.CurveInterval;
                if (!my_same(interval, spline.NaturalInterval))
                    spline.Trim(ref interval);
                splines.Add(spline);
            }
            IwBSplineCurve joined = splines.Count == 1 ? splines[0] : IwBSplineCurve.CreateByJoining(splines);
            joined.EditParameterization(NaturalInterval);
            return joined;
        }

        public override ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            using var _splines = ObjectPool.CheckoutList<IwBSplineCurve>(m_components.Count, out var pieces);
            using var _orientations = ObjectPool.CheckoutList(m_components.Count, out List<bool> orientations);
            foreach (var component in m_components)
            {
                var piece = new IwBSplineCurve(component.Curve.GetNURBS(bAnalytic));
                IwExtent1d interval = component.CurveInterval;
                if (!my_same(interval, piece.NaturalInterval))
                    piece.Trim(ref interval);
                pieces.Add(piece);
                orientations.Add(true);
            }
            var checkout = IwBSplineCurve.PooledCreateByJoining(pieces, orientations, out spline);
            spline.EditParameterization(NaturalInterval);
            return checkout;
        }

        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            var manager = ObjectPool.CheckoutObject<IwUVCompositeCurve>();
            IwUVCompositeCurve result;
            if (manager.Object == null)
                manager.Object = result = new IwUVCompositeCurve();
            else
                result = manager.Get<IwUVCompositeCurve>();
            result.PooledInit(m_lDim);
            result.Surface = Surface;
            result.Orientation = Orientation;
            result.m_components = new List<IwUVComponentCurve>(m_components.Count);
            foreach (var component in m_components)
                result.m_components.Add(new IwUVComponentCurve(component));
            copy = result;
            return manager;
        }

        /// <summary>
        /// Reverses the direction: the pieces are taken in the opposite order, each curve
        /// reversed, and laid out again over the same composite interval. rNewInterval receives
        /// the reversed image of crOldInterval (t becomes a + b - t).
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            IwExtent1d whole = NaturalInterval;
            double sum = whole.Min + whole.Max;
            var reversed = new List<IwUVComponentCurve>(m_components.Count);
            for (int i = m_components.Count - 1; i >= 0; i--)
            {
                var component = m_components[i];
                IwExtent1d range = component.CompositeInterval;
                IwExtent1d newCurveInterval = component.CurveInterval;
                component.Curve.ReverseParameterization(component.CurveInterval, ref newCurveInterval);
                component.CurveInterval = newCurveInterval;
                // The piece now covers [a + b - max, a + b - min] of the composite.
                component.CompositeIntervalOffset = (sum - range.Max) - newCurveInterval.Min;
                component.Index = reversed.Count;
                component.Orientation = component.Orientation switch
                {
                    IwOrientationType.SameOrientation => IwOrientationType.OppositeOrientation,
                    IwOrientationType.OppositeOrientation => IwOrientationType.SameOrientation,
                    _ => component.Orientation,
                };
                reversed.Add(component);
            }
            m_components = reversed;
            if (m_components.Count > 0)
                Orientation = m_components[0].Orientation;
            rNewInterval = new IwExtent1d(sum - crOldInterval.Max, sum - crOldInterval.Min);
        }

        /// <summary>Moves the start (or end) point of the first (or last) piece.</summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            if (m_components.Count == 0)
                return false;
            var component = editStartPoint ? m_components[0] : m_components[^1];
            bool edited = component.Curve.EditEndPoint(newEndPoint, editStartPoint, optWeight, tol);
            if (edited)
            {
                IwExtent1d natural = component.Curve.NaturalInterval;
                IwExtent1d used = component.CurveInterval;
                if (used.Min < natural.Min || used.Max > natural.Max)
                    component.CurveInterval = new IwExtent1d(Math.Max(used.Min, natural.Min), Math.Min(used.Max, natural.Max));
            }
            return edited;
        }

        /// <summary>
        /// Maps the composite interval linearly onto the new one: every piece's curve is given
        /// the part of the new interval its range maps to (so the offsets become zero).
        /// </summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            IwExtent1d whole = NaturalInterval;
            if (whole.Length <= 0.0)
                return;
            double scale = crNewParameterization.Length / whole.Length;
            foreach (var component in m_components)
            {
                IwExtent1d range = component.CompositeInterval;
                var newRange = new IwExtent1d(crNewParameterization.Min + (range.Min - whole.Min) * scale,
                    crNewParameterization.Min + (range.Max - whole.Min) * scale);
                if (!my_same(component.CurveInterval, component.Curve.NaturalInterval))
                {
                    IwExtent1d used = component.CurveInterval;
                    component.Curve.Trim(ref used);
                }
                component.Curve.EditParameterization(newRange);
                component.CurveInterval = newRange;
                component.CompositeIntervalOffset = 0.0;
            }
        }

        /// <summary>
        /// Keeps the pieces overlapping the interval, the first and last cut to it; the
        /// parameters of the points kept do not change. The interval receives the result's.
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            IwExtent1d whole = NaturalInterval;
            if (whole.IsContainedBy(crTrimInterval))
            {
                crTrimInterval = whole;
                return;
            }
            double min = Math.Max(crTrimInterval.Min, whole.Min), max = Math.Min(crTrimInterval.Max, whole.Max);
            var kept = new List<IwUVComponentCurve>();
            foreach (var component in m_components)
            {
                IwExtent1d range = component.CompositeInterval;
                if (range.Max <= min && !(range.Max == min && range.Min == min))
                    continue;
                if (range.Min >= max && kept.Count > 0)
                    break;
                double from = Math.Max(range.Min, min), to = Math.Min(range.Max, max);
                if (from > range.Min || to < range.Max)
                {
                    var curveRange = new IwExtent1d(from - component.CompositeIntervalOffset, to - component.CompositeIntervalOffset);
                    component.Curve.Trim(ref curveRange);
                    component.CompositeIntervalOffset = from - curveRange.Min;
                    component.CurveInterval = curveRange;
                }
                component.Index = kept.Count;
                kept.Add(component);
            }
            m_components = kept;
            crTrimInterval = NaturalInterval;
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            // The order must match ReadFields: surface, orientation, pieces.
            writer.WriteReference(Surface, ERefType.eSoft);
            writer.Write((int)Orientation);
            writer.Write(m_components.Count);
            foreach (var component in m_components)
                component.WriteFields(writer, opts);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            reader.ReadReference(this, _setSurface);
            Orientation = (IwOrientationType)reader.ReadInt32();
            int count = reader.ReadInt32();
            m_components = new List<IwUVComponentCurve>(count);
            for (int i = 0; i < count; i++)
            {
                var component = new IwUVComponentCurve();
                component.ReadFields(reader, opts);
                m_components.Add(component);
            }
        }

        /// <summary>Whether two intervals have the same ends, to a relative 1e-12.</summary>
        private static bool my_same(in IwExtent1d a, in IwExtent1d b)
        {
            double tol = 1e-12 * (1.0 + Math.Abs(a.Min) + Math.Abs(a.Max));
            return Math.Abs(a.Min - b.Min) <= tol && Math.Abs(a.Max - b.Max) <= tol;
        }

        private static readonly Action<IwObject, IwObject> _setSurface = (curve, obj) => ((IwUVCompositeCurve)curve).Surface = obj as IwSurface;

        public override SerializationType ObjectType() => SerializationType.eUVCompositeCurve;

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) => new IwUVCompositeCurve().Init(reader, opts);
    }
}
