using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
    /// <summary>
    /// How a box lies against a selection or clipping volume.
    /// </summary>
    public enum BoundsClassification
    {
        BoundsOutside,
        BoundsInside,
        BoundsMightIntersect,
    }

    /// <summary>
    /// A set of section planes that cut a model; each keeps the side where its offset is not
    /// positive. The planes are kept sorted, so two sets of the same planes are equal.
    /// </summary>
    public readonly struct SectionPlanes : IEquatable<SectionPlanes>
    {
        private readonly SectionPlane[] _planes;

        public static readonly SectionPlanes Empty = new SectionPlanes(Enumerable.Empty<SectionPlane>());

        public SectionPlanes(IEnumerable<SectionPlane> planes)
        {
            _planes = planes.Distinct().OrderBy(p => p).ToArray();
        }

        public int Count => _planes?.Length ?? 0;

        public IEnumerable<SectionPlane> GetPlanes => _planes ?? Enumerable.Empty<SectionPlane>();

        public SectionPlane Min() => _planes[0];

        /// <summary>
        /// The planes seen from the coordinates that transformation maps into the planes' space.
        /// </summary>
        public SectionPlanes InverseTransform(in Transformation transformation)
        {
            var inverse = transformation.Inverse();
            var translation = transformation.Translation;
            var scale = Math.Abs(transformation.Scale);
            return new SectionPlanes(GetPlanes.Select(plane => new SectionPlane(
                inverse.TransformUnit(in plane.Normal),
                (plane.Position - Vector3Double.Dot(plane.Normal, translation)) / scale)));
        }

        public bool Equals(SectionPlanes other) => GetPlanes.SequenceEqual(other.GetPlanes);
        public override bool Equals(object obj) => obj is SectionPlanes other && Equals(other);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            foreach (var plane in GetPlanes)
                hash.Add(plane);
            return hash.ToHashCode();
        }
    }
}
