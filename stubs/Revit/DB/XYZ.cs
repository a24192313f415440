// Stand-in for the Revit API (Autodesk.Revit.DB): points, vectors, parameters and transforms, with only the
// members that the add-in and the geometry translation call, plus what the stand-in's own geometry needs.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector in model space, in internal units (feet). Immutable, compared by reference.</summary>
    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public double DistanceTo(XYZ source) => (this - source).Length;

        public override string ToString() => $"({X:G6}, {Y:G6}, {Z:G6})";

        internal static readonly XYZ Zero = new XYZ(0, 0, 0);
        internal static readonly XYZ BasisX = new XYZ(1, 0, 0);
        internal static readonly XYZ BasisY = new XYZ(0, 1, 0);
        internal static readonly XYZ BasisZ = new XYZ(0, 0, 1);

        internal double Length => Math.Sqrt(DotProduct(this));

        internal XYZ Cross(XYZ v) => new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        /// <summary>The unit vector; the zero vector stays zero.</summary>
        internal XYZ Normalize()
        {
            double length = Length;
            return length < 1e-300 ? this : this / length;
        }

        /// <summary>A unit vector perpendicular to this one, chosen from the world axis it is least aligned with.</summary>
        internal XYZ AnyPerpendicular()
        {
            XYZ n = Normalize();
            XYZ axis = Math.Abs(n.X) < 0.6 ? BasisX : (Math.Abs(n.Y) < 0.6 ? BasisY : BasisZ);
            return (axis - n * axis.DotProduct(n)).Normalize();
        }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double s) => new XYZ(a.X * s, a.Y * s, a.Z * s);
        public static XYZ operator *(double s, XYZ a) => a * s;
        public static XYZ operator /(XYZ a, double s) => new XYZ(a.X / s, a.Y / s, a.Z / s);
    }

    /// <summary>A point in a face's parameter space.</summary>
    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public double DistanceTo(UV source)
        {
            double du = U - source.U, dv = V - source.V;
            return Math.Sqrt(du * du + dv * dv);
        }

        public override string ToString() => $"({U:G6}, {V:G6})";
    }

    /// <summary>The box of a face's parameters.</summary>
    public class BoundingBoxUV
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; }
        public UV Max { get; set; }
    }

    /// <summary>An origin and three basis vectors; a surface's placement.</summary>
    public class Frame
    {
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; }
        public XYZ BasisX { get; }
        public XYZ BasisY { get; }
        public XYZ BasisZ { get; }
    }

    /// <summary>An affine map: point p goes to Origin + p.X BasisX + p.Y BasisY + p.Z BasisZ.</summary>
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ x, XYZ y, XYZ z)
        {
            Origin = origin;
            BasisX = x;
            BasisY = y;
            BasisZ = z;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public bool IsIdentity
        {
            get
            {
                const double tol = 1e-9;
                return Origin.Length < tol && (BasisX - XYZ.BasisX).Length < tol
                    && (BasisY - XYZ.BasisY).Length < tol && (BasisZ - XYZ.BasisZ).Length < tol;
            }
        }

        internal XYZ OfPoint(XYZ p) => Origin + OfVector(p);

        internal XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        internal double Determinant => BasisX.DotProduct(BasisY.Cross(BasisZ));

        /// <summary>
        /// The uniform scale of a conformal transform (orthogonal basis vectors of one length); anything else, which
        /// would turn circles into ellipses, is refused.
        /// </summary>
        internal double ConformalScale
        {
            get
            {
                double s = BasisX.Length;
                double tol = 1e-9 * Math.Max(1.0, s);
                if (Math.Abs(BasisY.Length - s) > tol || Math.Abs(BasisZ.Length - s) > tol
                    || Math.Abs(BasisX.DotProduct(BasisY)) > tol * s || Math.Abs(BasisY.DotProduct(BasisZ)) > tol * s
                    || Math.Abs(BasisZ.DotProduct(BasisX)) > tol * s || s < 1e-12)
                {
                    throw new ArgumentException("The transform is not conformal.");
                }
                return s;
            }
        }
    }
}
