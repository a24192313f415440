using System.Collections.Generic;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
	public partial class GeometryTable
	{
		/// <summary>
		/// The inverse of GetGlobalToModelTransform: from the table's model frame to global
		/// coordinates in meters.
		/// </summary>
		public TransformSRT GetModelToGlobalTransform()
		{
			return GetGlobalToModelTransform().Invert();
		}

		public IwVector3d PointFromModelToGlobal(IwVector3d modelPoint)
		{
			return GetModelToGlobalTransform().TransformPoint(modelPoint);
		}

		public IwVector3d PointFromGlobalToModel(IwVector3d globalPoint)
		{
			return GetGlobalToModelTransform().TransformPoint(globalPoint);
		}

		public abstract partial class Geometry
		{
			/// <summary>
			/// A new geometry under the next free id of the table.
			/// </summary>
			protected Geometry(in GeometryTable geometryTable)
				: this(geometryTable, geometryTable.GenerateNewGeomId())
			{
			}
		}

		public partial class BrepValueGeometry
		{
			/// <summary>
			/// Wraps a brep in a new geometry of the table; its hash is
			/// GeometryTableUtilities.PlatFormIndependentHash of the brep.
			/// </summary>
			public BrepValueGeometry(in GeometryTable geometryTable, Brep brep)
				: this(geometryTable, brep, brep.PlatFormIndependentHash())
			{
			}

			/// <summary>
			/// As the two-argument form, with the hash already computed by the caller (it must be
			/// PlatFormIndependentHash of the brep for equivalence lookups to find it).
			/// </summary>
			public BrepValueGeometry(in GeometryTable geometryTable, Brep brep, int hash)
				: this(geometryTable, hash, GetGenerators(brep, geometryTable.BrepInMemory))
			{
			}

			private BrepValueGeometry(in GeometryTable geometryTable, in uint id, Brep brep, int hash)
				: this(geometryTable, id, hash, GetGenerators(brep, geometryTable.BrepInMemory))
			{
			}
		}

		public partial class BrepReferenceGeometry
		{
			private BrepReferenceGeometry(in GeometryTable geometryTable, in uint id, IDataProvider brepDataProvider, in QGuid reference, int hash)
				: this(geometryTable, id, brepDataProvider, reference, hash, GetGenerators(brepDataProvider, reference, geometryTable.BrepInMemory))
			{
			}
		}

		public partial class CompositeGeometry
		{
			/// <summary>
			/// A new composition of geometries of this table, given by their ids.
			/// </summary>
			internal CompositeGeometry(in GeometryTable geometryTable, List<uint> compositionIds)
				: base(geometryTable)
			{
				CompositionIds = compositionIds.ToArray();
			}
		}
	}

	public partial class MutableGeometryTable
	{
		public Geometry CreateGeometry(Brep brep)
		{
			return new BrepValueGeometry(this, brep);
		}

		/// <summary>
		/// A new geometry placing the given geometry of this table with the transformation.
		/// </summary>
		public Geometry TransformGeometry(Geometry geometry, TransformSRT transformation)
		{
			return new TransformedGeometry(this, geometry, transformation);
		}

		/// <summary>
		/// A new composition of geometries of this table.
		/// </summary>
		public Geometry ComposeGeometry(IList<Geometry> composition)
		{
			return new CompositeGeometry(this, composition);
		}
	}
}
