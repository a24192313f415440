/*
 * Abstract base for coordinate reference systems that holds four id-valued attributes and finds,
 * by scanning the database, the coordinate operations that start from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	public abstract class IfcCoordinateReferenceSystem : IfcBase, IIfcCoordinateReferenceSystemSelect, IIfcBase, IEquatable<IIfcBase>
	{
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> GeodeticDatum;
		public readonly Entry<IfcId> VerticalDatum;
		protected IfcCoordinateReferenceSystem(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, uint contentHash):base(database, id, contentHash)
		{
			Name = name_1;
			Description = description_2;
			GeodeticDatum = geodeticDatum_3;
			VerticalDatum = verticalDatum_4;
		}

		/// <summary>
		/// Yields Name, Description, GeodeticDatum and VerticalDatum in that order, skipping
		/// entries that are not set or that hold a null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
			{
				yield return Name.Value;
			}
			if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
			{
				yield return Description.Value;
			}
			if (GeodeticDatum.Data == DataEntry.Value && !GeodeticDatum.Value.IsNull)
			{
				yield return GeodeticDatum.Value;
			}
			if (VerticalDatum.Data == DataEntry.Value && !VerticalDatum.Value.IsNull)
			{
				yield return VerticalDatum.Value;
			}
			yield break;
		}
		/// <summary>
		/// Recomputed on each enumeration by scanning every coordinate operation in Database and
		/// keeping those whose SourceCRS points to this id. Operations that only target this system
		/// are not included, and nothing is cached.
		/// </summary>
		public IEnumerable<IfcCoordinateOperation> HasCoordinateOperation
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcCoordinateOperation).Select(x => (IfcCoordinateOperation)x)
				where x.SourceCRS.Data == DataEntry.Value && x.SourceCRS.Value == IfcId
				select x;
			}
		}
	}
}
