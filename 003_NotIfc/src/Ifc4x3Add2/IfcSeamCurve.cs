/*
 * Represents a seam curve in an IfcDatabase, whose three attributes are kept by IfcSurfaceCurve,
 * and converts it between attribute strings, one IFCSEAMCURVE(...) line, copies in another
 * database, and comparisons. It has no GlobalId, so Spawn reuses an existing object with the same
 * content instead of checking for uniqueness. The content hash is computed before construction.
 * The public constructor registers the object while the private one does not, which lets Spawn
 * build an unregistered probe for its lookup.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSeamCurve : IfcSurfaceCurve
	{
		public override IfcClassId ClassId() => IfcClassId.IfcSeamCurve;


		/// <summary>
		/// Used by parsing and copying; it registers the object right after construction.
		/// </summary>
		public IfcSeamCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
			: this(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object; Spawn relies on this both for its probe and for the object
		/// it adds itself.
		/// </summary>
		private IfcSeamCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3, uint contentHash)
			: base(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash)
		{
		}

		/// <summary>
		/// Returns an existing curve with equal content when db has one, and otherwise adds a new
		/// one.
		/// </summary>
		public static IfcSeamCurve Spawn(
			IfcDatabase db,
			Entry<IfcId> curve3D_1, 
			Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, 
			Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			var ch = ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3);
			// The probe has no database and a Null id and is never registered; it only carries the
			// content and hash that ExistingIfcId matches against.
			var existingIfcIds = db.ExistingIfcId(new IfcSeamCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, ch));
			if (existingIfcIds != null)
				return (IfcSeamCurve)db.GetObject(new IfcId(existingIfcIds.Min(x => x.Id)));

			// The private constructor does not register, so AddToDatabase is called here once the
			// id, one above the current maximum, is fixed.
			var item = new IfcSeamCurve(db, new IfcId(db.MaxIfcId() + 1), curve3D_1, associatedGeometry_2, masterRepresentation_3, ch);
			item.AddToDatabase();
			return item;
		}

		/// <summary>
		/// Reading starts at data[0] because this entity has no GlobalId ahead of its attributes.
		/// </summary>
		public static (bool parseSucceeded, IfcBase ifcBase) TrySeamCurveFromIfcString(
			IfcDatabase database, 
			IfcId id, 
			QGuid globalId,
			List<string> data)
		{
			string ps;
			bool succeeded = true;
			ps = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> curve3D_1)) { succeeded = false; Handle(Messages.Type.Error, "IfcSeamCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); curve3D_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2)) { succeeded = false; Handle(Messages.Type.Error, "IfcSeamCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ps); associatedGeometry_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);  }
			ps = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)) { succeeded = false; Handle(Messages.Type.Error, "IfcSeamCurve " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation> from " + ps); masterRepresentation_3 = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL);  }
			// The object is built and registered even when a field failed and fell back to Null;
			// parseSucceeded tells the caller.
			return (succeeded, new IfcSeamCurve(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
		}

		public override string ToString() => 
			IfcId.ToIfcString() + "= IFCSEAMCURVE(" +
			Curve3D.ToIfcString() + "," +
			AssociatedGeometry.ToIfcString() + "," +
			MasterRepresentation.ToIfcString() + 
			");";

		/// <summary>
		/// Referenced ids come only from the base.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var ifcAny in base.ReferencedIfcIds())
				yield return ifcAny;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_0 = IfcId.IfcIdCopy(map);
			var curve3D_1 = Curve3D.IfcIdCopy(map);
			var associatedGeometry_2 = AssociatedGeometry.IfcIdCopy(map);
			// The enum is copied as is; only ids go through map.
			var masterRepresentation_3 = MasterRepresentation;
			new IfcSeamCurve(other, id_0, curve3D_1, associatedGeometry_2, masterRepresentation_3);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory, equal data and equal content are the same test.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) => item != null && item is IfcSeamCurve y && 
			Curve3D == y.Curve3D &&
			AssociatedGeometry.ContentEquals(y.AssociatedGeometry) &&
			MasterRepresentation == y.MasterRepresentation;

		/// <summary>
		/// Covers exactly the three attributes SameContent compares; the enum adds its Data tag
		/// and, only when it is set, its value byte.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> curve3D_1, 
			Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, 
			Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, curve3D_1);
			ImportExtensions.Add(crc32, associatedGeometry_2);
			crc32.Add((byte)masterRepresentation_3.Data);
			if (masterRepresentation_3.Data == DataEntry.Value)
				crc32.Add((byte)masterRepresentation_3.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows Curve3D and AssociatedGeometry through this database, then adds the enum and
		/// finally the hash of the add-ons registered under this IfcId, which is null when there
		/// are none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, Curve3D, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, AssociatedGeometry, addOns);
			crc32.Add((byte)MasterRepresentation.Data);
			if (MasterRepresentation.Data == DataEntry.Value)
				crc32.Add((byte)MasterRepresentation.Value);
			var consider = addOns != null && addOns.TryGetValue(IfcId, out var values) ? values : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, consider, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Uses the same order as DeepHash and stops at the first difference; each side resolves
		/// references in its own database and add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null || !(item is IfcSeamCurve typed))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, Curve3D, thisAddOns, (IfcDataStorage)typed.Database, typed.Curve3D, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, AssociatedGeometry, thisAddOns, (IfcDataStorage)typed.Database, typed.AssociatedGeometry, itemAddOns))
				return false;
			if (MasterRepresentation != typed.MasterRepresentation)
				return false;
			var consider = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var values) ? values : null;
			var itemConsider = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var itemValues) ? itemValues : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, consider, thisAddOns, typed.Database, itemConsider, itemAddOns, true);
		}
	}
}
