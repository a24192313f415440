/*
 * Stores per-face data for a local operation in an immutable struct and attaches it to a face as a
 * tagged attribute. The data covers face type, orientation, location, move, surface flip, bounding
 * faces, causing ids and face id. To change a field, FaceAttribute builds a new struct from the
 * current one with the copy constructor and stores it back into Data.
 */
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.CloneUtils;
using System.Collections.Generic;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// The fields are readonly, so any change means building a new value. The two lists are held by
    /// reference, so copies of the struct share the same list objects.
    /// </summary>
    public readonly struct LocalOpFaceInfo
    {
        public readonly FaceType FaceType;
        public readonly FaceOrientation Orientation;
        public readonly FaceLocation Location;
        public readonly MoveType Move;
        public readonly bool SurfaceFlipped;
        public readonly List<FaceBoundById> BoundedBy;
        public readonly List<int> CausingIds;
        public readonly int FaceId;

        public LocalOpFaceInfo(int faceId, FaceType type, FaceOrientation orientation, FaceLocation location, MoveType move, bool surfaceFlipped,  List<FaceBoundById> boundedBy, List<int>? causingIds = null)
        {
            FaceId = faceId;
            FaceType = type;
            Orientation = orientation;
            Location = location;
            Move = move;
            SurfaceFlipped = surfaceFlipped;
            BoundedBy = boundedBy;            
            // A null causingIds becomes a fresh empty list, while boundedBy is stored exactly as
            // passed.
            CausingIds = causingIds ?? new List<int>();
        }
        /// <summary>
        /// Each null argument keeps the value from toCopy, so this constructor can replace a field
        /// but cannot clear it to null. The localOpId argument, when given, replaces FaceId.
        /// </summary>
        public LocalOpFaceInfo(in LocalOpFaceInfo toCopy, int? localOpId = null, FaceType? type = null, FaceOrientation? orientation = null, FaceLocation? location = null, MoveType? move = null, bool? surfaceFlipped = null, List<FaceBoundById>? boundedBy = null, List<int>? causingIds = null)
        {
            this.FaceId = localOpId ?? toCopy.FaceId;
            this.FaceType = type ?? toCopy.FaceType;
            this.Orientation = orientation ?? toCopy.Orientation;
            this.Location = location ?? toCopy.Location;
            this.Move = move ?? toCopy.Move;
            this.SurfaceFlipped = surfaceFlipped ?? toCopy.SurfaceFlipped;            
            this.BoundedBy = boundedBy ?? toCopy.BoundedBy;
            this.CausingIds = causingIds ?? toCopy.CausingIds;
        }
    }

    public class FaceAttribute : IwTaggedDataAttribute<LocalOpFaceInfo>
    {
        /// <summary>
        /// Every instance is registered under the same fixed attribute id, whatever data it holds.
        /// </summary>
        public FaceAttribute(LocalOpFaceInfo data) : base(data, OblaVio.Attributes.AttributeIds.OpLocalOpFaceInfoAttrId)
        {
        }

        /// <summary>
        /// The struct comes back by value, but its lists are still the ones this attribute holds.
        /// </summary>
        public LocalOpFaceInfo GetLocalOpInfo() => Data;

        public void SetFaceType(FaceType faceType)
        {
            Data = new LocalOpFaceInfo(Data, type: faceType); // cannot set immutable struct value, need to recreate
        }

        public void SetFaceOrientation(FaceOrientation orientation)
        {
            Data = new LocalOpFaceInfo(Data, orientation: orientation);
        }

        public void SetMoveType(MoveType moveType)
        {
            Data = new LocalOpFaceInfo(Data, move: moveType);
        }

        public void SetSurfaceFlipped(bool value)
        {
            Data = new LocalOpFaceInfo(Data, surfaceFlipped: value);
        }

        public void AddFacebounds(List<FaceBoundById> faceBounds)
        {
            // The existing list is appended to in place. Any other LocalOpFaceInfo holding the
            // same list, including earlier copies of Data, sees the new bounds too, and the
            // rebuilt struct keeps that same list.
            var list = Data.BoundedBy;
            list.AddRange(faceBounds);
            Data = new LocalOpFaceInfo(Data, boundedBy: list);
        }

        protected override IwObject CloneImpl(CloneOpts? opts = null)
        {
            // The clone gets its own BoundedBy and CausingIds lists, holding the same elements.
            return new FaceAttribute(new LocalOpFaceInfo(Data,
                boundedBy: Data.BoundedBy is null ? null : new List<FaceBoundById>(Data.BoundedBy),
                causingIds: Data.CausingIds is null ? null : new List<int>(Data.CausingIds)));
        }
    }
}
