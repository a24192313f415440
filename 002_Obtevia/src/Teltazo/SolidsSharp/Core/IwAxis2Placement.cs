using System;
using System.Linq;
using System.Numerics;
using Obtevia;



/* ********************************************************** */
/* IwAxis2Placement.cs                                        */
/* ********************************************************** */

// <summary>
// IwAxis2Placement is a transformation class that can be used to
// scale, rotate, mirror or move vectors and points using a matrix.
// </summary>
namespace Teltazo.SolidsSharp.Core
{
    public partial struct IwAxis2Placement 
    {
        // Represents the vectors
        private IwVector3d origin;
        private IwVector3d xAxis;
        private IwVector3d yAxis;
        private IwVector3d zAxis;
        private IwVector3d scale;

        // Represents the possible vector states and operational properties
        private Boolean isIdentity;
        private Boolean isScaling;
        private Boolean isNonUniformScale;
        private Boolean isMirror;

        /// <summary>
        /// This an "Identity" axis2Placement with no scaling
        /// </summary>
        public static IwAxis2Placement Identity { get; private set; }

        /// <summary>
        /// The static constructor builds Identity once through the private flag constructor, so
        /// every read shares one unscaled placement.
        /// </summary>
        static IwAxis2Placement()
        {
            Identity = new IwAxis2Placement(false);
        }

        public Boolean IsMirror
        {
            get { return isMirror; }
            set { isMirror = value; }
        }

        /// <summary>
        /// Returns TRUE if this placement is an Identity axis2Placement
        /// </summary>
        public Boolean IsIdentity
        {
            get { return isIdentity; }
        }

        /// <summary>
        /// Returns TRUE is the placement is not an identity and contains
        /// some level of scaling.
        /// </summary>
        public Boolean IsScaling
        {
            get { return isScaling; }
        }

        /// <summary>
        /// Will return TRUE if the scaling is uniform or the placement is an
        /// Identity placement.
        /// </summary>
        public Boolean IsNonUniformScale
        {
            get { return isNonUniformScale; }
        }
       

        /// <summary>
        /// What is the starting origin of the axis2Placement that 
        /// represent this transformation matrix.  The Origin is set after 
        /// the scaling values are setup and after the X and Y axes are setup.
        /// </summary>
        public IwVector3d Origin
        {
            get { return origin; }
            // Each setter that changes origin or scale calls UpdateFlags, so IsIdentity and
            // IsScaling track the stored values; writing the fields directly skips that.
            set 
            {
                origin = value;
                // Need to Update the flags after setting the origin
                UpdateFlags();
            }
        }

        /// <summary>
        /// What is the direction of the X Axis after the transformation has been applied.
        /// </summary>
        public readonly IwVector3d XAxis
        {
            get { return xAxis; }
        }

        /// <summary>
        /// What is the direction of the Y Axis after the transformation has been applied.
        /// </summary>
        public readonly IwVector3d YAxis
        {
            get { return yAxis; }
        }

        /// <summary>
        /// What is the direction of the Z Axis after the transformation has been applied.
        /// </summary>
        public readonly IwVector3d ZAxis
        {
            get { return zAxis; }
        }

        /// <summary>
        /// Gets or sets the Scaling Factor for the transformation
        /// </summary>
        public IwVector3d Scale
        {
            get { return scale; }
            set 
            { 
                scale = value;

                // Need to Update the flags after setting the scale factor
                UpdateFlags();
            }
        }

        /// <summary>
        /// Construct the transform from an origin and basis.
        /// </summary>
        /// <param name="origin">Origin of the transformations axii</param>
        /// <param name="basis">Vectors Describing the rotation of the basis.</param>
        public IwAxis2Placement(IwVector3d origin, IwBasis basis) :
            this(origin, basis.XAxis, basis.YAxis)
        {
        }

