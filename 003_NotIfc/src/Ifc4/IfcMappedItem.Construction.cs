/*
 * Covers creation, registration, STEP parsing and STEP output for IfcMappedItem, which holds two
 * id references. The public constructor hashes and registers the object. The private one only
 * stores values for unregistered lookup probes. Spawn reuses an equal object found by hash or
 * creates one under the next id. The parser reads two positions and treats missing ones as "$".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed partial class IfcMappedItem : IfcRepresentationItem {
		
		public IfcMappedItem(IfcDatabase database, IfcId id , Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2)
		: this(database, id, mappingSource_1, mappingTarget_2, ComputeContentHash(mappingSource_1, mappingTarget_2)) {
			AddToDatabase();
		}


		private IfcMappedItem(IfcDatabase database, IfcId id, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2, uint contentHash)
		: base(database, id, contentHash) {
			MappingSource = mappingSource_1;
			MappingTarget = mappingTarget_2;
		}
		

		/// <summary>
		/// Works like the map conversion's Spawn: a probe with a null database asks for existing
		/// matches, the smallest matching id wins, and otherwise a new object takes the maximum id
		/// plus one.
		/// </summary>
		public static IfcMappedItem Spawn(IfcDatabase db, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2) {
			uint contentHash = ComputeContentHash(mappingSource_1, mappingTarget_2);
			IEnumerable<IfcId> queryResult = db.ExistingIfcId(new IfcMappedItem(null, IfcId.Null, mappingSource_1, mappingTarget_2, contentHash));
			if (queryResult != null)
	 			return (IfcMappedItem) db.GetObject(new IfcId(queryResult.Select(x => x.Id).Min()));
			var newobj = new IfcMappedItem(db, new IfcId(db.MaxIfcId() + 1), mappingSource_1, mappingTarget_2, contentHash);
			newobj.AddToDatabase();
			return newobj;
		}

		
		/// <summary>
		/// A failed reference is logged and replaced by a Null entry. The object is still built and
		/// registered, with success set to false.
		/// </summary>
		public static (bool success, IfcBase ifc) TryMappedItemFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
			string s = (0 < data.Count) ? data[0] : "$";
			bool success = true;
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mappingSource_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMappedItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+s);
				mappingSource_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mappingTarget_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcMappedItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+s);
				mappingTarget_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcMappedItem(database, id, mappingSource_1, mappingTarget_2));
		}		
		
		
		public override string ToString() {
			 return ImportIO.ToIfcString(IfcId) + "= IFCMAPPEDITEM("+
								ImportIO.ToIfcString(MappingSource) + ","+
								ImportIO.ToIfcString(MappingTarget) + ");";
		}


		/// <summary>
		/// Lists only references that are set and not null, so the sequence holds zero, one or two
		/// ids. Both entries stay in this class and are not handed to the base constructor.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (MappingSource.Data == DataEntry.Value && !MappingSource.Value.IsNull)
				yield return MappingSource.Value;
			if (MappingTarget.Data == DataEntry.Value && !MappingTarget.Value.IsNull)
				yield return MappingTarget.Value;
		}
	}
}
