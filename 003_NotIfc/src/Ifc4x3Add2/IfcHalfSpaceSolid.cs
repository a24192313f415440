/*
 * Models a half-space solid in an IfcDatabase: a reference to a base surface plus a boolean
 * agreement flag. Spawn reuses a stored record the database reports as matching before allocating
 * a new id. Parsing tolerates bad fields by substituting Null entries. Only the surface is a
 * reference, so it alone is remapped on copy, reported as referenced and followed in deep
 * comparison, while the flag is hashed and compared as a plain value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IIfcBooleanOperand {
		public readonly Entry<IfcId> BaseSurface;
		public readonly Entry<bool> AgreementFlag;
		public override IfcClassId ClassId() { return IfcClassId.IfcHalfSpaceSolid; }
		/// <summary>
		/// Only this constructor calls AddToDatabase. The protected one serves subclasses and
		/// Spawn's unregistered candidate.
		/// </summary>
		public IfcHalfSpaceSolid(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2) : this(database, id, baseSurface_1, agreementFlag_2, ComputeContentHash(baseSurface_1, agreementFlag_2)) { AddToDatabase(); }
		protected IfcHalfSpaceSolid(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, uint contentHash) : base(database, id, contentHash) {
			BaseSurface = baseSurface_1;
			AgreementFlag = agreementFlag_2;
		}
		
		public static IfcHalfSpaceSolid Spawn(IfcDatabase db, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2) {
			var contentHash = ComputeContentHash(baseSurface_1, agreementFlag_2);
			var existingIfcId = db.ExistingIfcId(new IfcHalfSpaceSolid(null, IfcId.Null, baseSurface_1, agreementFlag_2, contentHash));
			// With several matches, the smallest id is returned. Otherwise the new id is one above
			// the current maximum.
			if (existingIfcId != null) return (IfcHalfSpaceSolid)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
			var item = new IfcHalfSpaceSolid(db, new IfcId(db.MaxIfcId()+1), baseSurface_1, agreementFlag_2, contentHash);
			item.AddToDatabase();
			return item;
		}
		
		/// <summary>
		/// Fields are read from data[0] and data[1], with a missing position read as "$". Failures
		/// are logged and clear success, but the solid is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryHalfSpaceSolidFromIfcString(IfcDatabase database, IfcId id, QGuid _g, List<string> data) {
			string s;
			var success = true;
			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseSurface_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHalfSpaceSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				baseSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<bool> agreementFlag_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHalfSpaceSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<bool> from "+s); 
				// A flag that fails to parse becomes a Null entry whose stored value is false.
				agreementFlag_2 = new Entry<bool>(DataEntry.Null, false);
			}
			return (success, new IfcHalfSpaceSolid(database, id, baseSurface_1, agreementFlag_2));
		}

		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCHALFSPACESOLID(" +
				ImportIO.ToIfcString(BaseSurface) + "," +
				ImportIO.ToIfcString(AgreementFlag) 
				+ ");";
		}

		/// <summary>
		/// The base is not consulted, so at most one id is yielded: BaseSurface, when set to a
		/// non-null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { 
			if (BaseSurface.Data == DataEntry.Value) { var id = BaseSurface.Value; if (!id.IsNull) yield return BaseSurface.Value; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcIdCopy = IfcId.IfcIdCopy(map);
			var baseSurface_1Copy = BaseSurface.IfcIdCopy(map);
			// AgreementFlag holds no id, so it is passed to the copy unchanged.
			new IfcHalfSpaceSolid(other, ifcIdCopy, baseSurface_1Copy, AgreementFlag);
		}
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Simple shallow content comparison. Does not check reference values. 
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcHalfSpaceSolid t)) return false;
			// IfcClassId from the actual item is compared as well  
			if (IfcClassId.IfcHalfSpaceSolid != t.ClassId()) return false;
			if (BaseSurface != t.BaseSurface) return false;
			if (AgreementFlag != t.AgreementFlag) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, baseSurface_1);
			ImportIO.Add(crc32, agreementFlag_2);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, BaseSurface, addOns); 
			// The flag is a plain value, so it goes into the hash directly, with no lookup in the
			// database.
			ImportIO.Add(crc32, AgreementFlag); 
			var addOnIds = (addOns != null) && addOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc32.Inverse; 
		}
		/// <summary>
		/// Mirrors DeepHash. The surface is compared by referenced content, the flag directly, then
		/// the add-on sets registered under each record's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcHalfSpaceSolid t)) return false;
			if (IfcClassId.IfcHalfSpaceSolid != t.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BaseSurface, thisAddOns, t.Database, t.BaseSurface, itemAddOns)) return false;
			if (AgreementFlag != t.AgreementFlag) return false;
			var addOnIds = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; 
			var itemAddOnIds = (itemAddOns != null) && itemAddOns.TryGetValue(t.IfcId, out var itemAddOnValues) ? itemAddOnValues : null; 
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, t.Database, itemAddOnIds, itemAddOns, true)) return false;
			return true; }
	}
}