        /// <summary>
        /// Construct a placement from an origin and z-axis.
        /// </summary>
        /// <param name="origin">Origin of the Axii.</param>
        /// <param name="myZAxis">Direction of the local Z Axis.</param>
        public IwAxis2Placement(IwVector3d origin, IwVector3d myZAxis)
        {
            // Scaling starts as true here, but UpdateFlags at the end recomputes the flags from
            // the unit scale and the derived axes.
            isIdentity = false;
            isScaling = true;
            isMirror = false;
            isNonUniformScale = false;
            this.origin = origin;

            // Make sure that this packs the Z axis then the X and Y...
            myZAxis.MakeUnitOrthoVectors(null, out zAxis, out xAxis, out yAxis);
            scale = new IwVector3d(1, 1, 1);
            UpdateFlags();
        }

        /// <summary>
        /// Creates an axis2Placement that represents the vector as a translation.
        /// </summary>
        /// <param name="displacement">The distance the placement will move</param>
        /// <returns></returns>
        public static IwAxis2Placement Translation(in IwVector3d displacement)
        {
            // Starting from the flag constructor and then translating lets UpdateFlags clear the
            // identity state once the origin moves.
            IwAxis2Placement result = new IwAxis2Placement(false);
            result.Translate(displacement);
            return result;
        }

        public static IwAxis2Placement Rotation(double dAngleDegrees, IwVector3d axisOfRotation)
        {
            IwAxis2Placement result = new IwAxis2Placement(false);
            result.RotateAboutAxisDegrees(dAngleDegrees, axisOfRotation);
            return result;
        }

        /// <summary>
        /// Get the canonical values for the origin and axes.
        /// </summary>
        /// <param name="rOrigin">The origin vector.</param>
        /// <param name="rXAxis">The X axis.</param>
        /// <param name="rYAxis">The Y axis.</param>
        public void GetCanonical(out IwVector3d rOrigin, out IwVector3d rXAxis, out IwVector3d rYAxis)
        {
            rOrigin = Origin;
            rXAxis = XAxis;
            rYAxis = YAxis;
        }


        /// <summary>
        /// Copy transformation matrix values into the memory provided by the input pointer.
        /// portions of the matrix are copied in and transformation memory for vertices 
        /// orders are:
        /// Vertex1 = X
        /// Vertex2 = Y
        /// Vertex3 = Z
        /// Vertex4 = origin
        /// </summary>
        /// <param name="padMat">An array of values representing the 4 x 4 transformation matrix</param>
        public void GetMatrix(double[,] padMat)
        {
            // The axes are written as columns with the origin in the last column, so a column
            // vector [x, y, z, 1] multiplied on the right gives the transformed point.
            IwVector3d xAxis = this.XAxis;
            IwVector3d yAxis = this.YAxis;
            IwVector3d zAxis = this.ZAxis;
            IwVector3d origin = this.Origin;


            padMat[0, 0] = xAxis.x;
            padMat[0, 1] = yAxis.x;
            padMat[0, 2] = zAxis.x;

            padMat[1, 0] = xAxis.y;
            padMat[1, 1] = yAxis.y;
            padMat[1, 2] = zAxis.y;

            padMat[2, 0] = xAxis.z;
            padMat[2, 1] = yAxis.z;
            padMat[2, 2] = zAxis.z;

            // For example, an origin of (5, 0, 0) puts 5 in padMat[0, 3], with the bottom row left
            // as 0, 0, 0, 1.
            padMat[0, 3] = origin.x;
            padMat[1, 3] = origin.y;
            padMat[2, 3] = origin.z;

            padMat[3, 0] = 0.0;
            padMat[3, 1] = 0.0;
            padMat[3, 2] = 0.0;

            padMat[3, 3] = 1.0;
        }


