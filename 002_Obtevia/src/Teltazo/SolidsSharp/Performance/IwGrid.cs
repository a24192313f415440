using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Performance {
	public partial class IwGrid {
		/// <summary>
		/// 3D uniform voxel grid over m_sBBox. Elements are registered in every voxel their box
		/// overlaps, so one element can appear in many voxels.
		/// </summary>
		private  IwVoxel[,,] m_aVoxels;  // 3 dimensional list of voxels in x,y,z

		public IwExtent3d   m_sBBox;                         // bounding box around grid in global coordinate system
		public int[]        m_lSize = new int[3];               // x, y, z size of grid in voxels
		public int[]        m_lAddress = new int[3];            // address of a particular voxel used by all algorithms
		public List<IwHierarchyElement> m_pHierarchyElements = new List<IwHierarchyElement>();

		public IwVector3d   m_sVoxelSize;                    // x, y, z size of a voxel
		public double       m_dVoxelTolerance;

		public int          m_lCurrentMark;                  // mark used for quick polyhedron top-down traversal

		///////////////////////
		// for dda traversal algorithm
		public IwVector3d   m_sRayPoint;         // dda: ray start in grid space
		public IwVector3d   m_sRayVector;         // dda: ray vector also in grid space
		public double       m_dRayT;          // t parameter of the ray evaluated as sRayPoint + m_dRayT * sRayVector = currentpos in grid space
		public IwVector3d   m_sCurrPoss;         // current parameter

		// how close the ray is to the next face in each direction (delta * (addr - 1))
		public IwVector3d   m_dNextT;         // dist till voxel boundary
		public IwVector3d   m_dDeltaT;        // how much the t increments in each of the dimensions.
		public IwVector3d   m_sDeltaXVec;     // t scaled ray vector for use in the loop
		public IwVector3d   m_sDeltaYVec;
		public IwVector3d   m_sDeltaZVec;
		public IwVector3d   m_sNextX;         // pos in grid space
		public IwVector3d   m_sNextY;
		public IwVector3d   m_sNextZ;

		// step directions of the ray
		public int          m_lStepX;
		public int          m_lStepY;
		public int          m_lStepZ;

		// pad voxel address that we are exiting the grid
		public int          m_lOutX;
		public int          m_lOutY;
		public int          m_lOutZ;


		// protected
		protected bool HasVoxel(int ix, int iy, int iz) {
			// Every voxel exists, because the constructor fills the whole array.
			return true;
		}
		protected IwVoxel GetVoxel(int ix, int iy, int iz) {
			return m_aVoxels[ix, iy, iz];
		}
		protected void SetVoxel(int ix, int iy, int iz, IwVoxel voxel) {
			m_aVoxels[ix, iy, iz] = voxel;
		}

		///////////
		// public
		public IwGrid(IwExtent3d crGridBBox, Span<int> lSize) {
			m_sBBox = crGridBBox;

			m_lCurrentMark = 0;
			m_lSize[0] = lSize[0];
			m_lSize[1] = lSize[1];
			m_lSize[2] = lSize[2];

			m_sVoxelSize = crGridBBox.DiagonalVector;
			m_sVoxelSize.x /= lSize[0];
			m_sVoxelSize.y /= lSize[1];
			m_sVoxelSize.z /= lSize[2];
			// Tolerance scales with the largest voxel side.
			m_dVoxelTolerance = (1e-5) * (1.0 + m_sVoxelSize.MaxDimension) / 100.0;

			// Every voxel is allocated up front, so GetVoxel never returns null for an in-range
			// index.
			m_aVoxels = new IwVoxel[m_lSize[0], m_lSize[1], m_lSize[2]];
			for (int lX = 0; lX < m_lSize[0]; ++lX) {
				for (int lY = 0; lY < m_lSize[1]; ++lY) {
					for (int lZ = 0; lZ < m_lSize[2]; ++lZ) {
						SetVoxel(lX, lY, lZ, new IwVoxel());
						GetVoxel(lX, lY, lZ).Init(this);
					}
				}
			}
		}

		/// <summary>
		/// One reusable list per thread. Concurrent AddElement calls on different threads do not
		/// share it.
		/// </summary>
		[ThreadStatic]
		private static List<IwVoxel> sVoxels_AddElement;
		///////////
		// insert hierarchy element into a voxel of the grid - customized method to add a file element
		public void AddElement(IwTreeRef<Int32> pElement, int nodeIndex, IwExtent3d crElementBBox) {
			IwGridElement element = new IwGridElement();
			element.Init();

			crElementBBox.ComputeSphereBound(out element.m_sSphereCenter, out element.m_dSphereRadius);
			element.m_sBBox = crElementBBox;
			element.m_pElement = pElement;
			element.m_nodeIndex = nodeIndex;

			List<IwVoxel> voxels = new List<IwVoxel>(256);
			FindVoxelsInBox(crElementBBox, voxels);

			for (int i = 0; i < voxels.Count; ++i) {
				IwVoxel voxel = voxels[i];

				if (voxel.m_pElements == null) {
					voxel.m_pElements = new List<IwGridElement>();
					IwAssert.NotNull(voxel.m_pElements);
				}

				voxel.m_pElements.Add(element);
			}
		}

		///////////
		// insert hierarchy element into a voxel of the grid - customized method to add a file element
		public void AddElement(Object pElement, IwExtent3d crElementBBox) {
			// Lazy per-thread allocation, since [ThreadStatic] initialisers run only on the first
			// thread.
			if (sVoxels_AddElement == null) {
				sVoxels_AddElement = new List<IwVoxel>(256);
			}

			IwGridElement element = new IwGridElement();
			element.Init();

			crElementBBox.ComputeSphereBound(out element.m_sSphereCenter, out element.m_dSphereRadius);
			element.m_sBBox = crElementBBox;
			element.m_pElement = pElement;

			sVoxels_AddElement.Clear();
			FindVoxelsInBox(crElementBBox, sVoxels_AddElement);

			for (int i = 0; i < sVoxels_AddElement.Count; ++i) {
				IwVoxel voxel = sVoxels_AddElement[i];

				// Locking each voxel lets several threads insert into the grid at once.
				lock (voxel) {
					if (voxel.m_pElements == null) {
						voxel.m_pElements = new List<IwGridElement>();
						IwAssert.NotNull(voxel.m_pElements);
					}

					voxel.m_pElements.Add(element);
				}
			}
		}

		///////////
		// insert hierarchy element into a specific voxel of the grid
		public void AddElementToVoxel(Object pElement, IwExtent3d crElementBBox, IwVoxel voxel) {
			IwGridElement element = new IwGridElement();
			element.Init();

			crElementBBox.ComputeSphereBound(out element.m_sSphereCenter, out element.m_dSphereRadius);
			element.m_sBBox = crElementBBox;
			element.m_pElement = pElement;

			if (voxel.m_pElements == null) {
				voxel.m_pElements = new List<IwGridElement>();
				IwAssert.NotNull(voxel.m_pElements);
			}

			voxel.m_pElements.Add(element);
		}

		// get all elements intersecting an IwExtent3d box
		[ThreadStatic]
		private static List<IwVoxel> s_GetElementsInBox_Voxels;
		/// <summary>
		/// Clears and fills elements with every element whose box touches bbox. An element spanning
		/// several voxels is added once per voxel, so duplicates are possible.
		/// </summary>
		public void GetElementsInBox(IwExtent3d bbox, List<Object> elements) {
			elements.Clear();
			if (s_GetElementsInBox_Voxels == null) {
				s_GetElementsInBox_Voxels = new List<IwVoxel>();
			}

			FindVoxelsInBox(bbox, s_GetElementsInBox_Voxels);

			foreach (IwVoxel voxel in s_GetElementsInBox_Voxels) {
				lock (voxel) {
					if (voxel.m_pElements == null)
						continue;

					foreach (IwGridElement t in voxel.m_pElements) {
						if (!bbox.AreDisjoint(in t.m_sBBox, 1e-10))
							elements.Add(t.m_pElement);
					}
				}
			}
		}

		///////////
		// insert hierarchy element into a voxel of the grid - customized method to add a file element
		public void AddHierarchyElement(IwHierarchyElement pHierarchyElement, IwExtent3d crElementBBox) {
			IwGridElement element = pHierarchyElement.m_vGridElement;
			// The stored box is expanded by the element tolerance, and voxels are found from the
			// expanded box.
			element.m_sBBox = crElementBBox.GetAbsoluteExpanded(pHierarchyElement.m_dExpansionTolerance);
			element.m_sBBox.ComputeSphereBound(out element.m_sSphereCenter, out element.m_dSphereRadius);
			element.m_pElement = pHierarchyElement;

			lock (m_pHierarchyElements) {
				m_pHierarchyElements.Add(pHierarchyElement);
			}

			List<IwVoxel> voxels = new List<IwVoxel>(256);
			FindVoxelsInBox(element.m_sBBox, voxels);

			for (int i = 0; i < voxels.Count; ++i) {
				IwVoxel voxel = voxels[i];

				lock (voxel) {
					if (voxel.m_pHierarchyElements == null) {
						voxel.m_pHierarchyElements = new List<IwHierarchyElement>();
						IwAssert.NotNull(voxel.m_pHierarchyElements);
					}

					voxel.m_pHierarchyElements.Add(pHierarchyElement);
				}
			}
		}

		///////////
		// return all the voxels intersecting an IwExtent3d box
		public void FindVoxelsInBox(IwExtent3d crBBox, List<IwVoxel> rVoxels) {
			rVoxels.Clear();

			Span<int> min = stackalloc Int32[3];
			GetVoxelAddress(crBBox.Min, min, out _);

			Span<int> max = stackalloc Int32[3];
			GetVoxelAddress(crBBox.Max, max, out _);

			// Both ends are inclusive. A box inside one voxel gives exactly that voxel.
			for (int x = min[0]; x <= max[0]; ++x) {
				for (int y = min[1]; y <= max[1]; ++y) {
					for (int z = min[2]; z <= max[2]; ++z) {
						rVoxels.Add(GetVoxel(x, y, z));
					}
				}
			}
		}

		///////////
		// return bounding box of the grid in the global coordinate system
		public IwExtent3d GetBoundingBox() {
			return m_sBBox;
		}

		///////////
		// return voxel of the grid for a given voxel address
		public IwVoxel GetVoxel(Int32[] lVoxelAddress) {
			return GetVoxel(lVoxelAddress[0], lVoxelAddress[1], lVoxelAddress[2]);
		}

		///////////
		// inserts a grid element into a list of elements given by the rMinDistances and rMaxDistances - simple insert sort algorithm
		public static void GridElementInsertionSort(IwGridElement pElem, double dTEnter, double dTExit,
                                          List<IwGridElement> rSortedElementsInVoxel, List<double> rMinDistances, List<double> rMaxDistances) {
			int lInsertLocation = rMinDistances.Count;
			for (int i = 0; i < rMinDistances.Count; i++) {
				if (dTEnter < rMinDistances[i]) {
					lInsertLocation = i;
					break;
				}
			}
			rSortedElementsInVoxel.Insert(lInsertLocation, pElem);
			rMinDistances.Insert(lInsertLocation, dTEnter);
			rMaxDistances.Insert(lInsertLocation, dTExit);
		}

		// Draw the entire Grid for debugging purposes
		public void Draw() {
			Span<Int32> voxelAddress = stackalloc Int32[3];
			for (int i = 0; i < m_lSize[0]; ++i) {
				for (int j = 0; j < m_lSize[1]; ++j) {
					for (int k = 0; k < m_lSize[2]; ++k) {
						voxelAddress[0] = i;
						voxelAddress[1] = j;
						voxelAddress[2] = k;

						IwVoxel voxel = GetVoxel(voxelAddress[0], voxelAddress[1], voxelAddress[2]);
						if (voxel.m_pElements == null)
							continue;
						if (voxel.m_pElements.Count == 0)
							continue;

						IwExtent3d voxelBBox = GetVoxelBBox(voxelAddress);
						IwVector3d basePoint = voxelBBox.Min;
						IwVector3d diagonal = voxelBBox.DiagonalVector;
						basePoint.Draw();
						diagonal.Draw(basePoint);
					}
				}
			}
		}

		// Draw a voxel of the grid for debugging purposes
		public void DrawVoxel(Int32[] lVoxelAddress) {
			// Draws the voxel at m_lAddress. The lVoxelAddress argument is not used.
			GetVoxelBBox(m_lAddress).Draw(IwExtent3d.DrawOptions.eLines);
		}

	}
}
