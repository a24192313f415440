/*
 * Holds one failure-connection-condition record: an optional name reference plus six optional
 * force limits, three for tension and three for compression along X, Y and Z. Records enter a
 * database in one of three ways: by parsing attribute strings, through the public constructor, or
 * through Spawn, which reuses a record with equal content instead of adding a second one. A CRC32
 * content hash is computed once from all seven attributes and passed to the base class, so
 * SameContent, ComputeContentHash and ToString must all cover the same attributes in the same
 * order. DeepHash and DeepEquals extend the comparison through the referenced name and any add-on
 * records.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// For ENTITY IfcFailureConnectionCondition, attributes:
	/// 	TensionFailureX: OPTIONAL IfcForceMeasure;
	/// 	TensionFailureY: OPTIONAL IfcForceMeasure;
	/// 	TensionFailureZ: OPTIONAL IfcForceMeasure;
	/// 	CompressionFailureX: OPTIONAL IfcForceMeasure;
	/// 	CompressionFailureY: OPTIONAL IfcForceMeasure;
	/// 	CompressionFailureZ: OPTIONAL IfcForceMeasure;
	/// </summary>
	public sealed class IfcFailureConnectionCondition : IfcStructuralConnectionCondition {
		/// <summary>
		/// Each limit is an Entry&lt;double&gt;, which carries a DataEntry state beside the number;
		/// a failed parse stores DataEntry.Null with 0 as the number.
		/// </summary>
		public readonly Entry<double> TensionFailureX;
		public readonly Entry<double> TensionFailureY;
		public readonly Entry<double> TensionFailureZ;
		public readonly Entry<double> CompressionFailureX;
		public readonly Entry<double> CompressionFailureY;
		public readonly Entry<double> CompressionFailureZ;

		public override IfcClassId ClassId() { return IfcClassId.IfcFailureConnectionCondition; }

		/// <summary>
		/// Public path for a fully known record: it computes the content hash from the seven
		/// attributes, runs the private constructor, then adds the finished object to the database,
		/// so the object is registered only after every field is set.
		/// </summary>
		public IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7) : this(database,id,name_1,tensionFailureX_2,tensionFailureY_3,tensionFailureZ_4,compressionFailureX_5,compressionFailureY_6,compressionFailureZ_7, 
		ComputeContentHash(name_1,tensionFailureX_2,tensionFailureY_3,tensionFailureZ_4,compressionFailureX_5,compressionFailureY_6,compressionFailureZ_7)) {
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields without registering the object anywhere; Spawn relies on this to build a
		/// throwaway probe with a null database and IfcId.Null for the duplicate lookup.
		/// </summary>
		private IfcFailureConnectionCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7, uint contentHash)
			: base(database, id, name_1, contentHash) {
			TensionFailureX = tensionFailureX_2;
			TensionFailureY = tensionFailureY_3;
			TensionFailureZ = tensionFailureZ_4;
			CompressionFailureX = compressionFailureX_5;
			CompressionFailureY = compressionFailureY_6;
			CompressionFailureZ = compressionFailureZ_7;
		}

		/// <summary>
		/// In a file there appear to sometimes be duplicate entries that we only want to spawn once.
		/// Use this method instead of the constructor to spawn such objects.
		/// </summary>
		public static IfcFailureConnectionCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7) {
			uint contentHash = ComputeContentHash(name_1,tensionFailureX_2,tensionFailureY_3,tensionFailureZ_4,compressionFailureX_5,compressionFailureY_6,compressionFailureZ_7);
			// The probe carries the same content hash a real record would, letting the database
			// look for existing records with equal content without the probe being added.
			var matches = db.ExistingIfcId(new IfcFailureConnectionCondition(null, IfcId.Null, name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, contentHash));
			// When several stored records match, the one with the smallest id is returned, so the
			// choice does not depend on the order of the matches.
			if (null != matches) return (IfcFailureConnectionCondition)db.GetObject(new IfcId(matches.Select((x) => x.Id).Min()));
			// The new id is one past the highest id in use, for example 41 when the largest is 40;
			// the private constructor is used because the content hash was already computed above.
			var fresh = new IfcFailureConnectionCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, tensionFailureX_2, tensionFailureY_3, tensionFailureZ_4, compressionFailureX_5, compressionFailureY_6, compressionFailureZ_7, contentHash);
			// Registration is explicit here because the private constructor does not call
			// AddToDatabase.
			fresh.AddToDatabase();
			return fresh;
		}

		/// <summary>
		/// Parses the seven attributes by position: data[0] is the name and data[1] to data[6] are
		/// the six limits in field order. A missing position is read as "$", and a value that fails
		/// to parse is logged as an error and replaced by a null entry, so an object is still built
		/// and returned; the bool is false if any attribute failed.
		/// </summary>
		public static (bool, IfcBase) TryFailureConnectionConditionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
			string attr;
			bool no_error=true;
			attr = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _name_1)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcString-like
			attr = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _tensionFailureX_2)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_tensionFailureX_2 = new Entry<double>(DataEntry.Null, 0);
			}
			attr = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _tensionFailureY_3)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_tensionFailureY_3 = new Entry<double>(DataEntry.Null, 0);
			}
			attr = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _tensionFailureZ_4)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_tensionFailureZ_4 = new Entry<double>(DataEntry.Null, 0);
			}
			attr = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _compressionFailureX_5)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_compressionFailureX_5 = new Entry<double>(DataEntry.Null, 0);
			}
			attr = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _compressionFailureY_6)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_compressionFailureY_6 = new Entry<double>(DataEntry.Null, 0);
			}
			attr = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<double> _compressionFailureZ_7)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFailureConnectionCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + attr);
				_compressionFailureZ_7 = new Entry<double>(DataEntry.Null, 0);
			}
			// The public constructor is used, so the parsed record is added to the database under
			// the given id even when no_error is false.
			return (no_error, new IfcFailureConnectionCondition(database,id,_name_1,_tensionFailureX_2,_tensionFailureY_3,_tensionFailureZ_4,_compressionFailureX_5,_compressionFailureY_6,_compressionFailureZ_7));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them: the name through
		/// SelectToIfcString with the database, and each limit through ToIfcString.
		/// </summary>
		public override string ToString() {
			return
ImportIO.ToIfcString(IfcId)+"= IFCFAILURECONNECTIONCONDITION("+
ImportIO.SelectToIfcString(Name, Database)+
","+ImportIO.ToIfcString(TensionFailureX)+
","+ImportIO.ToIfcString(TensionFailureY)+
","+ImportIO.ToIfcString(TensionFailureZ)+
","+ImportIO.ToIfcString(CompressionFailureX)+
","+ImportIO.ToIfcString(CompressionFailureY)+
","+ImportIO.ToIfcString(CompressionFailureZ)+
");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() { foreach(var id in base.ReferencedIfcIds()) yield return id; }
		/// <summary>
		/// Copies the record into another database: its own id and the name reference are
		/// translated through map, while the six limits hold no references and are passed as they
		/// are; the public constructor then adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var _ifcId = this.IfcId.IfcIdCopy(map);
			var _name = Name.IfcIdCopy(map);
			new IfcFailureConnectionCondition(other,_ifcId,_name,TensionFailureX,TensionFailureY,TensionFailureZ,CompressionFailureX,CompressionFailureY,CompressionFailureZ);
		}

		/// <summary>
		/// This entity has no attributes beyond its content, so same data means same content.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item) {
			if (null != item && item is IfcFailureConnectionCondition x)
				return Name == x.Name && TensionFailureX == x.TensionFailureX && TensionFailureY == x.TensionFailureY && TensionFailureZ == x.TensionFailureZ && CompressionFailureX == x.CompressionFailureX && CompressionFailureY == x.CompressionFailureY && CompressionFailureZ == x.CompressionFailureZ;
			return false;
		}

		/// <summary>
		/// Feeds the name and the six limits into one CRC32 in field order, so swapping two limits,
		/// such as X and Y tension, normally gives a different hash; the result is the checksum's
		/// Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> tensionFailureX_2, Entry<double> tensionFailureY_3, Entry<double> tensionFailureZ_4, Entry<double> compressionFailureX_5, Entry<double> compressionFailureY_6, Entry<double> compressionFailureZ_7) {
			var hashComputer = new Obtevia.Crc32();
			ImportIO.Add(hashComputer, name_1);
			ImportIO.Add(hashComputer, tensionFailureX_2);
			ImportIO.Add(hashComputer, tensionFailureY_3);
			ImportIO.Add(hashComputer, tensionFailureZ_4);
			ImportIO.Add(hashComputer, compressionFailureX_5);
			ImportIO.Add(hashComputer, compressionFailureY_6);
			ImportIO.Add(hashComputer, compressionFailureZ_7);
			return hashComputer.Inverse;
		}
		/// <summary>
		/// No add-on targets: this record does not attach itself to any other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Unlike the content hash, this hashes the name through the database and addOns rather
		/// than by its id, so equal names stored under different ids can hash alike; the add-ons
		/// listed for this record's id are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hashComputer = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hashComputer, Database, Name, addOns);
			ImportIO.Add(hashComputer, TensionFailureX);
			ImportIO.Add(hashComputer, TensionFailureY);
			ImportIO.Add(hashComputer, TensionFailureZ);
			ImportIO.Add(hashComputer, CompressionFailureX);
			ImportIO.Add(hashComputer, CompressionFailureY);
			ImportIO.Add(hashComputer, CompressionFailureZ);
			// A null addOns map and a missing entry for this id both give a null list to the set
			// hash.
			var addOnsThis = addOns is null ? null : (addOns.TryGetValue(IfcId, out var x) ? x : null);
			hashComputer.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
			return hashComputer.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: a type check, a deep comparison of the name across the two databases,
		/// a plain comparison of the six limits, then the add-on sets of both records; the first
		/// difference returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (null == item) return false;
			if (!(item is IfcFailureConnectionCondition x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (TensionFailureX != x.TensionFailureX) return false;
			if (TensionFailureY != x.TensionFailureY) return false;
			if (TensionFailureZ != x.TensionFailureZ) return false;
			if (CompressionFailureX != x.CompressionFailureX) return false;
			if (CompressionFailureY != x.CompressionFailureY) return false;
			if (CompressionFailureZ != x.CompressionFailureZ) return false;
			var addOnsThis = thisAddOns is null ? null : (thisAddOns.TryGetValue(IfcId, out var _1) ? _1 : null);
			var addOnsThat = itemAddOns is null ? null : (itemAddOns.TryGetValue(x.IfcId, out var _2) ? _2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThis, thisAddOns, x.Database, addOnsThat, itemAddOns, true);
		}
	}
}