        /// <summary>
        /// Returns the 4 x 4 transformation matrix with one row per vector:
        /// Row1 = X
        /// Row2 = Y
        /// Row3 = Z
        /// Row4 = origin
        /// </summary>
        public IwMatrix GetIwMatrix()
        {
            // This layout is the transpose of GetMatrix: the axes are rows and the origin is the
            // bottom row, so it suits row vectors multiplied on the left.
            IwMatrix transformMat = new IwMatrix(4, 4);
            IwVector3d xAxis = this.XAxis;
            IwVector3d yAxis = this.YAxis;
            IwVector3d zAxis = this.ZAxis;
            IwVector3d origin = this.Origin;

            transformMat[0, 0] = xAxis.x;
            transformMat[0, 1] = xAxis.y;
            transformMat[0, 2] = xAxis.z;
            transformMat[0, 3] = 0.0;

            transformMat[1, 0] = yAxis.x;
            transformMat[1, 1] = yAxis.y;
            transformMat[1, 2] = yAxis.z;
            transformMat[1, 3] = 0.0;

            transformMat[2, 0] = zAxis.x;
            transformMat[2, 1] = zAxis.y;
            transformMat[2, 2] = zAxis.z;
            transformMat[2, 3] = 0.0;

            transformMat[3, 0] = origin.x;
            transformMat[3, 1] = origin.y;
            transformMat[3, 2] = origin.z;
            transformMat[3, 3] = 1.0;


            return transformMat;
        }





        /// <summary>
        /// Force the flter to always use the scaling algorithm even if the entry state
        /// is teh identity state.  This is useful if you are planning to set the scaling
        /// and want scaling results in the transform
        /// </summary>
        public void ForceScaling()
        {
            // The flag is overwritten by the next call to UpdateFlags, so call this after any
            // setter that would reset it.
            isScaling = true;
        }

        /// <summary>
        /// This is a plain 4 x 4 product, Result = adMat1 * adMat2; the result array must be a
        /// different array from both inputs, because it is written while the inputs are still being
        /// read.
        /// </summary>
        internal static void my_mult_mat(double[,] adMat1, double[,] adMat2, ref double[,] adMatResult)
        {
            int nRow, nCol;

            for (nRow = 0; nRow < 4; nRow++)
            {
                for (nCol = 0; nCol < 4; nCol++)
                {
                    double dMatSum, d1, d2;
                    int nIdx;

                    dMatSum = 0.0;
                    for (nIdx = 0; nIdx < 4; nIdx++)
                    {
                        d1 = adMat1[nRow, nIdx];
                        d2 = adMat2[nIdx, nCol];
                        dMatSum += d1 * d2;
                    }//End for nIdx

                    adMatResult[nRow, nCol] = dMatSum;
                }//End for nCol
            }//End for nRow

        }

     

        /// <summary>
        /// This builds M * Mirror(Z) * M^-1, where M is this placement's matrix, giving a
        /// reflection across this placement's local XY plane expressed in world coordinates.
        /// </summary>
        public void GetMirrorMatrix(double[,] padMat)
        {
            double[,] dTheBigMatrix, dThisMatrix, dIntermediateTheBigMatrix;
            IwAxis2Placement inverse, identity;



            dTheBigMatrix = new double[4,4];
            dThisMatrix = new double[4, 4];
            dIntermediateTheBigMatrix = new double[4, 4];
            
           


            inverse = Invert();
            GetMatrix(dTheBigMatrix);

            //Save this Matrix so we can copy it back at the end if all goes well
            Array.Copy(dTheBigMatrix, dThisMatrix, 4 * 4);

            identity = new IwAxis2Placement(false);
            identity.GetMatrix(dTheBigMatrix);

            // Negating only the Z diagonal entry of the identity turns it into a reflection that
            // flips the sign of local Z.
            dTheBigMatrix[2, 2] = -1.0;

            my_mult_mat(dThisMatrix, dTheBigMatrix, ref dIntermediateTheBigMatrix);

            inverse.GetMatrix(dTheBigMatrix);
            // dThisMatrix is reused here as the output of the second product, so the copy made
            // earlier is overwritten.
            my_mult_mat(dIntermediateTheBigMatrix, dTheBigMatrix, ref dThisMatrix);

            for(int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    padMat[i, j] = dThisMatrix[i, j];
                }
            }

        }

