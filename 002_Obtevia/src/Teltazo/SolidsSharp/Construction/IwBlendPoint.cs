/*
 * Represents one point a blend curve passes through: a position, an ordered list of derivative
 * vectors, a continuity level, a weight and an optional plane normal with two angles. The
 * derivative list is copied into a list owned by the point on construction and in SetDerivs, so
 * later edits to the caller's list don't reach it. LoadDerivs unpacks the point into three
 * caller-owned lists, adding the position plus as many derivatives as the requested continuity
 * asks for. All fields are public, so other code can also read or change them directly.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Text;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwBlendPoint
    {
        /// <summary>
        /// A null pOptPlaneNormal leaves the normal as the zero vector. The two angle arguments are
        /// stored in the degree fields exactly as given.
        /// </summary>
        public IwBlendPoint(IwVector3d crPoint, List<IwVector3d> rDerivs, int lContinuity, IwVector3d? pOptPlaneNormal, double dBlendWeight, double dAngleFromPlane = 0, double dAngleInPlane = 0)
        {
            m_lContinuity = lContinuity;
            m_dBlendWeight = dBlendWeight;
            m_dAngleFromPlaneDeg = dAngleFromPlane;
            m_dAngleInPlaneDeg = dAngleInPlane;
            m_vPoint = crPoint;
            m_vPlaneNormal = new IwVector3d(0, 0, 0);
            if (pOptPlaneNormal != null)
                m_vPlaneNormal = pOptPlaneNormal.Value;

            m_vDerivs.AddRange(rDerivs);
        }

        /// <summary>
        /// Short form: the weight stays 1.0 from its initializer, both angles stay 0, and the plane
        /// normal is the default IwVector3d value.
        /// </summary>
        public IwBlendPoint(IwVector3d crPoint, List<IwVector3d> rDerivs, int lContinuity)
        {
            m_lContinuity = lContinuity;
            m_vPoint = crPoint;

            m_vDerivs.AddRange(rDerivs);
        }

        /// <summary>
        /// Copy constructor: the derivatives go into a new list, so later changes to the copy's
        /// list leave the source's list alone.
        /// </summary>
        public IwBlendPoint(IwBlendPoint crSrc)
        {
            m_vPlaneNormal = crSrc.m_vPlaneNormal;
            m_dBlendWeight = crSrc.m_dBlendWeight;
            m_dAngleFromPlaneDeg = crSrc.m_dAngleFromPlaneDeg;
            m_lContinuity = crSrc.m_lContinuity;
            m_dAngleInPlaneDeg = crSrc.m_dAngleInPlaneDeg;
            m_vPoint = crSrc.m_vPoint;
            m_dTwoSidedBlendExtension = crSrc.m_dTwoSidedBlendExtension;
            m_vDerivs.AddRange(crSrc.m_vDerivs);
        }

        /// <summary>
        /// Point-only form with no derivatives, so LoadDerivs on it yields only the position
        /// whatever continuity is asked for.
        /// </summary>
        public IwBlendPoint(IwVector3d cr3DPnt)
        {
            m_vPoint = cr3DPnt;
            m_lContinuity = 0;
            m_dBlendWeight = 1.0;
            m_dAngleFromPlaneDeg = 0.0;
            m_vPlaneNormal = new IwVector3d(0, 0, 0);
        }

        public void SetPoint(IwVector3d rNewPoint)
        {
            m_vPoint = rNewPoint;
        }

        public void SetTwoSidedBlendExtension(double dExtension)
        {
            m_dTwoSidedBlendExtension = dExtension;
        }

        /// <summary>
        /// Each step adds at most one vector and stops once the requested continuity is reached.
        /// Continuity 0 gives only the point, 1 adds m_vDerivs[0] to rTangents, 2 adds m_vDerivs[1]
        /// to rHigherOrderDerivs, and 3 adds m_vDerivs[2]. Any higher value also adds m_vDerivs[3],
        /// and entries past index 3 are never loaded. Example: continuity 2 with three stored
        /// derivatives appends one point, one tangent (index 0) and one higher-order vector (index
        /// 1).
        /// </summary>
        public void LoadDerivs(int lContinuityToLoad, List<IwVector3d> rPoints, List<IwVector3d> rTangents, List<IwVector3d> rHigherOrderDerivs)
        {
            rPoints.Add(m_vPoint);

            if(lContinuityToLoad == 0)
                return;
            

            // With no derivatives the method stops here even when higher continuity was asked for.
            // Across several points, rTangents can therefore end up with fewer entries than
            // rPoints.
            if (m_vDerivs.Count > 0)
                rTangents.Add(m_vDerivs[0]);
            else
                return;

            if(lContinuityToLoad == 1)
                return;
            

            // A missing derivative at this level is skipped rather than ending the method, so
            // rHigherOrderDerivs can hold fewer vectors than the continuity implies.
            if (m_vDerivs.Count > 1)
                rHigherOrderDerivs.Add(m_vDerivs[1]);

            if(lContinuityToLoad == 2)
                return;
            

            if (m_vDerivs.Count > 2)
                rHigherOrderDerivs.Add(m_vDerivs[2]);

            if(lContinuityToLoad == 3)
                return;
            

            if (m_vDerivs.Count > 3)
                rHigherOrderDerivs.Add(m_vDerivs[3]);
        }

        /// <summary>
        /// Clears the caller's list first, so it ends up holding exactly a copy of the stored
        /// derivatives.
        /// </summary>
        public void GetDerivs(List<IwVector3d> rDerivs)
        {
            rDerivs.Clear();
            rDerivs.AddRange(m_vDerivs);
        }

        public void SetDerivs(List<IwVector3d> crDerivs)
        {
            m_vDerivs.Clear();
            m_vDerivs.AddRange(crDerivs);
        }

        /// <summary>
        /// The plane normal and each derivative are drawn anchored at the point's position.
        /// </summary>
        public void Draw()
        {
            m_vPoint.Draw();
            m_vPlaneNormal.Draw(m_vPoint);
            for (int i = 0; i < m_vDerivs.Count; i++)
            {
                m_vDerivs[i].Draw(m_vPoint);
            }
        }

        public void Dump()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Blend Point Continuity={m_lContinuity}, lNumDerivs={m_vDerivs.Count}, Weight={m_dBlendWeight}, AngFromPlane={m_dAngleFromPlaneDeg}, AngInPlane={m_dAngleInPlaneDeg}");
            sb.AppendLine("Point - " + m_vPoint.ToString());
            sb.AppendLine("Plane Normal - " + m_vPlaneNormal.ToString());
            sb.AppendLine("Derivs -");
            
            string message = sb.ToString();
            System.Console.WriteLine(message);

            for (int i = 0; i < m_vDerivs.Count; i++)
            {
                m_vDerivs[i].Dump();
            }
        }

        public double m_dAngleFromPlaneDeg;
        public double m_dAngleInPlaneDeg;
        public IwVector3d m_vPoint;
        public IwVector3d m_vPlaneNormal;
        public int m_lContinuity;
        public List<IwVector3d> m_vDerivs = new List<IwVector3d>();
        /// <summary>
        /// Stays 1.0 unless the first constructor supplies a weight; the copy constructor takes the
        /// source's value.
        /// </summary>
        public double m_dBlendWeight = 1.0;
        /// <summary>
        /// Starts at 10.0 in every constructor except the copy constructor, which takes the
        /// source's value.
        /// </summary>
        public double m_dTwoSidedBlendExtension = 10.0;
    }
}
