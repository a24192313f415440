/*
 * Classifies points against a polygonal model as lying on a vertex, edge or face, and records the
 * deviation and a parameter for each point. Combine keeps the more specific of two
 * classifications: vertex beats edge, edge beats face, and anything beats Unknown. Merge turns an
 * edge or face classification into a vertex classification by snapping to an edge end, splitting
 * the edge or adding a single-vertex loop, and raises tolerances so the new vertex covers the
 * point. IwLineSegInterval pairs a one-dimensional interval with classifications for its start,
 * middle and end. Both types are mutable structs, so Init and Merge change only the variable they
 * are called on.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using System;
using System.Text;

namespace Teltazo.SolidsSharp.BrepOperations
{
   public struct IwPolyPointClass
   {

      private IwPolyPointClassType m_ePointClass;
      /// <summary>
      /// The runtime type must match m_ePointClass, because GetTolerance and Merge cast it by that
      /// class.
      /// </summary>
      private object? m_pObjectUsed;  // IwPolyEdge || IwPolyVertex || IwPolyFace
      private double m_dDeviation;
      private double m_dTParam;

      // For value types...
      public void Init()
      {
         // Resetting to Unknown with no object means a later Combine adopts the other
         // classification whole.
         m_ePointClass = IwPolyPointClassType.Unknown;
         m_pObjectUsed = null;
         m_dDeviation = 0.0;
         m_dTParam = 0.0;
      }

      /// <summary>
      /// There is no reason why a point cannot be classified with a different object type
      /// First set assigned classification, then combines with current classification to
      /// get best candidate for point
      /// </summary>
      public IwPolyPointClass Combine(IwPolyPointClass crPointClass)
      {
         IwPolyPointClass combined;

         switch (m_ePointClass)
         {

            case IwPolyPointClassType.Unknown:
               // The incoming classification is taken whole, including its deviation and
               // parameter.
               combined = crPointClass;
               return combined;

            case IwPolyPointClassType.OnVertex:
               combined = this;

               // A point cannot be classified on two separate vertices, the nearest wins
               if (crPointClass.m_ePointClass == IwPolyPointClassType.OnVertex && crPointClass.m_pObjectUsed != m_pObjectUsed)
               {
                  // On equal deviations this classification is kept.
                  if (crPointClass.m_dDeviation < m_dDeviation)
                  {
                     combined = crPointClass;
                  }
                  else
                  {
                     combined = this;
                  }
               }
               return combined;

            case IwPolyPointClassType.OnEdge:
               // An edge gives way only to a vertex. A second edge never replaces it, even one
               // that is closer.
               if (crPointClass.m_ePointClass == IwPolyPointClassType.OnVertex)
               {
                  combined = crPointClass;
               }
               else
               {
                  combined = this;
               }
               return combined;

            case IwPolyPointClassType.OnFace:
               // A face gives way to a vertex or an edge, but not to another face.
               if (crPointClass.m_ePointClass == IwPolyPointClassType.OnVertex ||
                    crPointClass.m_ePointClass == IwPolyPointClassType.OnEdge)
               {
                  combined = crPointClass;
               }
               else
               {
                  combined = this;
               }
               return combined;

            default:
               // Any other class value keeps this classification after the warning.
               IwAssert.Warning("Possible problem");
               return this;
         }
      }

      public double Deviation { get => m_dDeviation; set => m_dDeviation = value; }

      public object ObjectUsed { get => m_pObjectUsed; set => m_pObjectUsed = value; }

      public double TParam { get => m_dTParam; set => m_dTParam = value; }

      /// <summary>
      /// Returns the tolerance of the vertex, edge or face in use. Returns 0 for Unknown or any
      /// other class.
      /// </summary>
      public double GetTolerance()
      {
         switch (m_ePointClass)
         {
            case IwPolyPointClassType.Unknown:
               return 0;

            case IwPolyPointClassType.OnVertex:
               return ((IwPolyVertex)m_pObjectUsed).Tolerance;

            case IwPolyPointClassType.OnEdge:
               return ((IwPolyEdge)m_pObjectUsed).Tolerance;

            case IwPolyPointClassType.OnFace:
               return ((IwPolyFace)m_pObjectUsed).Tolerance;
            default:
               return 0;
         }
      }

      public IwPolyPointClassType PointClass { get => m_ePointClass; set => m_ePointClass = value; }

      // For changing the point classification and subdividing edges if necessary.
      public void Merge(IwVector3d sVertexPoint, double dTolerance, System.Collections.Generic.List<IwPolyEdge>? pOptNewEdges)
      {
         // After any successful branch the point is classified OnVertex with the vertex that now
         // holds it.
         if (PointClass == IwPolyPointClassType.OnVertex)
         {
            var pVertex = (IwPolyVertex)ObjectUsed;

            var vertexPoint = pVertex.Point;
            var dSep = sVertexPoint.DistanceBetween(vertexPoint);
            // Grows the tolerance to 1.3 times the separation when needed. For example, a
            // separation of 0.01 against a tolerance of 0.005 exceeds 0.0038, so the tolerance
            // becomes 0.013.
            if (dSep > dTolerance / 1.3)
            {
               dTolerance = dSep * 1.3;
            }

            // Vertex tolerance is only ever raised here, never lowered.
            if (pVertex.Tolerance < dTolerance)
            {
               pVertex.SetTolerance(dTolerance);
            }
         }
         else if (PointClass == IwPolyPointClassType.OnEdge)
         {
            var pOnEdge = (IwPolyEdge)ObjectUsed;
            var pStartVert = pOnEdge.StartVertex;
            var startVertPoint = pStartVert.Point;

            // A point within an end vertex's tolerance snaps to that vertex, so the edge is not
            // split. The test is a strict less-than.
            if (startVertPoint.DistanceBetween(sVertexPoint) < pStartVert.Tolerance)
            {
               PointClass = IwPolyPointClassType.OnVertex;
               ObjectUsed = pStartVert;
               return;
            }

            var pEndVert = pOnEdge.EndVertex;
            var endVertPoint = pEndVert.Point;
            if (endVertPoint.DistanceBetween(sVertexPoint) < pEndVert.Tolerance)
            {
               PointClass = IwPolyPointClassType.OnVertex;
               ObjectUsed = pEndVert;
               return;
            }

            // Splits the edge at the point, yielding a new edge and the vertex between the two
            // halves.
            pOnEdge.PolyFace.MakeVertexSplitPolyEdge(pOnEdge, sVertexPoint, out var pNewEdge, out var pNewVertex);

            // Both halves are reported so the caller can process them again. A null list is
            // skipped.
            pOptNewEdges?.Add(pOnEdge);
            pOptNewEdges?.Add(pNewEdge);

            PointClass = IwPolyPointClassType.OnVertex;
            ObjectUsed = pNewVertex;

            var vertPoint = pNewVertex.Point;
            var dSep = sVertexPoint.DistanceBetween(vertPoint);
            // Same scheme with a factor of 2. For example, a separation of 0.003 against a
            // tolerance of 0.001 gives 0.006, which is then raised to the edge's tolerance if that
            // is larger.
            if (dSep > dTolerance / 2.0)
            {
               dTolerance = dSep * 2.0;
            }
            pNewVertex.SetTolerance(Math.Max(dTolerance, pOnEdge.Tolerance));
         }
         else if (PointClass == IwPolyPointClassType.OnFace)
         {
            var pOnFace = (IwPolyFace)ObjectUsed;
            // Adds an isolated single-vertex loop at the point inside the face. The new edge and
            // loop are not used further here.
            pOnFace.MakeSingleVertexLoop(sVertexPoint, dTolerance, out var pNewVertex, out var pNewEdge, out var pNewLoop);

            PointClass = IwPolyPointClassType.OnVertex;
            ObjectUsed = pNewVertex;
            pNewVertex.SetTolerance(Math.Max(dTolerance, pOnFace.Tolerance));
         }
         else
         {
            // Unknown or other classes leave the struct unchanged.
            IwAssert.Warning("Problem");
            return;
         }
      }

      // no drawing.
      public void Draw()
      {
      }

      public override string ToString()
      {
         // Produces, for example, "     OnEdge; Dev=0.01; " followed by the object's own text when
         // one is set.
         var str = new StringBuilder();
         str.Append("     ");
         str.Append(m_ePointClass.ToString());
         str.Append("; ");
         str.Append("Dev=");
         str.Append(m_dDeviation);
         str.Append("; ");

         if (m_pObjectUsed != null)
         {
            str.Append(m_pObjectUsed.ToString());
         }

         return str.ToString();
      }
   }


   /// <summary>
   /// One parameter interval of a line segment, with point classifications at its start, middle and
   /// end.
   /// </summary>
   public struct IwLineSegInterval
   {
      public IwExtent1d m_vInterval;

      public IwPolyPointClass m_vStart;
      public IwPolyPointClass m_vMid;
      public IwPolyPointClass m_vEnd;

      /// <summary>
      /// The three classifications are zeroed by the default struct constructor rather than by
      /// Init.
      /// </summary>
      public IwLineSegInterval(IwExtent1d crInterval)
      {
         m_vInterval = crInterval;

         m_vStart = new IwPolyPointClass();
         m_vMid = new IwPolyPointClass();
         m_vEnd = new IwPolyPointClass();
      }

      /// <summary>
      /// Copies by value, so the classifications become independent copies. The model objects they
      /// refer to are shared.
      /// </summary>
      public void CopyFrom(IwLineSegInterval source)
      {
         m_vInterval = source.m_vInterval;
         m_vStart = source.m_vStart;
         m_vMid = source.m_vMid;
         m_vEnd = source.m_vEnd;
      }

      // For value types...
      public void Init(double min, double max)
      {
         // Because these are fields, Init on each classification resets the stored struct itself
         // rather than a copy.
         m_vInterval = new IwExtent1d(min, max);
         m_vStart.Init();
         m_vEnd.Init();
         m_vMid.Init();
      }

      public override string ToString()
      {

         var str = new StringBuilder();
         // Prints the interval, then the start, middle and end classifications on separate lines.
         str.AppendFormat("IwLineSegInterval - {0}", m_vInterval.ToString());
         str.Append("\n");
         str.Append(m_vStart);
         str.Append("\n");
         str.Append(m_vMid);
         str.Append("\n");
         str.Append(m_vEnd);
         str.Append("\n");
         return str.ToString();
      }
   }
}