        /// <summary>
        /// The adjustment vector is mapped through this placement composed with
        /// originalSecondTransform, and originalSecondTransform is then shifted by the mapped
        /// vector.
        /// </summary>
        public IwAxis2Placement AdjustKinematicByVector(IwAxis2Placement originalSecondTransform , IwVector3d adjustmentVector)
        {
            IwAxis2Placement transformAxis2Placement;
            IwVector3d adjustmentInvertedVector;

            transformAxis2Placement = new IwAxis2Placement();
            TransformAxis2Placement(originalSecondTransform, ref transformAxis2Placement);

            adjustmentInvertedVector = transformAxis2Placement.TransformVector(adjustmentVector);

            transformAxis2Placement = originalSecondTransform;
            transformAxis2Placement.Translate(adjustmentInvertedVector);

            return transformAxis2Placement;
        }

        /// <summary>
        /// The result is (this composed with originalSecondTransform) composed with the inverse of
        /// newSecondTransform.
        /// </summary>
        public IwAxis2Placement AdjustKinematic(IwAxis2Placement originalSecondTransform, IwAxis2Placement newSecondTransform)
        {
            IwAxis2Placement secondIntermediate, newSecondTInversed, sResult;

            secondIntermediate = new IwAxis2Placement();
            TransformAxis2Placement(originalSecondTransform, ref secondIntermediate);

            newSecondTInversed = newSecondTransform.Invert();

            sResult = new IwAxis2Placement();
            secondIntermediate.TransformAxis2Placement(newSecondTInversed, ref sResult);

            return sResult;
        }


        /// <summary>
        /// Set the placement's origin and axes so that they are in canonical form.
        /// </summary>
        /// <param name="crOrigin">New origin vector.</param>
        /// <param name="crXAxis">Non zero vector for new X axis</param>
        /// <param name="crYAxis">Non zero vector for new Y axis</param>
        /// <returns>False if either axis is a zero vector.</returns>
        public bool SetCanonical(in IwVector3d crOrigin, in IwVector3d crXAxis, in IwVector3d crYAxis)
        {
            // Copy the input canonical Values
            if (crXAxis.IsZeroVector(1e-10) || crYAxis.IsZeroVector(1e-10))
            {
                IwAssert.Fails("Zero vectors in IwAxis2Placement.SetCanonical");
                return false;
            }

            this.origin = crOrigin;
            xAxis = crXAxis;
            yAxis = crYAxis;
            scale = new IwVector3d(1, 1, 1);

            // Comparing the squared length avoids a square root in the common unit-vector case;
            // the Length test only decides whether to warn, and the vector is unitized either way.
            if (Math.Abs(xAxis.Dot(xAxis) - 1.0) > 0.000000000001)
            {
                if (Math.Abs(xAxis.Length() - 1.0) > 0.0000000001)
                {
                    IwAssert.Warning("IwAxis2Placement::SetCanonical - Vectors Not Unit Vectors");
                }
                xAxis.Unitize();
            }

            if (Math.Abs(yAxis.Dot(yAxis) - 1.0) > 0.000000000001)
            {
                if (Math.Abs(yAxis.Length() - 1.0) > 0.0000000001)
                {
                    IwAssert.Warning("IwAxis2Placement::SetCanonical - Vectors Not Unit Vectors");
                }
                yAxis.Unitize();
            }

            // A dot product of either sign beyond the tolerance triggers correction; afterwards Y
            // is replaced by a component perpendicular to X, and X is kept as given.
            if (Math.Abs(xAxis.Dot(yAxis)) > 0.0000000001)
            {
                QLog.LogWarning()?.Message("IwAxis2Placement::SetCanonical - Vectors Not Orthogonal");
                IwVector3d tempOutX, tempOutY, tempOutZ;
                xAxis.MakeUnitOrthoVectors(yAxis, out tempOutX, out tempOutY, out tempOutZ);
                yAxis = tempOutY;
            }

            //Get the Boolean variables right
            UpdateFlags();

            return true;
        }

