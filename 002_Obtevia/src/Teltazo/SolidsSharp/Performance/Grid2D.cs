/*
 * Divides a 2D box into equal cells that each hold one TYPE value, converts between points, cell
 * addresses and cell boxes, and walks a ray through the cells in the order it crosses them. The
 * walk keeps all of its state in the public DDA fields: Setup2DDDA fills them and must run first,
 * then each Step2DDDA call moves one cell until it reports leaving the grid.
 */
using System;

using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance {
	public class Grid2D<TYPE> {
		public IwExtent2d m_sBBox; // box in the global coordinate system

		public int m_numberXElements;
		public int m_numberYElements;

		public IwVector2d m_voxelSize;
		public double m_voxelTolerance;

		/// <summary>
		/// Indexed [x, y]; every entry starts at TYPE's default value.
		/// </summary>
		public TYPE[,] m_voxels;

		/////////////
		// DDA data
		public IwVector2d m_rayPoint;
		public IwVector2d m_rayVector;
		public IwIntVector2d m_currentVoxelAddressDDA;
		public double m_rayParameterDDA;
		public IwVector2d m_currPossDDA;
		/// <summary>
		/// Ray parameters of the next cell boundary crossing in x and in y; Step2DDDA advances
		/// whichever is smaller.
		/// </summary>
		public IwVector2d m_nextParameterDDA;
		public IwVector2d m_deltaParameterDDA;
		public IwVector2d m_deltaXVec;
		public IwVector2d m_deltaYVec;
		public IwVector2d m_nextX;
		public IwVector2d m_nextY;
		public int m_stepX;
		public int m_stepY;
		public int m_exitingX;
		public int m_exitingY;

		public Grid2D(IwExtent2d crGridBBox, int numberXElements, int numberYElements) {
			m_sBBox = crGridBBox;

			m_numberXElements = numberXElements;
			m_numberYElements = numberYElements;

			m_voxelSize = crGridBBox.DiagonalVector;
			m_voxelSize.x /= numberXElements;
			m_voxelSize.y /= numberYElements;
			// The tolerance scales with the larger cell side: a 2 by 1 cell gives 1e-5 * 3 / 100 =
			// 3e-7. Setup2DDDA nudges the entry point forward by this much.
			m_voxelTolerance = (1e-5) * (1.0 + m_voxelSize.MaxDimension) / 100.0;
			m_voxels = new TYPE[ numberXElements, numberYElements ];
		}
		public IwIntVector2d GetVoxelAddress(IwVector2d crPoint) {
			// transform to unit cube
			IwVector2d point = crPoint - m_sBBox.Min;
			IwVector2d diagonalVector = m_sBBox.DiagonalVector;

			point.x /= diagonalVector.x;
			point.y /= diagonalVector.y;

			if(point.x < 0)	
				point.x = 0;
			else if(point.x > 1)	
				point.x = 1;

			if(point.y < 0)	
				point.y = 0;
			else if(point.y > 1)	
				point.y = 1;

			// A point on the max edge gives 1.0, and 1.0 times the cell count is one past the last
			// index; pulling it just below 1 keeps it in the last cell, e.g. with 4 cells
			// floor(0.9999999999 * 4) = 3.
			if(point.x > 0.9999999999)
				point.x = point.x - 0.0000000001;
			if(point.y > 0.9999999999)
				point.y = point.y - 0.0000000001;
			return  new IwIntVector2d( (int)Math.Floor(point.x*m_numberXElements), (int)Math.Floor(point.y*m_numberYElements));
		}
		public IwIntVector2d GetVoxelAddress(IwVector2d crPoint, out bool rbOutsideGrid) {
			// transform to unit cube
			IwVector3d globalPoint = (IwVector3d)(crPoint - m_sBBox.Min);
			IwVector3d diagonalVector = (IwVector3d)(m_sBBox.DiagonalVector);

			globalPoint.x /= diagonalVector.x;
			globalPoint.y /= diagonalVector.y;

			rbOutsideGrid = false; // initialize
			// The flag tests the unclamped position, but the returned address is still clamped to
			// an edge cell.
			if (globalPoint.x < 0.0 || globalPoint.x > 1.0) {
				rbOutsideGrid = true;
			}
			if (globalPoint.y < 0.0 || globalPoint.y > 1.0) {
				rbOutsideGrid = true;
			}
			if (globalPoint.x < 0.0)
				globalPoint.x = 0.0;
			else if (globalPoint.x > 1.0)
				globalPoint.x = 1.0;

			if (globalPoint.y < 0.0)
				globalPoint.y = 0.0;
			else if (globalPoint.y > 1.0)
				globalPoint.y = 1.0;

			if (globalPoint.x > 0.9999999999)
				globalPoint.x = globalPoint.x - 0.0000000001;
			if (globalPoint.y > 0.9999999999)
				globalPoint.y = globalPoint.y - 0.0000000001;

			return new IwIntVector2d((int)Math.Floor(globalPoint.x * m_numberXElements), (int)Math.Floor(globalPoint.y * m_numberYElements));
		}



		public IwExtent2d GetVoxelBBox(IwIntVector2d addressOfVoxel)   {

			IwVector2d min = new IwVector2d();
			IwVector2d max = new IwVector2d();

			// There is no range check: address 3 with min 0 and width 0.5 gives 1.5 to 2.0.
			min.x = m_sBBox.Min.x + addressOfVoxel.x*m_voxelSize.x;
			min.y = m_sBBox.Min.y + addressOfVoxel.y*m_voxelSize.y;

			max = min + m_voxelSize;

			return  new IwExtent2d( in min, in max, false);
		}
		public void Setup2DDDA(IwVector2d crRayStart, IwVector2d crRayVector, out bool rbHitsNothing ) {
			rbHitsNothing = false;

			if( crRayVector.LengthSquared() < 1e-10) {
				IwAssert.Fails();
			}

			// get in unit space
			m_rayVector = crRayVector; // copy and normalize
			// A unit-length ray makes every ray parameter a distance, so each per-cell increment
			// below is the cell size divided by a direction component.
			m_rayVector.Unitize();
			m_rayPoint = crRayStart;

			int lHits;
			double dT1;
			double dT2;
			// The starting parameter comes from the line's intersection with the start's own cell
			// when the start is inside, or with the grid box when it is outside; if the line
			// misses the grid box, setup ends with rbHitsNothing.
			if(m_sBBox.ContainsPoint2d(in m_rayPoint, 1e-10)) {
				//  start is inside the box
				bool bOutsideGrid;

				// get address of voxel containing point
				IwIntVector2d sStartVoxelAddress = GetVoxelAddress(m_rayPoint, out bOutsideGrid);
				if(bOutsideGrid) {
					IwAssert.Fails();
				}
				IwExtent2d voxelbbox = GetVoxelBBox(sStartVoxelAddress);
				voxelbbox.IntersectLine(in m_rayPoint, in m_rayVector, out lHits, out dT1, out dT2, 1e-10);
				m_rayParameterDDA = dT1;
			} else {
				m_sBBox.IntersectLine(in m_rayPoint, in m_rayVector, out lHits, out dT1, out dT2, 1e-10);
				if (lHits == 0) {
					rbHitsNothing = true;
					return;
				}
				m_rayParameterDDA = dT1;
			}

			// voxel containing our expansion
			IwVector2d voxContainingExpansion = m_rayPoint + (m_rayParameterDDA + m_voxelTolerance) * m_rayVector;
			m_currPossDDA = m_rayPoint + m_rayParameterDDA * m_rayVector;

			m_currentVoxelAddressDDA = GetVoxelAddress(voxContainingExpansion, out bool bExpansionOutsideGrid);
			if (bExpansionOutsideGrid) {
				rbHitsNothing = true;
				return;
			}


			IwExtent2d currentVoxelBBox = GetVoxelBBox(m_currentVoxelAddressDDA);
			if (Math.Abs(m_rayVector.x) < 1e-10) {
				// This huge value means Step2DDDA never picks this axis.
				m_nextParameterDDA.x = 1.7976931348623158e+307;
				m_deltaParameterDDA.x = 0.0;
			} else if (m_rayVector.x < 0.0) {
				m_nextParameterDDA.x = m_rayParameterDDA + (currentVoxelBBox.Min.x - m_currPossDDA.x) / m_rayVector.x;
				m_deltaParameterDDA.x = m_voxelSize.x / -m_rayVector.x;
				m_stepX = -1;
				m_exitingX = -1;
			} else {
				// E.g. width 0.5, direction x 0.8, position x 0.3 in cell [0, 0.5] and parameter
				// 0: the next crossing is at (0.5 - 0.3) / 0.8 = 0.25, then every 0.5 / 0.8 =
				// 0.625.
				m_nextParameterDDA.x = m_rayParameterDDA + (currentVoxelBBox.Max.x - m_currPossDDA.x) / m_rayVector.x;
				m_deltaParameterDDA.x = m_voxelSize.x / +m_rayVector.x;
				m_stepX = 1;
				m_exitingX = m_numberXElements;
			}

			if (Math.Abs(m_rayVector.y) < 1e-10) {
				m_nextParameterDDA.y = 1.7976931348623158e+307;
				m_deltaParameterDDA.y = 0.0;
			} else if (m_rayVector.y < 0.0) {
				m_nextParameterDDA.y = m_rayParameterDDA + (currentVoxelBBox.Min.y - m_currPossDDA.y) / m_rayVector.y;
				m_deltaParameterDDA.y = m_voxelSize.y / -m_rayVector.y;
				m_stepY = -1;
				m_exitingY = -1;
			} else {
				m_nextParameterDDA.y = m_rayParameterDDA + (currentVoxelBBox.Max.y - m_currPossDDA.y) / m_rayVector.y;
				m_deltaParameterDDA.y = m_voxelSize.y / +m_rayVector.y;
				m_stepY = 1;
				m_exitingY = m_numberYElements;
			}


			m_deltaXVec = m_rayVector * m_deltaParameterDDA.x;
			m_deltaYVec = m_rayVector * m_deltaParameterDDA.y;
			if (m_nextParameterDDA.x < 1.7976931348623158e+307)
				m_nextX = m_rayPoint + (m_nextParameterDDA.x) * m_rayVector;
			if (m_nextParameterDDA.y < 1.7976931348623158e+307)
				m_nextY = m_rayPoint + (m_nextParameterDDA.y) * m_rayVector;
		}
		/// <summary>
		/// Moves to the neighbour across the nearer boundary, with ties going to y; e.g. next
		/// parameters (0.25, 0.4) step x and move the next x crossing on by its delta.
		/// </summary>
		public void Step2DDDA(out bool rbExitedGrid) {
			rbExitedGrid = false;

			if (m_nextParameterDDA.x < m_nextParameterDDA.y) {
				// step x
				m_currentVoxelAddressDDA.x += m_stepX;

				// On exit the address holds the out-of-range index (-1 or the cell count), while
				// the parameter and position still describe the last cell inside.
				if (m_currentVoxelAddressDDA.x == m_exitingX) {
					rbExitedGrid = true;
					return;
				}

				m_rayParameterDDA = m_nextParameterDDA.x;
				m_nextParameterDDA.x += m_deltaParameterDDA.x;

				m_currPossDDA = m_nextX;
				m_nextX += m_deltaXVec;
			} else {
				// step y
				m_currentVoxelAddressDDA.y += m_stepY;

				if (m_currentVoxelAddressDDA.y == m_exitingY) {
					rbExitedGrid = true;
					return;
				}

				m_rayParameterDDA = m_nextParameterDDA.y;
				m_nextParameterDDA.y += m_deltaParameterDDA.y;

				m_currPossDDA = m_nextY;
				m_nextY += m_deltaYVec;
			}
		}
	}
}
