/*
 * Groups several edges that lie on one shared curve into a compound edge that owns that curve. Its
 * tolerance is the largest member tolerance and its interval is the union of the member intervals.
 * Adding a member updates both values, and removing one recomputes them from the remaining
 * members. When only one member is left, curve ownership goes back to that member and the brep
 * deletes the compound. The members are serialized as soft references, buffered in a temporary
 * list while reading, and added through AddEdge once references are initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;


namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// Compound edge made of edges that share one curve
    /// </summary>
    public sealed class IwCEdge : IwEdge, IIntrusiveListNode<IwCEdge, IwBrep>
    {
        /// <summary>
        /// Member edges; the compound's Brep is taken from the first one.
        /// </summary>
        internal List<IwEdge> m_pEdges = new List<IwEdge>();
        /// <summary>
        /// Holds edges read during deserialization until OnInitReferences adds them.
        /// </summary>
        private List<IwEdge> _tmpListToRead = new List<IwEdge>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pEdge1"></param>
        /// <param name="pEdge2"></param>
        public IwCEdge(IwEdge pEdge1, IwEdge pEdge2)
        {
            IwAssert.IsTrue((null != pEdge1) && (null != pEdge2));
            // Both edges must be non-null and share one curve object.
            IwAssert.IsTrue(pEdge1.Curve == pEdge2.Curve);

            _ = pEdge1.Brep;

            m_pEdges = new List<IwEdge>();
            m_pEdges.Add(pEdge1);
            m_pEdges.Add(pEdge2);
            m_pCurve = pEdge1.Curve;
            // The compound becomes the curve's owning edge in place of its members.
            m_pCurve.OwningEdge = this;
            m_vInterval = pEdge1.m_vInterval.Union(pEdge2.m_vInterval);
            // For example, member tolerances of 0.001 and 0.01 give the compound a tolerance of
            // 0.01.
            m_dTol = Math.Max(pEdge1.m_dTol, pEdge2.m_dTol);
        }

        /// <summary>
        /// Adds a component to compound edge.
        /// </summary>
        /// <param name="pEdgeToAdd"></param>
        public void AddEdge(IwEdge pEdgeToAdd)
        {
            // A member must use the compound's exact curve object and must not already be a
            // member.
            if (pEdgeToAdd.Curve != m_pCurve)
            {
                IwAssert.Fails(); // cannot deal with this type of thing yet
            }

            for (int i = 0; i < m_pEdges.Count; i++)
            {
                if (pEdgeToAdd == m_pEdges[i])
                {
                    IwAssert.Fails(); // must not be already in list
                }
            }

            m_pEdges.Add(pEdgeToAdd);
            m_vInterval = m_vInterval.Union(pEdgeToAdd.m_vInterval);
            m_dTol = Math.Max(pEdgeToAdd.m_dTol, m_dTol);
        }

        /// <summary>
        /// Removes a component from compound edge. If it is left with only one, kills it.
        /// </summary>
        /// <param name="pEdgeToRemove"></param>
        public void RemoveEdge(IwEdge pEdgeToRemove)
        {
            for (int i = 0; i < m_pEdges.Count; i++)
            {
                if (m_pEdges[i] == pEdgeToRemove)
                {
                    m_pEdges.RemoveAt(i);
                    // With one member left, that edge becomes the curve owner again and the brep
                    // deletes this compound. With two or more left, the interval and tolerance are
                    // rebuilt starting from the first member.
                    if (m_pEdges.Count == 1)
                    {
                        IwEdge pLastEdge = m_pEdges[m_pEdges.Count - 1];
                        m_pCurve.OwningEdge = pLastEdge;
                        Brep.DeleteCEdge(this); // this will kill this CEdge
                    }
                    else if (m_pEdges.Count > 0)
                    {
                        IwEdge pFirstEdge = m_pEdges[0];
                        m_vInterval = pFirstEdge.m_vInterval;
                        m_dTol = pFirstEdge.m_dTol;
                        for (int j = 1; j < m_pEdges.Count; j++)
                        {
                            IwEdge pEdge = m_pEdges[j];
                            m_vInterval = m_vInterval.Union(pEdge.m_vInterval);
                            m_dTol = Math.Max(m_dTol, pEdge.m_dTol);
                        }
                    }
                    return;
                }
            }

            // Reached only when the edge is not a member.
            IwAssert.Message("Possible Problem");
            IwAssert.Fails();
        }

        /// <summary>
        /// Function to GetEdges
        /// </summary>
        /// <param name="rEdges"></param>
        public void GetEdges(List<IwEdge> rEdges)
        {
            rEdges.Clear();
            rEdges.AddRange(m_pEdges);
        }

        /// <summary>
        /// Function to EnumerateEdges
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IwEdge> EnumerateEdges()
        {
            return m_pEdges;
        }

        /// <summary>
        /// Function to query a list pointer
        /// </summary>
        public override IwBrep Brep
        {
            get
            {
                // An empty compound has no brep and reports null.
                if (m_pEdges.Count == 0)
                {
                    IwAssert.Message("Possible Problem");
                    return null;
                }

                return m_pEdges[0].Brep;
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("IwCEdge");
            sb.Append($" {m_pEdges.Count} edges ");
            return sb.ToString();
        }

        // sets the curve to the edges and this
        public override void SetCurve(IwCurve newCurve, double? tol3d = null)
        {
            // Members receive the new curve before the compound's own curve is replaced.
            foreach (var edge in EnumerateEdges())
            {
                edge.SetCurve(newCurve, tol3d);
            }
            base.SetCurve(newCurve, tol3d);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.WriteList(m_pEdges.Select(edge => (IwObject)edge).ToList(), ERefType.eSoft);
            // Object version 1 also writes the brep reference, which reading skips.
            if (opts.ObjVersion(SerializationType.eCEdge) == 1)
            {
                writer.WriteReference(Brep, ERefType.eSoft);
            }
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            Action<IwObject, IwObject> addEdgeToList = (cEdge, obj) =>
            {
                if (obj is not IwEdge edge)
                {
                    throw new IwException("invalid type of object");
                }
                ((IwCEdge)cEdge)._tmpListToRead.Add(edge);
            };
            reader.ReadList(this, addEdgeToList, ERefType.eSoft);
            if (opts.ObjVersion(SerializationType.eCEdge) == 1)
            {
                reader.ReadReference(this, static (_, _) => { }); // brep to ignore: the edge belongs to the brep that reads it
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eCEdge;
        }

        /// <summary>
        /// used for serialization
        /// </summary>
        /// <returns></returns>
        public override bool OnInitReferences()
        {
            if (!base.OnInitReferences()) return false;
            // AddEdge repeats its curve and duplicate checks on each buffered edge and grows the
            // interval and tolerance.
            foreach (var edge in _tmpListToRead)
            {
                AddEdge(edge);
            }
            if (m_pCurve != null)
            {
                m_pCurve.OwningEdge = this;
            }
            _tmpListToRead.Clear();
            return true;
        }

        internal IwCEdge()
        {
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwCEdge().Init(reader, opts);
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                // Unlinks the compound from its intrusive list before base disposal; the
                // IsDisposed check makes repeated calls do nothing.
                IntrusiveListExtensions.Dispose<IwCEdge, IwBrep>(this);
                base.Dispose();
            }
        }

        public IntrusiveList<IwCEdge, IwBrep> List { get; set; }
        public IwCEdge NextListNode { get; set; }
        public IwCEdge PreviousListNode { get; set; }
    }
}