        public void SetSTEPCanonical( IwVector3d origin, IwVector3d zAxis, IwVector3d xReferenceDirection)
        {
            IwVector3d out1 = new IwVector3d(0,0,0);
            IwVector3d out2 = new IwVector3d(0, 0, 0);
            IwVector3d out3 = new IwVector3d(0, 0, 0);
            scale = new IwVector3d(1d, 1d, 1d);

            // Z leads the orthogonalisation and the reference direction only guides X, so the
            // given Z is kept and the reference direction may be adjusted.
            zAxis.MakeUnitOrthoVectors(xReferenceDirection, out out1, out out2, out out3);
            this.origin = origin;
            xAxis = out2;
            yAxis = out3;

            UpdateFlags();
        }

        /// <summary>
        ///  Given a two dimensional point, evaluates the position of the 
        ///  point in three dimesional space, relative to myself
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public IwVector3d EvaluatePoint3d(IwVector3d point)
        {
            return TransformPoint(point);
        }

        
        public void Translate(IwVector3d translationVector)
        {
            origin = new IwVector3d(origin.x+translationVector.x, origin.y + translationVector.y, origin.z + translationVector.z);
            UpdateFlags();
        }


        private static void my_cleanup_noise(ref IwVector3d rV)
        {
            rV.x = IwMath.CleanUpNoise(rV.x);
            rV.y = IwMath.CleanUpNoise(rV.y);
            rV.z = IwMath.CleanUpNoise(rV.z);
        }

        /// <summary>
        /// Rotate the Axis2Placement around an axis passing through a point.
        /// </summary>
        /// <param name="fAngleDegrees">rotation angle (degrees) counterclockwise about the axis</param>
        /// <param name="rCenterArg"></param>
        /// <param name="axisOfRotation"></param>
        public void RotateAboutAxisAtPointDegrees(double dAngleDegrees, IwVector3d rCenterArg, IwVector3d axisOfRotation)
        {
            // Translate the Axis of rotation to the Axis Origin
    
            Translate(-rCenterArg);

            // Translating to the center, rotating about the world origin, then translating back
            // gives a rotation about the center; changing this order moves the pivot.
            IwAxis2Placement result = new IwAxis2Placement(false);
            result.RotateAboutAxisDegrees(dAngleDegrees, axisOfRotation);
            this = TransformAxis2Placement(result);

            // Translate the axis back to where it was
            Translate(rCenterArg);


            UpdateFlags();
        }


        public void ScaleAboutPoint(IwVector3d rCenterArg, IwVector3d scale) 
        {
            // Translate to the Relevant Axis
            
            Translate(-rCenterArg);

            IwAxis2Placement result = new IwAxis2Placement(false);
            result.Scale = scale;
            origin = origin.Multiply(scale);
            this = TransformAxis2Placement(result);

            // Translate back to the original position
            Translate(rCenterArg);

         

            UpdateFlags();
        }

        public override string ToString()
        {
            return String.Format("Axis2Placement - Origin = {0}, X Axis = {1}, Y Axis = {2}", Origin, xAxis, yAxis);

        }
        public void TransformPoint(IwVector3d inputVec, out IwVector3d resultVec)
        {
            resultVec = TransformPoint(inputVec);
        }

        /// <summary>
        /// Transform a single precision vector and put it back into a single precission vector
        /// </summary>
        /// <param name="inputVec"></param>
        public IwVector3f TransformPoint(IwVector3f inputVec)
        {

            if (IsIdentity)
            {
                return inputVec;
            }

            // The scale is applied in local coordinates before the axes map the point, so it
            // scales along the placement's own axes.
            if (IsScaling)
            {
                inputVec = inputVec.Multiply(new IwVector3f(scale));
            }

            IwVector3d localZAxis = ZAxis;
            // The float input is widened to double for the sum and narrowed back to float only at
            // the end.
            double xCoord = origin.x + (inputVec.x * xAxis.x) + (inputVec.y * yAxis.x) + (inputVec.z * localZAxis.x);
            double yCoord = origin.y + (inputVec.x * xAxis.y) + (inputVec.y * yAxis.y) + (inputVec.z * localZAxis.y);
            double zCoord = origin.z + (inputVec.x * xAxis.z) + (inputVec.y * yAxis.z) + (inputVec.z * localZAxis.z);
            return new IwVector3f((float)xCoord, (float)yCoord, (float)zCoord);
        }

