/*
 * Adds a 3D normal vector to a wrapped 2D profile and passes loop and closed-flag access through
 * to it. Transforming maps every curve and the normal and reverses curve order under mirroring,
 * just as the 2D profile does. Copying duplicates curves and the normal. Serialization writes the
 * normal followed by an owned reference to the wrapped profile.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using OblaVio.Transformations;
using OblaVio.BrepCompare;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Profiles
{
    public class Profile3D : IwObject
    {
        /// <summary>
        /// The wrapped profile holds the loops and the closed flag, and the normal is stored beside
        /// it.
        /// </summary>
        private Profile2D _profile;
        private IwVector3d _normal;

        /// <summary>
        /// These properties read through _profile, so they need it assigned, which ReadFields does
        /// when reading.
        /// </summary>
        public List<IwCurve> OuterLoop => _profile.OuterLoop;
        public List<List<IwCurve>> InnerLoops => _profile.InnerLoops;
        public bool IsClosed => _profile.IsClosed;
        public IwVector3d Normal => _normal;

        /// <summary>
        /// Builds the wrapped profile from the loops; the lists are kept as passed.
        /// </summary>
        public Profile3D(List<IwCurve> outerLoop, bool isClosed, IwVector3d normal)
        {
            _profile = new Profile2D(outerLoop, isClosed);
            _normal = normal;
        }

        public Profile3D(List<IwCurve> outerLoop, List<List<IwCurve>> innerLoops, IwVector3d normal)
        {
            _profile = new Profile2D(outerLoop, innerLoops);
            _normal = normal;
        }

        /// <summary>
        /// Unlike Profile2D, each curve maps itself through c.GetTransformed, and the normal is
        /// carried through TransformVector.
        /// </summary>
        public Profile3D GetTransformed(TransformSRT transform)
        {
            List<IwCurve> transformedOuterLoop = new List<IwCurve>(OuterLoop.Select(c => c.GetTransformed(transform)));
            List<List<IwCurve>> transformedInnerLoops = new List<List<IwCurve>>(InnerLoops.Select(l => new List<IwCurve>(l.Select(c => c.GetTransformed(transform)))));
            IwVector3d transformedNormal = transform.TransformVector(Normal);

            // Under mirroring, curve order is reversed in every loop while the transformed normal
            // is kept as computed.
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
                return new Profile3D(transformedOuterLoop, transformedInnerLoops, transformedNormal);
            }
            else
            {
                return new Profile3D(transformedOuterLoop, IsClosed, transformedNormal);
            }
        }

        /// <summary>
        /// Curves and the normal are duplicated; as in Profile2D, a profile with inner loops comes
        /// back closed.
        /// </summary>
        public Profile3D Copy()
        {
            List<IwCurve> outerLoop = new List<IwCurve>(OuterLoop.Select(c => c.Copy()));
            List<List<IwCurve>> innerLoops = new List<List<IwCurve>>(InnerLoops.Select(l => new List<IwCurve>(l.Select(c => c.Copy()))));

            Normal.Copy(out IwVector3d normal);

            if (innerLoops.Any())
            {
                return new Profile3D(outerLoop, innerLoops, normal);
            }
            else
            {
                return new Profile3D(outerLoop, IsClosed, normal);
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
        /// Writes the normal first and the wrapped profile second; ReadFields depends on this
        /// order.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);
            writer.Write(Normal);
            writer.WriteReference(_profile, ERefType.eOwner);
        }

        /// <summary>
        /// The normal is read directly, and the profile is assigned through the _setProfile2D
        /// callback.
        /// </summary>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            _normal = reader.ReadVector3d();
            reader.ReadReference(this, _setProfile2D);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eProfile3d;
        }

        /// <summary>
        /// Leaves _profile null until ReadFields sets it.
        /// </summary>
        private Profile3D()
        {

        }

        /// <summary>
        /// The same delegate serves every instance, since it receives the target profile as its
        /// first argument.
        /// </summary>
        private static readonly Action<IwObject, IwObject> _setProfile2D = (profile, obj) => ((Profile3D)profile)._profile = obj as Profile2D;

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new Profile3D().Init(reader, in opts);
        }
    }
}
