/*
 * Models a distribution port: a port that also carries a flow-direction value. The code reads it
 * from text records, writes it back as text, copies it into other databases and compares it. New
 * ports enter a database either through Spawn, which picks the next free id, or through the text
 * parser, which is given an id. Both paths use the public constructor, which hashes the content
 * fields and registers the object. The private constructor passes a ready hash to the base and
 * does not register. SameData and SameContent compare stored entries, while DeepHash and
 * DeepEquals follow referenced entities and add-on sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

using static ImportIO;
using NotIfc;
namespace NotIfc.Ifc2x3 {
	public sealed class IfcDistributionPort: IfcPort {
		/// <summary>
		/// An Entry whose Data tag says whether Value is meaningful; hashing reads the enum only
		/// when the tag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFlowDirectionEnum> FlowDirection;
		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionPort; }
		/// <summary>
		/// The hash covers every field except the global id and owner history, so two ports that
		/// differ only in those share a hash. AddToDatabase runs after the chained constructor has
		/// assigned FlowDirection.
		/// </summary>
		public IfcDistributionPort(IfcDatabase database,
			IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8,
			       ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8)) {
				AddToDatabase();
		}
		/// <summary>
		/// Assigns fields without registering; in this class only the public constructor calls it,
		/// supplying the hash.
		/// </summary>
		IfcDistributionPort(IfcDatabase database,
			IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8,
			uint contentHash)
			: base(database,
			       id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7,
			       contentHash) {
			FlowDirection = flowDirection_8;
		}
		/// <summary>
		/// A guid already mapped in db is an error rather than a reuse. The new id is one above the
		/// current maximum: a maximum of 41 gives id 42.
		/// </summary>
		public static IfcDistributionPort Spawn(IfcDatabase db,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8) {
			var existingIfcId = db.GetIfcIdForGuid(globalId_1);
			if(existingIfcId != null) { throw new System.Exception("IfcDistributionPort.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcDistributionPort(db, new IfcId(db.MaxIfcId() + 1),
			               globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8);
		}

		/// <summary>
		/// Index 0 of data is not read here because the guid arrives as globalId_1; indices 1 to 7
		/// map to owner history through flow direction, and a missing trailing attribute is read as
		/// "$". A failed attribute is logged, replaced by a Null entry and clears success, but
		/// parsing goes on, so the port is still built and registered even when the pair carries
		/// false.
		/// </summary>
		public static (bool, IfcBase) TryDistributionPortFromIfcString(IfcDatabase database,
			IfcId id, QGuid globalId_1, List<string> data ) {
			var success = true;

			var s_0 = 1 < data.Count ? data[1] : "$";
			var parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> ownerHistory_2);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 2 < data.Count ? data[2] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> name_3);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 3 < data.Count ? data[3] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> description_4);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 4 < data.Count ? data[4] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> objectType_5);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 5 < data.Count ? data[5] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> objectPlacement_6);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 6 < data.Count ? data[6] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcId> representation_7);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s_0 = 7 < data.Count ? data[7] : "$";
			parsed_1 = s_0.TryFromIfcString(out Entry<IfcFlowDirectionEnum> flowDirection_8);
			if(!parsed_1) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionPort " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcFlowDirectionEnum> from " + s_0);
				flowDirection_8 = new Entry<IfcFlowDirectionEnum>(DataEntry.Null, IfcFlowDirectionEnum.NULL);
			}

			return (success, new IfcDistributionPort(database, id,
				      globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, flowDirection_8));
		}
		/// <summary>
		/// Name, Description and ObjectType are written through SelectToIfcString with the
		/// database; the other entries use plain ToIfcString.
		/// </summary>
		public override string ToString() { return $"{this.IfcId.ToIfcString()}= IFCDISTRIBUTIONPORT({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{FlowDirection.ToIfcString()});"; }
		/// <summary>
		/// FlowDirection holds an enum, not an id, so it adds no references.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Every id, including the port's own, is translated through map, while GlobalId and
		/// FlowDirection are carried over unchanged. The public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			new IfcDistributionPort(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, FlowDirection);
		}
		/// <summary>
		/// Checks global id and owner history first, then the same field set that the content hash
		/// covers.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item is null) { return false; }
			var casteditem = item as IfcDistributionPort;
			if(casteditem is null) { return false; }
			if(GlobalId != casteditem.GlobalId) { return false;  }
			if(OwnerHistory != casteditem.OwnerHistory) { return false;  }
			return SameContent(casteditem);
		}
		/// <summary>
		/// Compares stored entries as they are, so ports that point at distinct but equal entities
		/// differ here; DeepEquals is the method that follows references.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item is null) { return false; }
			var casteditem = item as IfcDistributionPort;
			if(casteditem is null) { return false; }
			if(Name != casteditem.Name) { return false;  }
			if(Description != casteditem.Description) { return false;  }
			if(ObjectType != casteditem.ObjectType) { return false;  }
			if(ObjectPlacement != casteditem.ObjectPlacement) { return false;  }
			if(Representation != casteditem.Representation) { return false;  }
			if(FlowDirection != casteditem.FlowDirection) { return false;  }
			return true;
		}
		
		static uint ComputeContentHash(
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcFlowDirectionEnum> flowDirection_8) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			// The Data tag byte goes in first and the enum byte only for a value, so a null entry
			// and a value entry hash differently.
			crc.Add((byte) flowDirection_8.Data);
			if(flowDirection_8.Data == DataEntry.Value) { crc.Add((byte) flowDirection_8.Value); }
			return crc.Inverse;
		}

		/// <summary>
		/// A port is not an add-on of any other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike ComputeContentHash, this hashes referenced entries through AddDeepHash with the
		/// database rather than by stored id. The add-on list kept under this port's id is folded
		/// in last; with a null map, that set is null.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.Add((byte) FlowDirection.Data);
			if(FlowDirection.Data == DataEntry.Value) {
				crc.Add((byte) FlowDirection.Value);
			}
			var thisAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out var itemAddOns)) ? itemAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// The other port may live in another database. Each reference is checked across both
		/// databases, FlowDirection directly, and then the add-on sets looked up under each
		/// object's own id in its own map.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns, bool callAsAddOn) {
			if(item is null) { return false; }
			if(!(item is IfcDistributionPort casteditem)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casteditem.Database, casteditem.Name, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casteditem.Database, casteditem.Description, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, casteditem.Database, casteditem.ObjectType, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, casteditem.Database, casteditem.ObjectPlacement, itemAddOns)) { return false;  }
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, casteditem.Database, casteditem.Representation, itemAddOns)) { return false;  }
			if(FlowDirection != casteditem.FlowDirection) { return false;  }
			var myAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var myItemAddOns)) ? myItemAddOns : null;
			var itemItemAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(casteditem.IfcId, out var itemItemItemAddOns)) ? itemItemItemAddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, casteditem.Database, itemItemAddOns, itemAddOns, true);
		}
	}
}