        /// <summary>
        /// Transform a double precision vector using this Axis2
        /// </summary>
        /// <param name="inputVec"></param>
        public IwVector3d TransformPoint(IwVector3d inputVec)
        {
            
            if (IsIdentity)
            {
                return inputVec;
            }

            if (IsScaling)
            {
              
                inputVec = inputVec.Multiply(scale);
                
            }

            IwVector3d localZAxis = ZAxis;

            double xCoord = origin.x + (inputVec.x * xAxis.x) + (inputVec.y * yAxis.x) + (inputVec.z * localZAxis.x);
            double yCoord = origin.y + (inputVec.x * xAxis.y) + (inputVec.y * yAxis.y) + (inputVec.z * localZAxis.y);
            double zCoord = origin.z + (inputVec.x * xAxis.z) + (inputVec.y * yAxis.z) + (inputVec.z * localZAxis.z);

            return new IwVector3d(xCoord, yCoord, zCoord);
        }


        /// <summary>
        /// A vector (differentiated from a point) is treated as a directional vector and
        /// the origin does not have any impact.
        /// </summary>
        /// <param name="inputVec"></param>
        /// <param name="result"></param>
        public void TransformVector(IwVector3d inputVec, out IwVector3d result)
        {
            result = TransformVector(inputVec);
        }

        /// <summary>
        /// A vector (differentiated from a point) is treated as a directional vector and
        /// the origin does not have any impact.
        /// </summary>
        /// <param name="inputVec"></param>
        /// <returns>The transformed vector</returns>
        public IwVector3d TransformVector(IwVector3d inputVec)
        {
            // This is the same as TransformPoint but with the origin term left out, so the result
            // does not depend on translation.
            if (IsIdentity)
            {
                return inputVec;
            }

            if (IsScaling)
            {
                inputVec = inputVec.Multiply(scale);
            }

            IwVector3d result = new IwVector3d(0.0, 0.0, 0.0), localZAxis = ZAxis;

            result.x = (inputVec.x * xAxis.x) + (inputVec.y * yAxis.x) + (inputVec.z * localZAxis.x);
            result.y = (inputVec.x * xAxis.y) + (inputVec.y * yAxis.y) + (inputVec.z * localZAxis.y);
            result.z = (inputVec.x * xAxis.z) + (inputVec.y * yAxis.z) + (inputVec.z * localZAxis.z);

            return result;
        }




        /// <summary>
        /// Copy the image of an input placement in this local coordinates system.
        /// </summary>
        /// <param name="inputPlacement"></param>
        /// <returns></returns>
        public IwAxis2Placement TransformAxis2PlacementWithScale(IwAxis2Placement inputPlacement)
        {
            // This goes through full 4 x 4 matrices that carry the scale, unlike
            // TransformAxis2Placement, which multiplies the scale vectors component by component.
            IwMatrix leftSide = GetIwMatrixWithScale();
            IwMatrix rightSide = inputPlacement.GetIwMatrixWithScale();
            IwMatrix result = new IwMatrix(4, 4);
            leftSide.Multiply(rightSide, result);
            IwAxis2Placement result1;
            result.GetPlacementWithScale(out result1);

            return result1;
        }

        public void TransformAxis2Placement(IwAxis2Placement inputPlacement, ref IwAxis2Placement result)
        {
            result = TransformAxis2Placement(inputPlacement);
        }
        
