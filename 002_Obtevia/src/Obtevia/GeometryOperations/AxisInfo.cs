/*
 * Bundles a 3D profile, the transformation that places it, an axis curve and groups of face ids,
 * and keeps them consistent through transforming, copying and binary round-tripping. Transform
 * moves the axis and the profile transformation together. Copy duplicates every part, including
 * each group's id list. Write and ReadAxisInfo share one fixed layout: profile, transformation,
 * axis, then the group count and, for each group, an id count followed by the ids, so the two
 * methods must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    public class AxisInfo
    {
        public AxisInfo(OblaVio.Profiles.Profile3D profile, OblaVio.Transformations.TransformSRT transformation, IwCurve axis, IList<FaceGroup> sidesGroups)
        {
            Profile = profile;
            ProfileTransformation = transformation;
            Axis = axis;
            SideGroups = sidesGroups;
        }

        public OblaVio.Profiles.Profile3D Profile { get; }
        
        public OblaVio.Transformations.TransformSRT ProfileTransformation { get; private set; }

        public IwCurve Axis { get; private set; }

        public IList<FaceGroup> SideGroups { get; }

        public HashSet<int> GetSideFaceIds()
        {
            // Flattens all groups into one set, so an id listed in several groups appears once;
            // groups [3,5] and [5,7] give {3,5,7}.
            return new HashSet<int>(SideGroups.SelectMany(group => group.FaceIds));
        }

        public void Transform(OblaVio.Transformations.TransformSRT transform)
        {
            // The axis becomes a transformed curve and the same transform is folded into
            // ProfileTransformation, so both stay in one frame; updating only one would pull the
            // profile away from its axis.
            Axis = Axis.GetTransformed(transform);
            ProfileTransformation = ProfileTransformation.ConcatenateBefore(transform);
        }

        public AxisInfo Copy()
        {
            var profile = Profile.Copy();
            var axis = Axis.Copy();
            // FaceGroup is a struct whose copies share one list, so each group's Copy is what
            // gives the new AxisInfo its own id lists.
            var sides = new List<FaceGroup>(SideGroups.Select(face => face.Copy()));
            var transformation = ProfileTransformation.Clone();
            return new AxisInfo(profile, transformation, axis, sides);
        }

        public void Write(BinaryWriter writer)
        {
            Profile.WriteBinary(writer);
            ProfileTransformation.SerializeBinary(writer);
            Axis.WriteBinary(writer);
            
            // Each count comes before its items so the reader knows how many Int32 values follow;
            // groups [3,5] and [7] are written as 2, 2, 3, 5, 1, 7.
            writer.Write(SideGroups.Count);
            foreach (var group in SideGroups)
            {
                writer.Write(group.FaceIds.Count);
                foreach (var id in group.FaceIds)
                {
                    writer.Write(id);    
                }
            }
        }

        public static AxisInfo ReadAxisInfo(BinaryReader reader)
        {
            var profile = ReadWriteUtils.ReadBinary<OblaVio.Profiles.Profile3D>(reader);
            var transformation = OblaVio.Transformations.TransformSRT.DeserializeBinary(reader);
            var axis = ReadWriteUtils.ReadBinary<IwCurve>(reader);
            var sides = new List<FaceGroup>();
            var sideCount = reader.ReadInt32();
            // The post-decrement loop runs exactly sideCount times, and a count of zero leaves the
            // group list empty.
            while(sideCount-- > 0)
            {
                var innerList = new List<int>();
                var innerCount = reader.ReadInt32();
                while (innerCount-- > 0)
                {
                    innerList.Add(reader.ReadInt32());
                }
                sides.Add(new FaceGroup(innerList));
            }
            return new AxisInfo(profile, transformation, axis, sides);
        }
    }

    /// <summary>
    /// Copying this struct copies only the list reference, so Add through any copy changes the list
    /// that every copy sees.
    /// </summary>
    public struct FaceGroup
    {   
        public IList<int> FaceIds => _faceIds;
        private readonly IList<int> _faceIds;

        /// <summary>
        /// The faceIds need to have the same axis
        /// </summary>
        /// <param name="idx"></param>
        public FaceGroup(int idx)
        {
            this._faceIds = new List<int>(){idx};
        }

        /// <summary>
        /// The faceIds need to have the same axis
        /// </summary>
        /// <param name="faceIds"></param>
        public FaceGroup(IList<int> faceIds)
        {
            this._faceIds = faceIds;
        }

        public void Add(int idx)
        {
            FaceIds.Add(idx);
        }

        public FaceGroup Copy()
        {
            return new FaceGroup(new List<int>(FaceIds));
        }
    }
}
