/*
 * IwCompositeCurveSegment pairs one curve with the gap values at its start and end, and its copy
 * constructor copies the curve too. Serialization writes the two gaps and then an owner reference
 * to the curve. For stored versions below 3, it also writes a byte and a direction flag first. On
 * reading, a false direction flag selects a setter that reverses the curve once its reference is
 * resolved. IwCurveItem is a singly linked node that records a curve's oriented end points, its
 * sense and the gap to the next item. AppendSeg splices a node in directly after another.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public class IwCompositeCurveSegment : IwObject
    {
        public IwCurve m_pParentCurve;
        public double m_dGapStart;
        public double m_dGapEnd;

        public IwCompositeCurveSegment(IwCurve pParentCurve, double dGapStart,
                double dGapEnd)
        {
            m_pParentCurve = pParentCurve;
            m_dGapStart = dGapStart;
            m_dGapEnd = dGapEnd;
        }   // PARAMETRIC-END

        
        ////
        // Copy Constructor
        //
        public IwCompositeCurveSegment(IwCompositeCurveSegment crSourceSegment)
        {
            // Copy gives the new segment its own curve, so editing one segment's curve does not
            // affect the source segment.
            m_pParentCurve = crSourceSegment.m_pParentCurve.Copy();
            m_dGapStart = crSourceSegment.m_dGapStart;
            m_dGapEnd = crSourceSegment.m_dGapEnd;
        }   // PARAMETRIC-END

        // Constructor
        public IwCompositeCurveSegment() { }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            if (opts.ObjVersion(SerializationType.eCompositeCurve) < 3)
            {
                writer.Write((byte)2);
                writer.Write(true);
            }
            writer.Write(m_dGapStart);
            writer.Write(m_dGapEnd);

            // The curve is written as an owned reference, so it is stored with this segment.
            writer.WriteReference(m_pParentCurve, ERefType.eOwner);
        }
        // Required serialization methods.
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            bool direction = true;
            if (opts.ObjVersion(SerializationType.eCompositeCurve) < 3)
            {
                reader.ReadByte(); // version
                direction = reader.ReadBoolean();
            }
            var parentSetter = _setParentCurve;
            if (!direction)
                parentSetter = _setParentCurveAndReverse;
            m_dGapStart = reader.ReadDouble();
            m_dGapEnd = reader.ReadDouble();
            // The reader calls the chosen setter with this segment and the resolved object. The
            // curve is therefore reversed only after it has been read, and only when the stored
            // direction flag was false.
            reader.ReadReference(this, parentSetter);

        }   // PARAMETRIC-END
        private static System.Action<IwObject, IwObject> _setParentCurveAndReverse = (curvSegment, obj) =>
        {
            ((IwCompositeCurveSegment)curvSegment).m_pParentCurve = obj as IwCurve;
            ((IwCompositeCurveSegment)curvSegment).m_pParentCurve.ReverseParameterization();
        };
        
        private static System.Action<IwObject, IwObject> _setParentCurve = (curvSegment, obj) => ((IwCompositeCurveSegment)curvSegment).m_pParentCurve = obj as IwCurve;
    }

    public class IwCurveItem
    {
        public IwCurve m_pCurve;
        public bool m_bSense; // true means the curve is in "natural" dir; FALSE same as "pCurve->Reverse()" .
        public IwVector3d m_Start; // always m_Start == [sense ? pCurve->StartPoint() : pCurve-> EndPoint()].
        public IwVector3d m_End; // always m_End == [sense ? pCurve->EndPoint() : pCurve-> StartPoint()].
        public IwCurveItem m_pNext;
        public double m_DistToNext;  // only valid when "this" is in a CurveItem list. Only used by FindChain
        public bool m_bUsed;  // only valid when "this" is in a CurveItem list. Only used by FindChain
        public IwCurveItem()
        {
            m_pCurve = null;
            m_bSense = true;
            m_pNext = null;
            // A huge default distance means no gap to a successor has been measured yet.
            m_DistToNext = 1.7976931348623158e+307;
            m_bUsed = false;

        }
        public static void AppendSeg(IwCurveItem pSegInList, IwCurveItem pNewSeg)
        {
            // The new item is inserted right after pSegInList, not at the end of the list.
            // Appending to the list head therefore makes the new item the first one.
            pNewSeg.m_pNext = pSegInList.m_pNext;
            pSegInList.m_pNext = pNewSeg;
        }
        
    }
}