        /// <summary>
        /// Transform another axis2Placement Object and place it's origin and xy axis
        /// into this object's location on the same coordinate system
        /// </summary>
        /// <param name="inputPlacement">A second Axis2Placement Object that describes where in another coordinate
        /// system the input axis lives</param>
        /// <returns>A new AxisPlacement object with respect to this new local coordinate system described by this</returns>
        public IwAxis2Placement TransformAxis2Placement(IwAxis2Placement inputPlacement)
        {
            // An identity on either side returns the other operand unchanged, which skips the
            // arithmetic and keeps its flags.
            if (inputPlacement.IsIdentity)
            {
                return this;
            }
            if (IsIdentity)
            {
                return inputPlacement;
            }

            IwVector3d newOrigin = new IwVector3d(0.0,0.0,0.0), newXaxis = new IwVector3d(0.0, 0.0, 0.0), newYAxis = new IwVector3d(0.0, 0.0, 0.0);
            IwVector3d inputZAxis = inputPlacement.ZAxis;

            // Each new axis is this placement's axis expressed through the input's rotation: this
            // is applied first and the input second.
            newXaxis.x = (xAxis.x * inputPlacement.XAxis.x) + (xAxis.y * inputPlacement.YAxis.x) + (xAxis.z * inputZAxis.x);
            newXaxis.y = (xAxis.x * inputPlacement.XAxis.y) + (xAxis.y * inputPlacement.YAxis.y) + (xAxis.z * inputZAxis.y);
            newXaxis.z = (xAxis.x * inputPlacement.XAxis.z) + (xAxis.y * inputPlacement.YAxis.z) + (xAxis.z * inputZAxis.z);

            newYAxis.x = (yAxis.x * inputPlacement.XAxis.x) + (yAxis.y * inputPlacement.YAxis.x) + (yAxis.z * inputZAxis.x);
            newYAxis.y = (yAxis.x * inputPlacement.XAxis.y) + (yAxis.y * inputPlacement.YAxis.y) + (yAxis.z * inputZAxis.y);
            newYAxis.z = (yAxis.x * inputPlacement.XAxis.z) + (yAxis.y * inputPlacement.YAxis.z) + (yAxis.z * inputZAxis.z);

            newOrigin.x = (origin.x * inputPlacement.XAxis.x) + (origin.y * inputPlacement.YAxis.x)+ 
                                    (origin.z * inputZAxis.x)  + inputPlacement.origin.x;
            newOrigin.y = (origin.x * inputPlacement.XAxis.y) + (origin.y * inputPlacement.YAxis.y) +
                                    (origin.z * inputZAxis.y)  + inputPlacement.origin.y;
            newOrigin.z = (origin.x * inputPlacement.XAxis.z) + (origin.y * inputPlacement.YAxis.z) +
                                    (origin.z * inputZAxis.z) + inputPlacement.origin.z;

            // Scales are combined component by component, for example (2, 1, 1) times (3, 1, 1)
            // gives (6, 1, 1).
            IwVector3d newscale = this.scale.Multiply(inputPlacement.scale);

            return new IwAxis2Placement(newOrigin, newXaxis, newYAxis, newscale);
        }

        /// <summary>
        /// Returns the inverse of this transoformation axis.  When scaling is active the
        /// inverted placement gets the reciprocal scale.
        /// </summary>
        /// <returns></returns>
        public IwAxis2Placement Invert()
        {
            if (IsIdentity)
            {
                return this;
            }



            //Calculate the inverse rotation matrix
            IwVector3d localZAxis = ZAxis;
            // For an orthonormal basis the inverse rotation is the transpose, so the new axes are
            // built from the rows of the current ones.
            IwVector3d invertedXaxis = new IwVector3d(xAxis.x, yAxis.x, localZAxis.x);
            IwVector3d invertedYaxis = new IwVector3d(xAxis.y, yAxis.y, localZAxis.y);

            // Calculate the inverted Origin
            IwVector3d invertedOrigin = new IwVector3d(0.0, 0.0, 0.0);
            // The inverted origin is -R^T * origin; for example, X along world X with origin (5,
            // 0, 0) gives an inverted origin of (-5, 0, 0).
            invertedOrigin.x = -xAxis.Dot(origin);
            invertedOrigin.y = -yAxis.Dot(origin);
            invertedOrigin.z = -localZAxis.Dot(origin);

            if (IsScaling)
            {
                IwVector3d invScale = new IwVector3d(1.0, 1.0, 1.0);
                invScale = invScale.Divide(scale);

                // A component of the scale equal to zero makes this division non-finite.
                invertedOrigin = invertedOrigin.Divide(scale);
                return new IwAxis2Placement(invertedOrigin, invertedXaxis, invertedYaxis, invScale);
            }
            else
            {
                return new IwAxis2Placement(invertedOrigin, invertedXaxis, invertedYaxis);
            }

        }

