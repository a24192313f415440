/*
 * Groups vertex indices into disjoint sets using union by rank. Under each set's representative it
 * keeps an IwDisjointSetUnion record of members, average point and weight. The constructor starts
 * every index as its own singleton seeded from its vertex point and optional strength. Union
 * merges both the trees and the records, and the queries read the record stored under a
 * representative, so callers pass the result of FindPath or FindAllSets.
 */
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    partial class IwDisjointSetUnion
    {
        public int[] m_allInSet;
        public IwVector3d m_averagePoint;
        public double m_pointWeight;


        /// <summary>
        /// Empty record: no member array, zero point and weight 1.
        /// </summary>
        public IwDisjointSetUnion()
        {
            this.m_allInSet = null;
            this.m_averagePoint = IwVector3d.Zero;
            this.m_pointWeight = 1;
        }
        /// <summary>
        /// Singleton record holding one vertex index with its point and weight.
        /// </summary>
        public IwDisjointSetUnion(int firstInSet, IwVector3d point, double pointWeight)
        {
            m_allInSet = new int[1]; 
            m_allInSet[0] = firstInSet;
            m_averagePoint = point;
            m_pointWeight = pointWeight;
        }

    }
    public class IwDisjointSets
    {
        private List<IwVector3d> m_vertexPoints;
        private List<double> m_vertexStrengths;
        // parent stores the 
        // representative of set 
        private int[] parent;

        // Stores the depth of trees 
        private int[] rank;

        private IwDisjointSetUnion[] unions;

        /// <summary>
        /// vertPoints, and optVertexStrength when given, must have at least size entries; without
        /// strengths every vertex weighs 1.0.
        /// </summary>
        public IwDisjointSets(int size, List<IwVector3d> vertPoints, List<double> optVertexStrength = null)
        {
            if (optVertexStrength != null && vertPoints.Count != optVertexStrength.Count)
            {
                IwAssert.Fails("IwDisjointSet fails");
            }

            this.m_vertexPoints = vertPoints;
            this.m_vertexStrengths = optVertexStrength;
            this.parent = new int[size];
            this.rank = new int[size];
            this.unions = new IwDisjointSetUnion[size];

            for (int node = 0; node < size; node++)
            {
                parent[node] = node;
                rank[node] = 0;
                if (optVertexStrength != null)
                {
                    unions[node] = new IwDisjointSetUnion(node, this.m_vertexPoints[node], optVertexStrength[node]);
                }
                else
                {
                    unions[node] = new IwDisjointSetUnion(node, this.m_vertexPoints[node], 1.0);
                }
            }
        }

        // Finds the representative of the set 
        // that x is an element of 
        public int Find(int i)
        {
            // Walks parent links up to the root without changing them.
            while (i != parent[i])
                 i = parent[i];

       
            return  i;
        }

        // Finds the representative of the set of i
        // using path compression
        public int FindPath(int i)
        {
            // Recursively points i and each of its ancestors directly at the root, so later
            // lookups take one step.
            if (i != parent[i])
                parent[i] = FindPath(parent[i]);


            return parent[i];
        }
        // Checks if two elements 
        // are in the same set or not 
        public bool Same(int i1, int i2)
        {
            i1 = FindPath(i1);
            i2 = FindPath(i2);

            if (i1 == i2) return true;

           return false;
        }


        /// <summary>
        /// Calls FindPath on every index, which also flattens every tree, and collects the distinct
        /// roots, one per set.
        /// </summary>
        public HashSet<int> FindAllSets()
        {
            HashSet<int> result = new HashSet<int>();

            for (int i = 0; i < parent.Length; i++)
            {
                int p = FindPath(i);
                result.Add(p);
            }

            return result;
        }

        public void FindAllInSet(int set, List<int> vertsInSet)
        {
            vertsInSet.Clear();
            // Only the entry for a current root reflects merged members; an absorbed index keeps
            // its earlier record.
            int[] elements = unions[set].m_allInSet;
            for (int i = 0;  i < elements.Length; i++)
            {
                vertsInSet.Add(elements[i]);
            }
        }

        public int FindNumInSet(int set)
        {
            return unions[set].m_allInSet.Length;
        }

        public IwVector3d GetAveragePoint(int set)
        {
            return unions[set].m_averagePoint;
        }

        public double GetPointWeigtht(int set)
        {
            return unions[set].m_pointWeight;
        }
        // Makes Union

        public void Union(int i, int j)
        {
            int root1 = Find(i);
            int root2 = Find(j);

            // If they are already in same set
            if (root1 == root2) 
                return;

            // The merged record is built before deciding which root survives, then stored under
            // whichever root stays.
            IwDisjointSetUnion newUnion = unions[root1].UnionSets(unions[root2]);

            // Make tree with smaller height 
            // a subtree of the other tree 
            if (rank[root1] > rank[root2])
            {
                parent[root2] = root1;
                unions[root1] = newUnion;
            }
            else // If rnk[x] <= rnk[y] 
            {
                parent[root1] = root2;
                unions[root2] = newUnion;
                // On equal ranks root1 goes under root2 and root2's rank grows. Example: two
                // singletons of rank 0 leave root2 with rank 1.
                if (rank[root1] == rank[root2])
                    rank[root2]++;
            }
        }
    }

}
