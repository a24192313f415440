/*
 * Represents a planar profile as an ordered outer loop of curves plus any number of inner loops,
 * with a flag saying whether the profile is closed. Transforming, copying and converting splines
 * to analytic curves all walk every loop curve by curve. Mirroring transforms reverse the order of
 * curves in each loop. The object serializes itself as the closed flag followed by counted, owned
 * curve references. Equality matches loops up to a cyclic shift of their curves and pairs inner
 * loops in any order.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.BrepCompare;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Profiles
{
    public class Profile2D : IwObject
    {
        /// <summary>
        /// The constructors replace both lists, so these initial empty lists only survive through
        /// the private constructor, where ReadFields appends to them.
        /// </summary>
        private readonly List<IwCurve> _outerLoop = new List<IwCurve>();
        private readonly List<List<IwCurve>> _innerLoops = new List<List<IwCurve>>();

        private bool _isClosed;

        /// <summary>
        /// These properties hand out the profile's own lists, not copies, so edits through them
        /// change this profile in place.
        /// </summary>
        public List<IwCurve> OuterLoop => _outerLoop;
        public List<List<IwCurve>> InnerLoops => _innerLoops;
        public bool IsClosed => _isClosed;

        /// <summary>
        /// Keeps the caller's list object itself and starts with no inner loops; this is the only
        /// constructor that can make an open profile.
        /// </summary>
        public Profile2D(List<IwCurve> outerLoop, bool isClosed)
        {
            _outerLoop = outerLoop;
            _innerLoops = new List<List<IwCurve>>();
            _isClosed = isClosed;
        }

        /// <summary>
        /// A profile built with inner loops is always marked closed.
        /// </summary>
        public Profile2D(List<IwCurve> outerLoop, List<List<IwCurve>> innerLoops)
        {
            _outerLoop = outerLoop;
            _innerLoops = innerLoops;
            _isClosed = true;
        }

        /// <summary>
        /// Each curve goes through transform.GetTransformedCurve into new lists, so this profile's
        /// lists are left untouched.
        /// </summary>
        public Profile2D GetTransformed(TransformSRT2D transform)
        {
            List<IwCurve> transformedOuterLoop = new List<IwCurve>(OuterLoop.Select(c => transform.GetTransformedCurve(c)));
            List<List<IwCurve>> transformedInnerLoops = new List<List<IwCurve>>(InnerLoops.Select(l => new List<IwCurve>(l.Select(c => transform.GetTransformedCurve(c)))));

            // A mirroring transform reverses the order of curves in every loop; the curves
            // themselves only pass through the transform.
            if (transform.HasFlip)
            {
                transformedOuterLoop.Reverse();
                foreach (List<IwCurve> loop in transformedInnerLoops)
                {
                    loop.Reverse();
                }
            }

            // With inner loops the result is forced closed; without them the original IsClosed
            // flag carries over.
            if (transformedInnerLoops.Any())
            {
                return new Profile2D(transformedOuterLoop, transformedInnerLoops);
            }
            else
            {
                return new Profile2D(transformedOuterLoop, IsClosed);
            }
        }

        /// <summary>
        /// Builds the 3D profile the same way as GetTransformed, using the 3D transform's curve
        /// mapping.
        /// </summary>
        public Profile3D GetTransformed3D(TransformSRT transform)
        {
            List<IwCurve> transformedOuterLoop = new List<IwCurve>(OuterLoop.Select(c => transform.GetTransformedCurve(c)));
            List<List<IwCurve>> transformedInnerLoops = new List<List<IwCurve>>(InnerLoops.Select(l => new List<IwCurve>(l.Select(c => transform.GetTransformedCurve(c)))));
            // The profile's plane normal is taken as +Z, so the 3D normal is +Z carried through
            // the transform.
            IwVector3d transformedVec = transform.TransformVector(IwVector3d.UnitZ);

            if (transform.HasFlip)
            {
                transformedOuterLoop.Reverse();
                foreach (List<IwCurve> loop in transformedInnerLoops)
                {
                    loop.Reverse();
                }
            }

            if (transformedInnerLoops.Any())
            {
                return new Profile3D(transformedOuterLoop, transformedInnerLoops, transformedVec);
            }
            else
            {
                return new Profile3D(transformedOuterLoop, IsClosed, transformedVec);
            }
        }

        /// <summary>
        /// Copies every curve with curve.Copy(), so the new profile shares no curve objects or
        /// lists with this one.
        /// </summary>
        public Profile2D Copy()
        {
            List<IwCurve> outerLoop = new List<IwCurve>(OuterLoop.Count);
            foreach (IwCurve curve in OuterLoop)
            {
                outerLoop.Add(curve.Copy());
            }

            if (InnerLoops.Count == 0)
            {
                return new Profile2D(outerLoop, IsClosed);
            }
            else
            {
                List<List<IwCurve>> innerLoops = new List<List<IwCurve>>(InnerLoops.Count);
                foreach (List<IwCurve> loop in InnerLoops)
                {
                    List<IwCurve> newLoop = new List<IwCurve>(loop.Count);
                    foreach (IwCurve curve in loop)
                    {
                        newLoop.Add(curve.Copy());
                    }
                    innerLoops.Add(newLoop);
                }

                return new Profile2D(outerLoop, innerLoops);
            }
        }

        /// <summary>
        /// Works in place: each B-spline that reports a successful conversion is swapped for its
        /// analytic curve, and every other curve is left as it was.
        /// </summary>
        public void ConvertToFullAnalytics()
        {
            // Prepend puts the outer loop in front of the inner loops so one pass handles every
            // loop.
            foreach (List<IwCurve> loop in InnerLoops.Prepend(OuterLoop))
            {
                for (int i = 0; i < loop.Count; i++)
                {
                    if (loop[i] is IwBSplineCurve splinecurve
                        && splinecurve.TryConvertToFullAnalytics(out IwAnalyticCurve analytic))
                    {
                        // Writing by index changes only an element of the inner list, not the
                        // sequence being enumerated, so the foreach stays valid.
                        loop[i] = analytic;
                    }
                }
            }
        }

        public void Draw()
        {
            foreach (IwCurve curve in OuterLoop)
            {
                curve.Draw();
            }

            foreach (List<IwCurve> loop in InnerLoops)
            {
                foreach (IwCurve curve in loop)
                {
                    curve.Draw();
                }
            }
        }

        /// <summary>
        /// Layout: base fields, IsClosed, outer curve count and its owned curve references, inner
        /// loop count, then each loop's count and owned references; ReadFields must read in exactly
        /// this order.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            writer.Write(IsClosed);

            writer.Write(_outerLoop.Count);
            foreach (IwCurve curve in _outerLoop)
            {
                writer.WriteReference(curve, ERefType.eOwner);
            }

            writer.Write(InnerLoops.Count);
            foreach (List<IwCurve> loop in InnerLoops)
            {
                writer.Write(loop.Count);
                foreach (IwCurve curve in loop)
                {
                    writer.WriteReference(curve, ERefType.eOwner);
                }
            }
        }

        /// <summary>
        /// Mirrors WriteFields field for field; it appends to the lists the private constructor
        /// left empty.
        /// </summary>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);

            _isClosed = reader.ReadBoolean();

            int nrOfOuterLoopCurves = reader.ReadInt32();
            for (int i = 0; i < nrOfOuterLoopCurves; i++)
            {
                reader.ReadReference(this, _addOuterCurve);
            }

            int nrOfInnerLoops = reader.ReadInt32();
            for (int i = 0; i < nrOfInnerLoops; i++)
            {
                int nrOfInnerLoopCurves = reader.ReadInt32();
                // The list is added to _innerLoops at once and filled through the captured
                // callback, so it ends up in the profile whether the references resolve now or
                // later.
                List<IwCurve> curves = new List<IwCurve>();

                for (int j = 0; j < nrOfInnerLoopCurves; j++)
                {
                    reader.ReadReference(this, (_, obj) => curves.Add(obj as IwCurve));
                }

                _innerLoops.Add(curves);
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eProfile2d;
        }

        /// <summary>
        /// Used only by Read, leaving the empty lists from the field initializers for ReadFields to
        /// fill.
        /// </summary>
        private Profile2D()
        {

        }

        /// <summary>
        /// Takes the owning profile as its first argument, so one shared delegate serves every
        /// instance.
        /// </summary>
        private static readonly Action<IwObject, IwObject> _addOuterCurve = (profile, obj) => ((Profile2D)profile)._outerLoop.Add(obj as IwCurve);

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new Profile2D().Init(reader, in opts);
        }

        /// <summary>
        /// Profiles are equal when the closed flags match, the outer loops match up to a cyclic
        /// shift, and each inner loop matches a different inner loop of the other profile, in any
        /// order.
        /// </summary>
        public bool Equals(in Profile2D other, double tol)
        {
            if (IsClosed != other.IsClosed
                || !Equal(OuterLoop, other.OuterLoop, tol))
            {
                return false;
            }

            // Both null counts as equal, and exactly one null counts as unequal.
            if (InnerLoops == null
                && other.InnerLoops == null)
            {
                return true;
            }
            else if (InnerLoops == null
                || other.InnerLoops == null)
            {
                return false;
            }

            if (InnerLoops.Count != other.InnerLoops.Count)
            {
                return false;
            }

            // Each of the other profile's inner loops carries a flag, so a loop that has already
            // been matched cannot be paired a second time.
            IList<(List<IwCurve> loop, bool found)> loopsWithFlags = other.InnerLoops.Select(loop => (loop, false)).ToList();
            return InnerLoops.All(loop =>
            {
                for (int i = 0; i < loopsWithFlags.Count; i++)
                {
                    if (loopsWithFlags[i].found) // only try loops which we didn't find a match already
                    {
                        continue;
                    }
                    if (Equal(loop, loopsWithFlags[i].loop, tol))
                    {
                        loopsWithFlags[i] = (loopsWithFlags[i].loop, true);
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Two loops match when equal in length and the other loop, started at some curve and read
        /// forward, matches this loop curve by curve; a loop in reversed order does not match.
        /// </summary>
        private static bool Equal(List<IwCurve> loop, List<IwCurve> otherLoop, double tol)
        {
            if (loop.Count != otherLoop.Count)
            {
                return false;
            }

            // Curves are compared analytically within the caller's tolerance.
            CurveCompare compare = new CurveCompare
            {
                MatchLevel = MatchLevelType.AnalyticTolerant,
                Tolerance = new Tolerance(tol, 1e-10, 0.001)
            };

            // Example with [A,B,C] against [B,C,A]: j=0 compares A with B and fails; j=1 compares
            // A with C and fails; at j=2, A, B and C match other[2], other[0] and other[1],
            // otherStart reaches 3 and the method returns true.
            int otherStart = 0;
            // i counts how many curves from this loop we iterated over
            // j counts how many curves from the other loop we iterated over
            for (int i = 0, j = 0; i < loop.Count;)
            {
                if (j == otherLoop.Count)
                {
                    // we iterated over all curves from the other loop, but we
                    // did not find a match
                    break;
                }
                IwCurve thisCurve = loop[i];
                IwCurve otherCurve = otherLoop[(j + otherStart) % otherLoop.Count];

                if (!compare.Compare(thisCurve, otherCurve))
                {
                    // we found a mismatch
                    // - go to the next curve of the other loop as a potential match
                    // - reset other loop start to where we started
                    // - reset outer loop iterator 
                    j++;
                    otherStart = 0;
                    i = 0;
                    continue;
                }
                // we found a match
                i++; // test again with the next curve
                if (++otherStart == otherLoop.Count) // test with curves from the beginning if we reach the end of the loop
                {
                    // we reached the start again and did not find a mismatch
                    // this means that all curves of the other loop match our curves
                    return true;
                }
            }
            return false;
        }
    }
}