        public void Invert(ref IwAxis2Placement sInverted)
        {
            // There is no return in this branch, so the general computation below still runs and
            // overwrites sInverted.
            if (IsIdentity)
            {
                sInverted = this;
            }



            //Calculate the inverse rotation matrix
            IwVector3d localZAxis = ZAxis;
            IwVector3d invertedXaxis = new IwVector3d(xAxis.x, yAxis.x, localZAxis.x);
            IwVector3d invertedYaxis = new IwVector3d(xAxis.y, yAxis.y, localZAxis.y);

            // Calculate the inverted Origin
            IwVector3d invertedOrigin = new IwVector3d(0.0, 0.0, 0.0);
            invertedOrigin.x = -xAxis.Dot(origin);
            invertedOrigin.y = -yAxis.Dot(origin);
            invertedOrigin.z = -localZAxis.Dot(origin);

            if (IsScaling)
            {
                IwVector3d invScale = new IwVector3d(1.0, 1.0, 1.0);
                invScale = invScale.Divide(scale);

                invertedOrigin = invertedOrigin.Divide(scale);
                IwAxis2Placement result = new IwAxis2Placement(invertedOrigin, invertedXaxis, invertedYaxis, invScale);
                sInverted = result;
                return;
            }
            else
            {
                IwAxis2Placement result = new IwAxis2Placement(invertedOrigin, invertedXaxis, invertedYaxis);
                sInverted = result;
            }

        }


        public void DecomposeToAngles(out double rdXRotDeg, out double rdYRotDeg, out double rdZRotDeg)
        {
            IwVector3d xAxis, yAxis, zAxis;
            xAxis = XAxis;
            yAxis = YAxis;
            zAxis = ZAxis;

            // This reads the angles for a Z, then Y, then X rotation order from the axes; Asin
            // limits the Y angle to the range -90 to 90 degrees.
            rdYRotDeg = Math.Asin(-xAxis.z);
            // When the cosine of the Y angle is near zero the X and Z rotations cannot be told
            // apart, so the X angle is fixed at 0 and the whole turn is given to Z.
            if (Math.Abs(Math.Cos(rdYRotDeg)) > 1e-10)
            {
                rdXRotDeg = Math.Atan2(yAxis.z, zAxis.z);
                rdZRotDeg = Math.Atan2(xAxis.y, xAxis.x);
            }
            else
            {
                rdXRotDeg = 0.0;
                rdZRotDeg = Math.Atan2(-yAxis.x, yAxis.y);
            }

            // Convert back from Radians to angles
            rdXRotDeg = IwMath.RadiansToDegrees(rdXRotDeg);
            rdYRotDeg = IwMath.RadiansToDegrees(rdYRotDeg);
            rdZRotDeg = IwMath.RadiansToDegrees(rdZRotDeg);
        }

        /// <summary>
        /// Only origin, X and Y are compared; scale and the flags are ignored, and GetHashCode uses
        /// the same three fields.
        /// </summary>
        public bool Equals(IwAxis2Placement other)
        {
            if(!this.origin.Equals(other.Origin))
            {
                return false;
            }

            if(!this.xAxis.Equals(other.XAxis))
            {
                return false;
            }

            if (!this.yAxis.Equals(other.yAxis))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (obj is not IwAxis2Placement)
                return false;

            IwAxis2Placement other = (IwAxis2Placement) obj;

            return Equals(other);
        }

        public override int GetHashCode()
            => System.HashCode.Combine(origin, XAxis, yAxis);
    }
}
