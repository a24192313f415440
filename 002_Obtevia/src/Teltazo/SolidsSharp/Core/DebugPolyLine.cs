using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Debug polyline for displaying a collection of points as a line
    /// </summary>
    /// <seealso cref="IwAObject" />
    public class DebugPolyLine : IwAObject
    {
        public List<IwVector3d> PolyLine => _polyLine;

        private readonly List<IwVector3d> _polyLine = new List<IwVector3d>();

        /// <summary>
        /// Default constructor of polyline
        /// </summary>
        public DebugPolyLine()
        {
        }

        /// <summary>
        /// Creates single point polyline
        /// </summary>
        /// <param name="point"> The point.</param>
        public DebugPolyLine(in IwVector3d point)
        {
            _polyLine.Add(point);
        }

        /// <summary>
        /// Creates simple line segment
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public DebugPolyLine(in IwVector3d start, in IwVector3d end)
        {
            _polyLine.Add(start);
            _polyLine.Add(end);
        }

        /// <summary>
        /// Create line with collection.
        /// </summary>
        /// <param name="polyLine">List of points defining poly line.</param>
        public DebugPolyLine(List<IwVector3d> polyLine)
        {
            _polyLine.AddRange(polyLine);
        }

        /// <inheritdoc />
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);

            // The count is written ahead of the points so that ReadFields knows how many vectors
            // follow; the two methods must keep the same field order.
            writer.Write(_polyLine.Count);
            for (var i = 0; i < _polyLine.Count; i++)
            {
                writer.Write(_polyLine[i]);
            }
        }

        /// <inheritdoc />
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);

            // Points are appended to whatever the list already holds, so reading into a non-empty
            // polyline keeps the old points in front.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; ++i)
            {
                var point = reader.ReadVector3d();
                _polyLine.Add(point);
            }
        }

        /// <inheritdoc />
        public override SerializationType ObjectType()
        {
            return SerializationType.eDebugPolyLine;
        }

        /// <inheritdoc />
        public override void Draw()
        {
            // This object is meant for saving and loading only, so drawing it always throws.
            throw new IwException($"Should not be called");
        }

        /// <summary>
        /// Read instance from stream of object data
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="opts">The serialization options.</param>
        public new static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // A fresh empty instance is filled by Init, so the loaded points are the only ones in
            // the list.
            var res = new DebugPolyLine();
            return res.Init(reader, opts);
        }
    }
}
