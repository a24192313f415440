/*
 * Holds a list of 3D points that can be built from arrays or sequences, merged with another cloud
 * and enumerated. Every constructor copies its input into a new list, so later changes to the
 * source do not reach the cloud.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace OblaVio.Tessellation
{
	public class PointCloud : IEnumerable<IwVector3d>
	{
		private List<IwVector3d> _points;

		public PointCloud()
		{
			_points = new List<IwVector3d>();
		}

		public PointCloud(IwVector3d[] points)
		{
			_points = points.ToList();
		}

		public PointCloud(IList<IwVector3d> points)
		{
			_points = points.ToList();
		}

		public PointCloud(IEnumerable<IwVector3d> points)
		{
			_points = points.ToList();
		}

		/// <summary>
		/// Appends the other cloud's points after this cloud's own, keeping their order.
		/// </summary>
		public void Add(PointCloud pointCloud)
		{
			_points.AddRange(pointCloud._points);
		}

		private IList<IwVector3d> Points => _points;

		public IEnumerator<IwVector3d> GetEnumerator()
		{
			return _points.Cast<IwVector3d>().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
