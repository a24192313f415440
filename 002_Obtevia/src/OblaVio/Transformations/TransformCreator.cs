/*
 * Builds 3D TransformSRT and 2D TransformSRT2D values from a translation, an orientation and a
 * uniform scale factor. In 3D the orientation is two direction vectors: UnitX and UnitY when
 * unrotated, or the rotated X and Y axes from RotationMatrix. In 2D it is one direction: UnitX, or
 * (cos, sin) from RotationMatrix2D. Operations about a point other than the origin pass that point
 * as the translation and join a translation by its negation through ConcatenateAfter. Angles are
 * in degrees.
 */
using System;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace OblaVio.Transformations;

public static class TransformCreator {
    public static TransformSRT Translation(IwVector3d translationVec) {
        var xAxisDir = IwVector3d.UnitX;
        var yAxisDir = IwVector3d.UnitY;
        var scaleFactor = 1;       
        
        var translation = new TransformSRT(translationVec, xAxisDir, yAxisDir, scaleFactor);
        return translation;
    }
    public static TransformSRT2D Translation2D(IwVector2d translationVec) {
        var rotationAngles = IwVector2d.UnitX;
        var scaleFactor = 1;
        
        var translation = new TransformSRT2D(translationVec, rotationAngles, scaleFactor);
        return translation;
    }

    public static TransformSRT RotateToAxes(IwVector3d xAxis, IwVector3d yAxis) {
        var translationPoint = IwVector3d.Zero;
        var rotationAngles = xAxis;
        var rotationVec2 = yAxis;
        var scaleFactor = 1;

        var transform = new TransformSRT(translationPoint, rotationAngles, rotationVec2, scaleFactor);
        return transform;
    }
    
    public static TransformSRT RotationAroundDir(IwVector3d dir, double angle) {        // angle in degrees!!!!

        var (rotationAngles, rotationVec2) = RotationMatrix(dir, angle);
        
        var translationPoint = IwVector3d.Zero;
        var scaleFactor = 1;
        
        var transform = new TransformSRT(translationPoint, rotationAngles, rotationVec2, scaleFactor);
        return transform;
    }
    
    /// <summary>
    /// axisDirection must be unit length, or RotationMatrix throws ArgumentException. The
    /// pointOnAxis and −pointOnAxis translations form the pattern of shifting to the origin,
    /// rotating and shifting back.
    /// </summary>
    public static TransformSRT RotationAroundAxis(IwVector3d pointOnAxis, IwVector3d axisDirection, double angle) {
        
        var (rotationAngles, rotationVec2) = RotationMatrix(axisDirection, angle);
        var scaleFactor = 1;
        
        var transform = new TransformSRT(pointOnAxis, rotationAngles, rotationVec2, scaleFactor);
        transform = transform.ConcatenateAfter(Translation(-pointOnAxis));
        return transform;
    }
    
    public static TransformSRT2D Rotation2D(double angle) {
        var translationPoint = IwVector2d.Zero;
        var rotationAngles = RotationMatrix2D(angle);
        var scaleFactor = 1;
        
        var transform = new TransformSRT2D(translationPoint, rotationAngles, scaleFactor);
        return transform;
    }
    
    public static TransformSRT2D RotationAroundPoint2D(IwVector2d rotationPoint, double angle) {

        var rotationAngles = RotationMatrix2D(angle);
        var scaleFactor = 1;
        
        var transform = new TransformSRT2D(rotationPoint, rotationAngles, scaleFactor);
        transform = transform.ConcatenateAfter(Translation2D(-rotationPoint));
        return transform;
    }
    
    public static TransformSRT2D RotateVectorToVector2D(IwVector2d rotationCenter,IwVector2d sourceDir, IwVector2d targetDir) {

        // The angle is negated when the 2D cross product is negative. Source (1, 0) and target (0,
        // −1) give 1·(−1) − 0·0 = −1, so an angle of 90° becomes −90°.
        var angle = sourceDir.AngleBetweenInDegrees(targetDir);

        // Parallel directions yield the identity instead of a zero rotation.
        if (DoubleCompare.Zero(angle)) {
            return TransformSRT2D.Identity();
        }

        if (DoubleCompare.Negative(sourceDir.Cross(targetDir))) {
            angle *= -1;
        }
        
        return RotationAroundPoint2D(rotationCenter, angle);
    }
    
    
    
    
    
