using System;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
	public partial class SnapTargetScore
	{
		/// <summary>
		/// Weight of a face target relative to the other kinds: faces are what users aim at most,
		/// straight edges next, single points least.
		/// </summary>
		public const double PlanarFaceWeight = 1.0;
		public const double LinearEdgeWeight = 0.75;
		public const double PointWeight = 0.5;

		/// <summary>
		/// The weight a target's area is multiplied with in a cluster score: the weight of its
		/// kind, and with a camera set, the share of the near-plane distance in the target's
		/// distance from the eye (1 up to the near plane, falling with distance; 0 behind the eye).
		/// </summary>
		public double GetSnapTargetWeight(ISnapTarget target)
		{
			double kindWeight = target switch
			{
				PlanarFaceSnapTarget => PlanarFaceWeight,
				LinearEdgeSnapTarget => LinearEdgeWeight,
				_ => PointWeight,
			};

			if (Camera is not CameraParameters camera)
			{
				return kindWeight;
			}

			IwVector3d toTarget = target.Center - camera.EyeGlobal;
			double alongView = toTarget.Dot(camera.DirectionGlobal.Normalize());
			if (alongView < 0.0)
			{
				return 0.0;
			}

			double distance = toTarget.Length();
			double near = Math.Max(camera.NearPlaneDistanceGlobal, 1e-10);
			return kindWeight * near / Math.Max(distance, near);
		}
	}
}
