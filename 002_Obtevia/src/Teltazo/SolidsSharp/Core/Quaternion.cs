/*
 * Holds a rotation as a quaternion with vector part X, Y, Z and scalar W, built from an axis and
 * angle and read back as angle and axis. The Angle and Axis getters rescale the fields in place
 * when W exceeds 1. TransformVector rotates a vector by turning that angle and axis into an
 * IwAxis2Placement rotation.
 */
using System;

namespace Teltazo.SolidsSharp.Core {

	[Serializable]
	public struct Quaternion {
		public double X;

		public double Y;

		public double Z;

		public double W;

		public static Quaternion Identity => new Quaternion(0.0, 0.0, 0.0, 1.0);

		public Quaternion(double x, double y, double z, double w) {
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.W = w;
		}

		public void Invert() {
			// Reciprocal of the squared norm; scaling the conjugate by it yields the inverse.
			double num = 1.0 / (X * X + Y * Y + Z * Z + W * W);
			X = (0.0 - X) * num;
			Y = (0.0 - Y) * num;
			Z = (0.0 - Z) * num;
			W *= num;
		}

		public void Normalize() {
			X /= W;
			Y /= W;
			Z /= W;
			W = 1.0;
		}

		public static Quaternion RotationAxis(IwVector3d axis, double angleRad) {
			axis.Unitize();
			// Half angle: angleRad of π gives sin 1 and cos 0, so W is 0.
			double num = angleRad * 0.5;
			double num2 = Math.Sin(num);
			double w = Math.Cos(num);
			return new Quaternion(axis.x * num2, axis.y * num2, axis.z * num2, w);
		}

		public IwVector3d TransformVector(IwVector3d vectorToTransform) {
			double angle = Angle;
			IwVector3d axis = Axis;
			IwAxis2Placement iwAxis2Placement = new IwAxis2Placement(false);
			iwAxis2Placement.RotateAboutAxisDegrees(IwMath.RadiansToDegrees(angle), axis);
			return iwAxis2Placement.TransformVector(vectorToTransform);
		}

		public double Angle {
			get {
				_ = IwVector3d.Zero;
				// Acos is undefined above 1, so components are divided by W first, making W
				// exactly 1.
				if (W > 1.0) {
					X /= W;
					Y /= W;
					Z /= W;
					W = 1.0;
				}
				return 2.0 * Math.Acos(W);
			}
		}

		public IwVector3d Axis {
			get {
				IwVector3d result = IwVector3d.Zero;
				if (W > 1.0) {
					X /= W;
					Y /= W;
					Z /= W;
					W = 1.0;
				}
				double num = Math.Sqrt(1.0 - W * W);
				Math.Acos(W);
				// Near W = 1 the half-angle sine is tiny, so the raw components are returned
				// instead of dividing by almost zero.
				if (num < 1E-05) {
					result.x = X;
					result.y = Y;
					result.z = Z;
				} else {
					result.x = X / num;
					result.y = Y / num;
					result.z = Z / num;
				}
				return result;
			}
		}
	}
	public struct IwVector3dPair {
		public IwVector3d vector1;

		public IwVector3d vector2;

		public IwVector3dPair(IwVector3d vec1, IwVector3d vec2) {
			vector1 = vec1;
			vector2 = vec2;
		}
	}
}