    public static TransformSRT ScaleAroundPoint(IwVector3d scaleCenter, double scaleFactor) {
        var xAxis = IwVector3d.UnitX;
        var yAxis = IwVector3d.UnitY;
        
        var transform = new TransformSRT(scaleCenter, xAxis, yAxis, scaleFactor);
        transform = transform.ConcatenateAfter(Translation(-scaleCenter));
        return transform;
    } 
    
    public static TransformSRT2D ScaleAroundPoint2D(IwVector2d scaleCenter, double scaleFactor) {
        var rotationAngles = IwVector2d.UnitX;
        
        var transform = new TransformSRT2D(scaleCenter, rotationAngles, scaleFactor);
        transform = transform.ConcatenateAfter(Translation2D(-scaleCenter));
        return transform;
    }
    
    public static TransformSRT Scale(double scaleFactor) {
        var translationPoint = IwVector3d.Zero;
        var xAxis = IwVector3d.UnitX;
        var yAxis = IwVector3d.UnitY;
        
        var transform = new TransformSRT(translationPoint, xAxis, yAxis, scaleFactor);
        return transform;
    }
    
    public static TransformSRT2D Scale2D(double scaleFactor) {
        var translationPoint = IwVector2d.Zero;
        var rotationAngles = IwVector2d.UnitX;
        
        var transform = new TransformSRT2D(translationPoint, rotationAngles, scaleFactor);
        return transform;
    }
    
    /// <summary>
    /// planeNormal must be unit length. A 180° turn about n is 2nnᵀ − I, and scale −1 turns it into
    /// I − 2nnᵀ, the reflection across the plane normal to n. For n = (0, 0, 1), RotationMatrix
    /// returns (−1, 0, 0) and (0, −1, 0).
    /// </summary>
    public static TransformSRT MirrorOverPlane(IwVector3d planePoint, IwVector3d planeNormal) {
        var (planeXDir, planeYDir) = RotationMatrix(planeNormal, 180);

        var mirroring = new TransformSRT(planePoint, planeXDir, planeYDir, -1);
        mirroring = mirroring.ConcatenateAfter(Translation(-planePoint));
        return mirroring;
    }
    
    /// <summary>
    /// Uses Rodrigues' formula R = c0·I + s0·[dir]× + cR·dir·dirᵀ and returns its first two
    /// columns, the images of the X and Y axes. For dir (0, 0, 1) and 90°, s0 = 1, c0 ≈ 0 and cR ≈
    /// 1, giving (0, 1, 0) and (−1, 0, 0) up to rounding.
    /// </summary>
    static (IwVector3d planeXDir, IwVector3d planeYDir) RotationMatrix(IwVector3d dir/*should be unit*/, double angle/*degrees*/) {
        
        // Every caller passes through this check, so RotationAroundDir, RotationAroundAxis and
        // MirrorOverPlane all throw for a non-unit direction.
        if(!dir.IsUnitizedVector()) {
            throw new ArgumentException("RotationAroundDir: direction should be a unit vector");
        }
        
        // Convert angles to radians

        var angleInRad = IwMath.DegreesToRadians(angle);
        
        var s0 = Math.Sin(angleInRad);
        var c0 = Math.Cos(angleInRad);
        var cR = 1 - c0;
        
        
        var planeXDir = new IwVector3d(cR * dir.x *dir.x + c0, cR * dir.x * dir.y + s0 * dir.z, cR * dir.x * dir.z - s0 * dir.y);
        var planeYDir = new IwVector3d(cR * dir.x * dir.y - s0 * dir.z, cR * dir.y * dir.y + c0, cR * dir.y * dir.z + s0 * dir.x);
        return (planeXDir, planeYDir);
    }
    
    /// <summary>
    /// Returns the rotated X axis for the angle; 90 gives (0, 1) up to rounding.
    /// </summary>
    static IwVector2d RotationMatrix2D(double angle) {
        return new IwVector2d(Math.Cos(IwMath.DegreesToRadians(angle)), Math.Sin(IwMath.DegreesToRadians(angle)));
    }
}
