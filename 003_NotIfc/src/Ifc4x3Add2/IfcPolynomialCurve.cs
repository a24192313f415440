/*
 * Holds a curve entity made of a position reference and three possibly null lists of coefficients,
 * kept in an IfcDatabase. Construction, Spawn's reuse of equal content, parsing of four string
 * tokens and copying between databases all compute a CRC32 content hash from the attributes before
 * the base constructor runs. Only Position is an entity reference, so it alone is remapped on
 * copy, reported by ReferencedIfcIds and followed in deep comparison. The coefficient lists are
 * always hashed and compared by value.
 */
namespace NotIfc.Ifc4x3Add2 {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

	public sealed class IfcPolynomialCurve : IfcCurve {
		public readonly Entry<IfcId> Position;
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> CoefficientsX;
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> CoefficientsY;
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> CoefficientsZ;
		public override IfcClassId ClassId() { return IfcClassId.IfcPolynomialCurve; }

		/// <summary>
		/// Calls AddToDatabase once the private constructor has set the fields.
		/// </summary>
		public IfcPolynomialCurve(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsX_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsY_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsZ_4)
      : this(database, id, position_1, coefficientsX_2, coefficientsY_3, coefficientsZ_4, ComputeContentHash(position_1, coefficientsX_2, coefficientsY_3, coefficientsZ_4))
    {
      this.AddToDatabase();
    }
		/// <summary>
		/// Does not call AddToDatabase, which lets Spawn build a probe with a null database and
		/// IfcId.Null.
		/// </summary>
		private IfcPolynomialCurve(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsX_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsY_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsZ_4, uint contentHash)
      : base(database, id, contentHash)
		{
			this.Position = position_1;
			this.CoefficientsX = coefficientsX_2;
			this.CoefficientsY = coefficientsY_3;
			this.CoefficientsZ = coefficientsZ_4;
		}
		public static IfcPolynomialCurve Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsX_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsY_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsZ_4) {
			uint contentHash = ComputeContentHash(position_1, coefficientsX_2, coefficientsY_3, coefficientsZ_4);
			IEnumerable<IfcId> existingList = db.ExistingIfcId(new IfcPolynomialCurve(null, IfcId.Null, position_1, coefficientsX_2, coefficientsY_3, coefficientsZ_4, contentHash));
			// Reuses the lowest-numbered match, so matches #9 and #4 give #4; with no match the
			// curve takes the id after the current maximum, e.g. 41 gives #42.
			if(existingList != null) { return (IfcPolynomialCurve)db.GetObject(new IfcId(existingList.Select(x => x.Id).Min())); }
			IfcPolynomialCurve spawn = new IfcPolynomialCurve(db, new IfcId(db.MaxIfcId() + 1), position_1, coefficientsX_2, coefficientsY_3, coefficientsZ_4, contentHash );
			spawn.AddToDatabase();
			return spawn;
		}
		public static (bool, IfcBase) TryPolynomialCurveFromIfcString(IfcDatabase database, IfcId id, QGuid queryGuid, List<string> data)
		{
			bool allCorrect = true;
			string w;
			// Tokens are read by position: 0 is Position and 1 to 3 are the X, Y and Z
			// coefficients; a missing token becomes "$", so with two tokens Y and Z both get "$".
			w = data.Count > 0 ? data[0] : "$";
			Entry<IfcId> position;
			// Each failed attribute logs its own error and falls back to a null entry, so several
			// failures in one record are all reported while allCorrect turns false and the curve
			// is still built and registered.
			if(!ImportIO.TryFromIfcString(w, out position)) { allCorrect = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcPolynomialCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w); position = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			w = data.Count > 1 ? data[1] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsX;
			if(!ImportIO.TryFromIfcString(w, out coefficientsX)) { allCorrect = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcPolynomialCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + w); coefficientsX = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
			w = data.Count > 2 ? data[2] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsY;
			if(!ImportIO.TryFromIfcString(w, out coefficientsY)) { allCorrect = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcPolynomialCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + w); coefficientsY = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
			w = data.Count > 3 ? data[3] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsZ;
			if(!ImportIO.TryFromIfcString(w, out coefficientsZ)) { allCorrect = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcPolynomialCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + w); coefficientsZ = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
			return (allCorrect, new IfcPolynomialCurve(database, id, position, coefficientsX, coefficientsY, coefficientsZ));
		}
		public override System.String ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPOLYNOMIALCURVE(" +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(CoefficientsX) + "," +
				ImportIO.ToIfcString(CoefficientsY) + "," +
				ImportIO.ToIfcString(CoefficientsZ) +
				");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields at most one id, and only when Position holds a value that is not the null id.
			if(Position.Data == DataEntry.Value)
			{
				IfcId id = Position.Value;
				if(!id.IsNull) { yield return Position.Value; }
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			// Only Position is translated through map; the coefficient entries are passed on
			// unchanged because they hold numbers, not ids.
			Entry<IfcId> position = ImportExtensions.IfcIdCopy(Position, map);
			new IfcPolynomialCurve(other, id, position, CoefficientsX, CoefficientsY, CoefficientsZ);
		}
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) { return false; }
			if(!(item is IfcPolynomialCurve typedItem)) { return false; }
			// Position is compared as a raw id, so two curves whose positions are equal entities
			// under different ids count as different here, unlike in DeepEquals.
			if(!(Position == typedItem.Position)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsX, typedItem.CoefficientsX)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsY, typedItem.CoefficientsY)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsZ, typedItem.CoefficientsZ)) { return false; }
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsX_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsY_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> coefficientsZ_4) {
			Crc32 output = new Crc32();
			// Attributes are fed in declaration order, so swapping two coefficient lists changes
			// the hash.
			ImportIO.Add(output, position_1);
			ImportExtensions.Add(output, coefficientsX_2);
			ImportExtensions.Add(output, coefficientsY_3);
			ImportExtensions.Add(output, coefficientsZ_4);
			return output.Inverse;
		}
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 c = new Crc32();
			// Position is hashed through the entity it refers to, while the coefficient lists are
			// hashed by value as in the content hash; the last step adds a hash of this object's
			// add-on list from addOns, or of null when there is none.
			ImportDeepComparison.AddDeepHash(c, Database, Position, addOns);
			ImportExtensions.Add(c, CoefficientsX);
			ImportExtensions.Add(c, CoefficientsY);
			ImportExtensions.Add(c, CoefficientsZ);
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> myAddOns) ? myAddOns : null, addOns, true));
			return c.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) { return false; }
			if(!(item is IfcPolynomialCurve typedItem)) { return false; }
			// Position is compared by following each reference in its own database, so curves in
			// different databases can match; the coefficients must then be equal by content.
			if(!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, typedItem.Database, typedItem.Position, itemAddOns)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsX, typedItem.CoefficientsX)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsY, typedItem.CoefficientsY)) { return false; }
			if(!ImportExtensions.ContentEquals(CoefficientsZ, typedItem.CoefficientsZ)) { return false; }
			// Last, both objects' add-on lists, looked up by their own ids, must match as sets.
			if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisMyAddOns) ? thisMyAddOns : null, thisAddOns, typedItem.Database, itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemMyAddOns) ? itemMyAddOns : null, itemAddOns, true)) { return false; }
			return true;
		}
	}
}
