/*
 * Holds the axis and angle of a revolve sweep and round-trips them through a nested sweep object
 * in JSON. Both axis vectors are written as their ToString text and parsed back with
 * SerializationUtilities.ReadVector2d, while the angle is stored as a JSON number.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class RevolveSweepData : SweepReplayData
    {
        public IwVector2d RotationAxisPoint { get; set; }

        public IwVector2d RotationAxisDir { get; set; }

        public double RotationAngle { get; set; }

        public override void GetData(JObject result)
        {
            JProperty rotationAxisAttr = new JProperty(ReplayUtils.RotationAxisPointAttr, RotationAxisPoint.ToString());
            JProperty rotationDirAttr = new JProperty(ReplayUtils.RotationAxisDirAttr, RotationAxisDir.ToString());
            JProperty rotationAngleAttr = new JProperty(ReplayUtils.RotationAngleAttr, RotationAngle);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(rotationAxisAttr, rotationDirAttr, rotationAngleAttr));

            result.Merge(new JObject(sweepAttr));
        }

        public override bool ReadData(JObject data)
        {
            if (data == null) return false;
            try
            {
                // Both vectors must parse. The || short-circuits, so the direction is not read if
                // the point fails, and no field changes until both succeed.
                if (!SerializationUtilities.ReadVector2d(data[ReplayUtils.SweepAttr].Value<String>(ReplayUtils.RotationAxisPointAttr), out var vec1) ||
                    !SerializationUtilities.ReadVector2d(data[ReplayUtils.SweepAttr].Value<String>(ReplayUtils.RotationAxisDirAttr), out var vec2)) return false;
                RotationAxisPoint = vec1;
                RotationAxisDir = vec2;
                RotationAngle = data[ReplayUtils.SweepAttr].Value<double>(ReplayUtils.RotationAngleAttr);
            }
            catch (Exception)
            {
                return false;
            }
            // Unlike the path-based data classes, success needs no further check once the three
            // values are read without an exception.
            return true;
        }

        /// <summary>
        /// The angle is printed without rounding, while the vectors are rounded to two decimals.
        /// </summary>
        public override string Parameters() => $"  Rotation axis point: {RotationAxisPoint.ToStringDecimals(2)}{Environment.NewLine}" +
                                               $"  Rotation axis dir: {RotationAxisDir.ToStringDecimals(2)}{Environment.NewLine}" +
                                               $"  Rotation angle: {RotationAngle}{Environment.NewLine}";
    }
}
