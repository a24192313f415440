using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.Utils;
using OblaVio.MathUtilities;


namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// IwMatrix class.
/// </summary>
/// <remarks>
/// Column Major
/// </remarks>
public class IwMatrix
{
    private int _numberOfRows;
    private int _numberOfColumns;
    private double[] _data;

    public int NumberRows => _numberOfRows;

    public int NumberColumns => _numberOfColumns;

    private static double[] AllocateMatrix(int numRows, int numColumns) => new double[numRows * numColumns];

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public IwMatrix() { }

    /// <summary>
    /// Constructor with memory allocation.
    /// </summary>
    /// <param name="lNumberRows">Number of rows in the matrix.</param>
    /// <param name="lNumColumns">Number of columns in the matrix.</param>
    public IwMatrix(int lNumberRows, int lNumColumns)
    {
        IwAssert.IsTrue(lNumberRows > 0 && lNumColumns > 0);

        //	Set the size.
        _numberOfColumns = lNumColumns;
        _numberOfRows    = lNumberRows;

        //	Allocate the memory.
        _data = AllocateMatrix(lNumberRows, lNumColumns);
    }

    /// <summary>
    /// Constructor with initial values.
    /// </summary>
    /// <param name="lNumberRows">Number of rows in the matrix.</param>
    /// <param name="lNumColumns">Number of columns in the matrix.</param>
    /// <param name="initialValues">Initial values of the matrix.</param>
    public IwMatrix(int lNumberRows, int lNumColumns, double[] initialValues) : this(lNumberRows, lNumColumns)
    {
        // initialValues must hold exactly rows*columns values, in row-major order.
        IwAssert.IsTrue(this._data.Length == initialValues.Length);

        Array.Copy(initialValues, this._data, this._data.Length);
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="crSource">Matrix to copy.</param>
    public IwMatrix(IwMatrix crSource)
    {
        Assign(crSource);
    }

    /// <summary>
    /// Each vector becomes one row of a 3x3 matrix.
    /// </summary>
    public IwMatrix(IwVector3d crRow1, IwVector3d crRow2, IwVector3d crRow3)
    {
        //	Set the size.
        _numberOfColumns = 3;
        _numberOfRows    = 3;


        //	Allocate the memory.
        this._data = AllocateMatrix(3, 3);

        //	Copy the data.
        this[0, 0] = crRow1.x;
        this[0, 1] = crRow1.y;
        this[0, 2] = crRow1.z;
        this[1, 0] = crRow2.x;
        this[1, 1] = crRow2.y;
        this[1, 2] = crRow2.z;
        this[2, 0] = crRow3.x;
        this[2, 1] = crRow3.y;
        this[2, 2] = crRow3.z;
    }

    /// <summary>
    /// Assignment.
    /// </summary>
    /// <param name="crSource">Matrix to assign.</param>
    public void Assign(IwMatrix crSource)
    {
        this._numberOfRows = crSource.NumberRows;
        this._numberOfColumns = crSource.NumberColumns;
        // A fresh array is allocated, so the copy never shares storage with the source.
        this._data = AllocateMatrix(this._numberOfRows, this._numberOfColumns);
        Array.Copy(crSource._data, this._data, this._data.Length);
    }

    #endregion Constructor


    #region Public static Methods

    public static IwMatrix operator -(in IwMatrix m1, in IwMatrix m2)
    {
        if (m1.NumberColumns != m2.NumberColumns || m1.NumberRows != m2.NumberRows)
        {
            throw new ArgumentException("Matrices sizes are not aligned.");
        }

        var lResultMatrix = new IwMatrix(m1._numberOfRows, m1._numberOfColumns);

        // Element-wise subtraction works on the flat arrays because both have the same shape.
        for (var lIdx = 0; lIdx < m1._data.Length; lIdx++)
        {
            lResultMatrix._data[lIdx] = m1._data[lIdx] - m2._data[lIdx];
        }

        return lResultMatrix;
    }

    public static IwVector operator *(in IwMatrix m, in IwVector v)
    {
        if (m.NumberColumns != v.Size)
        {
            throw new ArgumentException("Matrix and vector size mismatch.");
        }

        var result = new IwVector(m.NumberRows);
        for (var i = 0; i < m._numberOfRows; i++)
        {
            result[i] = m.GetRow(i).Dot(v);
        }

        return result;
    }

    /// <summary>
    /// This function computes the scale and placement out of a transformation matrix.
    /// </summary>
    /// <param name="result">The placement</param>
    public void GetPlacementWithScale(out IwAxis2Placement result)
    {
        // Calculate scale, as shear and mirror are ignored, we can assume that the general scaling parameters can be retrieved by projecting the local axis on the global axis
        IwVector3d lLocalX;
        lLocalX.x = this[0, 0];
        lLocalX.y = this[0, 1];
        lLocalX.z = this[0, 2];
        IwVector3d lLocalY;
        lLocalY.x = this[1, 0];
        lLocalY.y = this[1, 1];
        lLocalY.z = this[1, 2];
        IwVector3d lLocalZ;
        lLocalZ.x = this[2, 0];
        lLocalZ.y = this[2, 1];
        lLocalZ.z = this[2, 2];
        IwVector3d lLocalOrigin;
        lLocalOrigin.x = this[3, 0];
        lLocalOrigin.y = this[3, 1];
        lLocalOrigin.z = this[3, 2];



        //	Define the scale.
        var lScale = new IwVector3d(lLocalX.Length(), lLocalY.Length(), lLocalZ.Length());

        //	Unitize the vectors.
        lLocalX.Unitize();
        // Z is not unitized; the placement is built only from origin, X and Y.
        lLocalY.Unitize();


        //	Save the placement.
        result = new IwAxis2Placement(lLocalOrigin, lLocalX, lLocalY);
        result.Scale = lScale;
    }

    #endregion Public static Methods



    #region Methods

    public double this[int row, int column]
    {
        get => this._data[row * this._numberOfColumns + column];
        set => this._data[row * this._numberOfColumns + column] = value;
    }

    /// <summary>
    /// Wraps the array without copying, so RefMatrix operations write straight into this matrix.
    /// </summary>
    private RefMatrix GetRefMatrix() => new RefMatrix(new Span2d<double>(_data, NumberRows, NumberColumns));

    /// <summary>
    /// Perform the addition of member data objects for an other othe. The result is placed in the result matrix object.
    /// </summary>
    /// <param name="other">Other matrix to add with.</param>
    /// <param name="result">Result matrix.</param>
    public void Add(IwMatrix other, IwMatrix result) => GetRefMatrix().Add(other.GetRefMatrix(), result.GetRefMatrix());

    /// <summary>
    /// Add value to the matrix diagonal.
    /// </summary>
    /// <param name="valueToAdd">Value to add to.</param>
    public void AddValueToDiagonal(double valueToAdd) => GetRefMatrix().AddValueToDiagonal(valueToAdd);

    public double GetAt(int row, int column)
    {
        // Only upper bounds are checked; negative indices reach the array and throw there.
        if (row >= this._numberOfRows || column >= this._numberOfColumns)
        {
            throw new ArgumentOutOfRangeException("Matrix index out of bounds.");
        }

        return this[row, column];
    }

    public IwVector GetColumn(int col)
    {
        var colVector = new IwVector(this._numberOfRows);
        for (var i = 0; i < this._numberOfRows; i++)
        {
            colVector[i] = this[i, col];
        }

        return colVector;
    }

    public IwVector GetRow(int row)
    {
        var rowVector = new IwVector(this._numberOfColumns);
        for (var i = 0; i < this._numberOfColumns; i++)
        {
            rowVector[i] = this[row, i];
        }

        return rowVector;
    }

    public void SetAt(int row, int column, double value)
    {
        if (row >= this._numberOfRows || column >= this._numberOfColumns)
        {
            throw new ArgumentOutOfRangeException("Matrix index out of bounds.");
        }

        this[row, column] = value;
    }

    /// <summary>
    /// Create transpose matrix.
    /// </summary>
    /// <returns>Transposed matrix.</returns>
    public IwMatrix CreateTranspose()
    {
        var transposeMatrix = new IwMatrix(this._numberOfColumns, this._numberOfRows);
        GetRefMatrix().CreateTranspose(transposeMatrix.GetRefMatrix());
        return transposeMatrix;
    }

    /// <summary>
    /// Normal equations: x = (AᵀA)⁻¹ Aᵀ B. B needs one entry per row. Returns null when AᵀA cannot
    /// be inverted.
    /// </summary>
    public List<double>? SolveLeastSquaresMatrix(List<double> B)
    {
        IwAssert.IsTrue(B.Count == NumberRows);
        var lTranspose = CreateTranspose();
        var lMultTransBy = new IwMatrix(NumberColumns, NumberColumns);
        // AᵀA is columns x columns, so it is square whatever the shape of A.
        lTranspose.Multiply(this, lMultTransBy);
        // Solve:
        if (!lMultTransBy.Invert())
        {
            return null;
        }

        var lCofA = new IwMatrix(NumberColumns, 1);
        var lB = new IwMatrix(B.Count, 1);
        for (var i = 0; i < B.Count; i++)
        {
            lB[i, 0] = B[i];
        }

        lTranspose.Multiply(lB, lCofA);

        var lSolve = new IwMatrix(NumberColumns, 1);
        lMultTransBy.Multiply(lCofA, lSolve);
        var lSolution = new List<double>(lSolve.NumberRows);
        for (var i = 0; i < lSolve.NumberRows; i++)
        {
            lSolution.Add(lSolve[i, 0]);
        }

        return lSolution;
    }

    /// <summary>
    /// Calculate the inverse square matrix.
    /// </summary>
    /// <returns>True if the inverse matrix was calculated.</returns>
    /// <remarks>The current matrix will contain the inverse data. If no inverse exists then all matrix is zero.</remarks>
    /// <seealso>
    ///		<cref>IsEqual</cref>
    /// </seealso>
    public bool Invert()
    {
        return GetRefMatrix().Invert();
    }

    #region Scale matrix

    /// <summary>
    /// Creates a scale matrix in column major order.
    /// </summary>
    /// <param name="scaleX">The scale value for a scale in the x-dimension.</param>
    /// <param name="scaleY">The scale value for a scale in the y-dimension.</param>
    /// <param name="scaleZ">The scale value for a scale in the z-dimension.</param>
    /// <returns>The scale matrix.</returns>
    public static IwMatrix GetScaleMatrix(double scaleX, double scaleY, double scaleZ)
    {
        // Diagonal scale with 1 in the homogeneous corner; all off-diagonal cells are zero.
        return new IwMatrix(4, 4)
        {
            [0, 0] = scaleX,
            [0, 1] = 0,
            [0, 2] = 0,
            [0, 3] = 0,

            [1, 0] = 0,
            [1, 1] = scaleY,
            [1, 2] = 0,
            [1, 3] = 0,

            [2, 0] = 0,
            [2, 1] = 0,
            [2, 2] = scaleZ,
            [2, 3] = 0,

            [3, 0] = 0,
            [3, 1] = 0,
            [3, 2] = 0,
            [3, 3] = 1
        };
    }

    /// <summary>
    /// Create a scale matrix in column major order.
    /// </summary>
    /// <param name="scale">The scale values for the x-, y- and z-dimension.</param>
    /// <returns>The scale matrix.</returns>
    public static IwMatrix GetScaleMatrix(IwVector3d scale) => GetScaleMatrix(scale.x, scale.y, scale.z);

    /// <summary>
    /// Create identity matrix.
    /// </summary>
    /// <param name="lNumberRows">Number of rows and columns in the output matrix.</param>
    /// <returns>Identity matrix with the proper dimensions.</returns>
    public static IwMatrix CreateIdentity(int lNumberRows)
    {
        var lMatrix = new IwMatrix(lNumberRows, lNumberRows);
        lMatrix.MakeIdentity();
        return lMatrix;
    }

    /// <summary>
    /// Make this matrix an identity matrix.
    /// </summary>
    public void MakeIdentity()
    {
        // A non-square matrix only asserts; the loop still writes rows x rows cells.
        if (this._numberOfRows != this._numberOfColumns)
        {
            IwAssert.Fails();
        }

        for (var x = 0; x < this._numberOfRows; x++)
        {
            for (var y = 0; y < this._numberOfRows; y++)
            {
                this[x, y] = 0;
            }

            this[x, x] = 1;
        }
    }

    public void Multiply(IwMatrix crOther, IwMatrix rResult)
    {
        // The result must not share storage with either input, since cells are written while
        // inputs are still being read.
        if (rResult._data == this._data || rResult._data == crOther._data)
        {
            IwAssert.Fails();
        }

        if (this._numberOfColumns != crOther._numberOfRows)
        {
            IwAssert.Fails();
        }

        if (this._numberOfRows != rResult._numberOfRows)
        {
            IwAssert.Fails();
        }

        if (crOther._numberOfColumns != rResult._numberOfColumns)
        {
            IwAssert.Fails();
        }

        for (var c = 0; c < crOther._numberOfColumns; c++)
        {
            for (var r = 0; r < this._numberOfRows; r++)
            {
                var dValue = 0.0;
                for (var i = 0; i < this._numberOfColumns; i++)
                {
                    dValue += this[r, i] * crOther[i, c];
                }

                rResult[r, c] = dValue;
            }
        }
    }

    /// <summary>
    /// Solve linear system considering each row is an IwVector.
    /// </summary>
    /// <param name="rightHandSide">Right hand side of the system.</param>
    /// <param name="solutionVector">Solutions of the system.</param>
    public int SolveLinearSystem(List<double> rightHandSide, List<double> solutionVector)
    {
        return GetRefMatrix().SolveLinearSystem(rightHandSide, solutionVector);
    }

    /// <summary>
    /// Compute 3x3 matrix  determinant.
    /// </summary>
    /// <returns>Determinant if this is a square 3x3 matrix. Other wise return null</returns>
    public double? Compute3x3Determinant()
    {
        if (this._numberOfColumns != 3 || this._numberOfRows != 3)
        {
            IwAssert.Fails();
            return null;
        }
        else
        {
            //	| a b c |
            //	| d e f | = a * e * i + b * f * g + c * d * h - a * f * h - b * d * i - c * e * g
            //  | g h i |
            return (this[0, 0] * this[1, 1] * this[2, 2] +
                    this[0, 1] * this[1, 2] * this[2, 0] +
                    this[0, 2] * this[1, 0] * this[2, 1] -
                    this[0, 0] * this[1, 2] * this[2, 1] -
                    this[0, 1] * this[1, 0] * this[2, 2] -
                    this[0, 2] * this[1, 1] * this[2, 0]);
        }
    }

    /// <summary>
    /// Determinant.
    /// </summary>
    public double? GetDeterminant() => GetRefMatrix().GetDeterminant();

    /// <summary>
    /// Returns the sub matrix determined by the indeces that should be removed.
    /// </summary>
    /// <param name="rowToRemoveIdx">Row index to remove.</param>
    /// <param name="columnToRemoveIdx">Column index to remove.</param>
    /// <returns>Matrix with the rows and columns removed.</returns>
    public IwMatrix? GetSubMatrix(int rowToRemoveIdx, int columnToRemoveIdx)
    {
        // Matrices with one row or one column have no sub-matrix and give null.
        if (this._numberOfRows <= 1 || this._numberOfColumns <= 1)
        {
            return null;
        }

        var matrix = new IwMatrix(this._numberOfRows - 1, this._numberOfColumns - 1);
        var i = 0;
        var l = 0;
        for (i = 0; i < this._numberOfRows; i++)
        {
            if (rowToRemoveIdx != i)
            {
                var j = 0;
                var jj = 0;
                for (j = 0; j < this._numberOfColumns; j++)
                {
                    if (columnToRemoveIdx != j)
                    {
                        matrix[l, jj] = this[i, j];
                        jj += 1;
                    }
                }

                l += 1;
            }
        }

        return matrix;
    }


    /// <summary>
    /// Roots of the characteristic cubic, sorted descending into adEigenValues, which needs at
    /// least 3 slots. rlNumEigenValues gives how many were filled.
    /// </summary>
    public void Compute3x3EigenValues(out int rlNumEigenValues, double[] adEigenValues)
    {
        rlNumEigenValues = 0; // Initialization

        if (_numberOfColumns != 3)
        {
            IwAssert.Fails();
        }

        if (_numberOfRows != 3)
        {
            IwAssert.Fails();
        }

        var matrix = new IwMatrix(this);

        // The eigenvalues of A are the roots of the cubic polynomial
        //	x^3 - trace (A) *x^2 + B * x - det (A) = 0
        Span<double> dSolutions = stackalloc double[4];
        // Coefficients in rising power: x^3 - tr*x^2 + (sum of principal 2x2 minors)*x - det.
        dSolutions[3] = 1.0;
        dSolutions[2] = -1.0 * (matrix[0, 0] + matrix[1, 1] + matrix[2, 2]);
        dSolutions[1] = matrix[2, 2] * matrix[0, 0] + matrix[2, 2] * matrix[1, 1] + matrix[0, 0] * matrix[1, 1]
                      - matrix[1, 2] * matrix[2, 1] - matrix[0, 1] * matrix[1, 0] - matrix[0, 2] * matrix[2, 0];
        var lDet = matrix.Compute3x3Determinant();
        if (lDet == null)
        {
            throw new InvalidOperationException("Compute3x3Determinant returns null");
        }

        dSolutions[0] = -1.0 * lDet.Value;

        // Solve the equation:
        Span<double> lSolutions = stackalloc double[3];
        int dvSolutions;
        IwPolynomial.SolveCubicEqn(dSolutions, 1e-20, out dvSolutions, lSolutions);

        // Sort the results:
        if (dvSolutions != 3)
        {
            if (dvSolutions == 1)
            {
                rlNumEigenValues = 1;
                adEigenValues[0] = lSolutions[0];
            }
            else
            {
                rlNumEigenValues = 2;
                // With two roots the larger is placed first.
                if (lSolutions[0] >= lSolutions[1])
                {
                    adEigenValues[0] = lSolutions[0];
                    adEigenValues[1] = lSolutions[1];
                }
                else
                {
                    adEigenValues[0] = lSolutions[1];
                    adEigenValues[1] = lSolutions[0];
                }
            }
        }
        else
        {
            rlNumEigenValues = 3;
            if (lSolutions[0] >= lSolutions[1])
            {
                if (lSolutions[0] >= lSolutions[2])
                {
                    adEigenValues[0] = lSolutions[0];
                    adEigenValues[1] = Math.Max(lSolutions[1], lSolutions[2]);
                    adEigenValues[2] = Math.Min(lSolutions[1], lSolutions[2]);
                }
                else
                {
                    adEigenValues[0] = lSolutions[2];
                    adEigenValues[1] = Math.Max(lSolutions[1], lSolutions[0]);
                    adEigenValues[2] = Math.Min(lSolutions[1], lSolutions[0]);
                }
            }
            else
            {
                if (lSolutions[1] >= lSolutions[2])
                {
                    adEigenValues[0] = lSolutions[1];
                    adEigenValues[1] = Math.Max(lSolutions[0], lSolutions[2]);
                    adEigenValues[2] = Math.Min(lSolutions[0], lSolutions[2]);
                }
                else
                {
                    adEigenValues[0] = lSolutions[2];
                    adEigenValues[1] = Math.Max(lSolutions[1], lSolutions[0]);
                    adEigenValues[2] = Math.Min(lSolutions[1], lSolutions[0]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the eigen system of a rectangular IwMatrix.
    /// </summary>
    public Eigen[]? ComputeEigenVectors()
    {
        return GetRefMatrix().ComputeEigenVectors();
    }

    #endregion Utilities

    public void MultiplyBy(double dValue) //with a scalar
    {
        for (var i = 0; i < this._data.Length; i++)
        {
            this._data[i] *= dValue;
        }
    }

    /// <summary>
    /// Multiplies the vector as a row vector from the left (vᵀM): the result has one entry per
    /// column. crVector length must match the row count, and the check compares columns, so it
    /// holds for square matrices.
    /// </summary>
    public void MultiplyVector(IList<double> crVector, List<double> rResult)
    {
        if (crVector.Count != NumberColumns)
        {
            IwAssert.Fails();
        }

        rResult.Clear();
        for (var col = 0; col < NumberColumns; col++)
        {
            var val = 0.0;
            for (var row = 0; row < NumberRows; row++)
            {
                val += this[row, col] * crVector[row];
            }

            rResult.Add(val);
        }
    }

    /// <summary>
    /// Uses the matrix as 4x4 and divides by w for the projective result.
    /// </summary>
    public IwVector3f MultiplyVector3By4x4(IwVector3f vec)
    {
        var lResult = new List<double>(4);
        MultiplyVector(new double[] {vec.x, vec.y, vec.z, 1.0}, lResult);

        return new IwVector3f(
            (float)(lResult[0] / lResult[3]),
            (float)(lResult[1] / lResult[3]),
            (float)(lResult[2] / lResult[3]));
    }

    /// <summary>
    /// Unlike TransformPoint, this skips the w division and suits only affine transforms.
    /// </summary>
    public IwVector3d MultiplyVector3By4x4(IwVector3d vec)
    {
        var lResult = new List<double>(4);
        MultiplyVector(new[] {vec.x, vec.y, vec.z, 1.0}, lResult);

        return new IwVector3d(lResult[0], lResult[1], lResult[2]);
    }

    public IwVector3d TransformPoint(IwVector3d vec)
    {
        var lResult = new List<double>(4);
        MultiplyVector(new[] {vec.x, vec.y, vec.z, 1.0}, lResult);

        return new IwVector3d(lResult[0] / lResult[3], lResult[1] / lResult[3], lResult[2] / lResult[3]);
    }

    /// <summary>
    /// Solve a 3x3 zero system using substituation method.
    /// </summary>
    /// <param name="rSolutions">The vector with the 3 results.</param>
    public void Solve3x3ZeroLinearSystemWithSubstituation(List<double> rSolutions)
    {
        // Since there is only one solution to this system, we can take all values of vector_2
        // if vector_2[i] is % zero if the othe value is zero. If zero, we need to iterate to find which value is not zero

        rSolutions.Clear();
        IwAssert.IsTrue(_numberOfColumns == 3 && _numberOfRows == 3);

        var a = this[0, 0];
        var b = this[0, 1];
        var c = this[0, 2];

        var d = this[1, 0];
        var e = this[1, 1];
        var f = this[1, 2];

        var g = this[2, 0];
        var h = this[2, 1];
        var i = this[2, 2];

        var lMax = Math.Max(Math.Abs(a), Math.Abs(b));
        var lThis = Math.Max(Math.Abs(c), Math.Abs(e));
        var lThat = Math.Max(Math.Abs(h), Math.Abs(i));

        Math.Max(lMax, Math.Max(lThis, lThat));


        double[] lSolutions = {0, 0, 0};
        var lMaxError = 0.001; //mm


        var mu = d / a;
        //e
        var be = b * mu;
        var ce = c * mu;
        var e1 = e - be;
        var f1 = f - ce;
        //h
        var nu = g / a;
        var bh = b * nu;
        var ch = c * nu;
        var i1 = h - bh;
        var j1 = i - ch;

        //i
        var xi = i1 / e1;
        var e11 = e1 * xi;
        var f11 = f1 * xi;
        var i11 = i1 - e11;
        var j11 = j1 - f11;

        // A zero third row after elimination means rank 2, so z is fixed to 1 and the rest is
        // back-solved, then scaled so x becomes 1.
        if (Math.Abs(i11) < 1e-8 && Math.Abs(j11) < 1e-8)
        {
            lSolutions[2] = 1;
            lSolutions[1] = -f1 * lSolutions[2] / e1;
            lSolutions[0] = -(b * lSolutions[1] + c * lSolutions[2]) / a;
            rSolutions.Add(lSolutions[0] / lSolutions[0]);
            rSolutions.Add(lSolutions[1] / lSolutions[0]);
            rSolutions.Add(lSolutions[2] / lSolutions[0]);
            return;
        }

        // Otherwise tries y=1, then z=1, then x=1, keeping the first vector whose third-row
        // residual is under 0.001. If none passes, rSolutions stays empty.
        var k = 1.0;
        var l = (b * d / a - e) / (f - e * c / a);
        var m = (-b - c * l) / a;
        if (Math.Abs(g * m + h * k + i * l) < lMaxError)
        {
            rSolutions.Add(m);
            rSolutions.Add(k);
            rSolutions.Add(l);
            return;
        }

        l = 1;
        k = (d * c - f * a) / (e * a - d * b);
        m = (-c - b * k) / a;
        if (Math.Abs(g * m + h * k + i * l) < lMaxError)
        {
            rSolutions.Add(m);
            rSolutions.Add(k);
            rSolutions.Add(l);
            return;
        }

        m = 1;
        l = (e * a - d * b) / (f * b - e * c);
        k = (-a - c * l) / b;
        if (Math.Abs(g * m + h * k + i         * l) < lMaxError)
        {
            rSolutions.Add(m);
            rSolutions.Add(k);
            rSolutions.Add(l);
            return;
        }
    }

    /// <summary>
    /// Solve zero linear system.
    /// </summary>
    /// <param name="rSolutions">The vector with the results.</param>
    public void SolveZeroLinearSystem(List<double> rSolutions)
    {
        // Since there is only one solution to this system, we can take all values of vector_2
        // if vector_2[i] is % zero if the othe value is zero. If zero, we need to iterate to find which value is not zero
        rSolutions.Clear();
        if (this._numberOfColumns != this._numberOfRows)
        {
            IwAssert.Fails();
        }

        var lBuffer = new IwMatrix(this._numberOfRows - 1, this._numberOfColumns - 1);

        var b = new List<double>();
        var lHoldingList = new List<double>();

        for (var i = 0; i < this._numberOfColumns; i++)
        {
            b.Clear();
            var lAbsSum = 0.0;
            for (var j = 0; j < this._numberOfRows; j++)
            {
                if (j != i)
                {
                    b.Add(-this[j, i]);
                    lAbsSum += Math.Abs(this[j, i]);
                }
            }


            var l1 = 0;

            for (var k = 0; k < this._numberOfColumns; k++)
            {
                if (k != i)
                {
                    var l2 = 0;
                    for (var l = 0; l < this._numberOfRows; l++)
                    {
                        if (l != i)
                        {
                            lBuffer[l2, l1] = this[l, k];
                            l2 += 1;
                        }
                    }

                    l1 += 1;
                }
            }

            // A column with zero off-diagonal entries decouples that unknown: it becomes 1 if its
            // diagonal is zero and 0 otherwise, and the remaining unknowns are solved recursively.
            if (Math.Abs(lAbsSum) < 1e-10)
            {
                var lOne = 1.0;
                if (Math.Abs(this[i, i]) > 1e-10)
                {
                    lOne = 0.0;
                }

                if (lBuffer.NumberRows == 1)
                {
                    rSolutions.Add(1);
                }
                else
                {
                    lBuffer.SolveZeroLinearSystem(lHoldingList);
                    rSolutions.AddRange(lHoldingList);
                }

                rSolutions.Insert(i, lOne);
                return;
            }

            // A failed or singular reduced solve moves on to the next column.
            try
            {
                var lSolutions = lBuffer.SolveLinearSystem(b, lHoldingList);
                if (lSolutions != 0)
                {
                    continue;
                }
            }
            catch
            {
                continue;
            }


            var lAllValuesBelowMax = true;
            for (var j = 0; j < lHoldingList.Count; j++)
            {
                // Solutions with any component above 2 in magnitude are skipped, to favour the
                // column that yields a well-scaled vector.
                if (Math.Abs(lHoldingList[j]) > 2)
                {
                    lAllValuesBelowMax = false;
                }
            }

            if (lAllValuesBelowMax)
            {
                rSolutions.AddRange(lHoldingList);
                rSolutions.Insert(i, 1.0);
                return;
            }
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.AppendFormat("IwMatrix NumRows={0}, NumCols={1}", NumberRows, NumberColumns);
        builder.AppendLine();
        for (var row = 0; row < NumberRows; row++)
        {
            builder.AppendFormat("Row - {0} - ", row);
            for (var col = 0; col < NumberColumns; col++)
            {
                builder.AppendFormat("{0}, ", this[row, col]);
            }

            builder.AppendLine(" ");
        }

        return builder.ToString();
    }

    #endregion Methods
}
