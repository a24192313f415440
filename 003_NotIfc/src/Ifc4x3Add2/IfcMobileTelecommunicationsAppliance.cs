/*
 * Models one appliance occurrence held in an IfcDatabase, with every entry fixed at construction.
 * The public constructor hashes all fields except GlobalId and OwnerHistory into a CRC32 before
 * the base constructor runs, then registers the object with AddToDatabase. Spawn, the string
 * parser and AddCopyTo all build through that constructor, so each object they create is already
 * in its database. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same
 * seven content fields in the same order, so shallow and deep checks agree on which fields count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// NotIfc implementation for IfcMobileTelecommunicationsAppliance<br/>
	/// In EXPRESS specification:
	/// <code>ENTITY IfcMobileTelecommunicationsAppliance
	///  SUBTYPE OF (IfcFlowTerminal)</code>
	/// </summary>
	public sealed class IfcMobileTelecommunicationsAppliance : IfcFlowTerminal
	{ 
		/// <summary>
		/// Enum entry that carries a DataEntry tag besides its value; hashing reads the value only
		/// when the tag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcMobileTelecommunicationsApplianceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcMobileTelecommunicationsAppliance;
		}
		/// <summary>
		/// Computes the content hash from the arguments first and passes it down, because the base
		/// constructor needs it before this object's fields exist.
		/// </summary>
		public IfcMobileTelecommunicationsAppliance(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_9
			)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
				)  
		{ 
			// Registration happens here and not in the private constructor, so every object built
			// through this constructor is added to its database, including those from Spawn, the
			// parser and AddCopyTo.
			AddToDatabase();
		}

		private IfcMobileTelecommunicationsAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{ 
			PredefinedType = predefinedType_9;
		}

		public static IfcMobileTelecommunicationsAppliance Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_9
			)
		{
			// A GlobalId must map to at most one id in a database, so a guid that is already
			// present stops creation before an id is chosen.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception($"IfcMobileTelecommunicationsAppliance.Spawn : database already contains guid {globalId_1.IfcGuid}"); }
			// The new id is one above the current maximum: if MaxIfcId() returns 41, the appliance
			// gets id 42.
			return new IfcMobileTelecommunicationsAppliance(
				db, 
				new IfcId(db.MaxIfcId()+1), 
				globalId_1, 
				ownerHistory_2, 
				name_3, 
				description_4, 
				objectType_5, 
				objectPlacement_6, 
				representation_7, 
				tag_8, 
				predefinedType_9
				);
		}
		
		/// <summary>
		/// data[0] is not read because the GlobalId arrives already parsed, so data[1] through
		/// data[8] map to the eight remaining attributes in declaration order.
		/// </summary>
		public static (bool success, IfcBase value) TryMobileTelecommunicationsApplianceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allConverted = true;
			// A missing position is read as "$", the unset marker, so a short list gives unset
			// entries rather than an index error: with data.Count of 5, positions 5 to 8 become
			// "$".
			var dataString = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
			{
				allConverted = false;
				// A failure does not stop the import: it logs a warning, clears allConverted and
				// substitutes a null entry, and the later attributes are still parsed.
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				name_3 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				description_4 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 5 ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, global::NotIfc.IfcId.Null);
			}
			dataString = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_9))
			{
				allConverted = false;
				Messages.Handle(Messages.Type.Warning, $"IfcMobileTelecommunicationsAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcMobileTelecommunicationsApplianceTypeEnum> from {dataString}");
				predefinedType_9 = new Entry<IfcMobileTelecommunicationsApplianceTypeEnum>(DataEntry.Null, IfcMobileTelecommunicationsApplianceTypeEnum.NULL);
			}
			// The object is built, and so registered, even when allConverted is false; the flag
			// only tells the caller that some attribute was replaced by null.
			return (allConverted, new IfcMobileTelecommunicationsAppliance(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
 
		/// <summary>
		/// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
		/// Database, and the other entries through ToIfcString.
		/// </summary>
		public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCMOBILETELECOMMUNICATIONSAPPLIANCE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});"; }
		/// <summary>
		/// PredefinedType is an enum and holds no id, so the base list already covers this class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Each id-valued entry is translated through map, while GlobalId and PredefinedType carry
		/// over unchanged; the public constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(
			Dictionary<IfcId, IfcId> map, // maps the source id to the dest id 
			IfcDatabase other)
		{
			var id_1 = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			var copy = new IfcMobileTelecommunicationsAppliance(other, id_1, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if(item is IfcMobileTelecommunicationsAppliance itemT)
			{
				return this.GlobalId == itemT.GlobalId && this.OwnerHistory == itemT.OwnerHistory && SameContent(itemT);
			}
			return false;
		}
		
		/// <summary>
		/// Compares exactly the seven fields that ComputeContentHash covers, leaving GlobalId and
		/// OwnerHistory to SameData.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcMobileTelecommunicationsAppliance itemT)
			{
				return this.Name == itemT.Name && this.Description == itemT.Description && this.ObjectType == itemT.ObjectType && this.ObjectPlacement == itemT.ObjectPlacement && this.Representation == itemT.Representation && this.Tag == itemT.Tag && this.PredefinedType == itemT.PredefinedType;
			}
			return false;
		}
	  
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMobileTelecommunicationsApplianceTypeEnum> predefinedType_9)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			// The tag byte is always added, so an unset entry and a set one contribute different
			// bytes, and the value of an unset entry has no effect on the hash.
			hash.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value)
			{
				hash.Add((byte)predefinedType_9.Value);
			}

			return hash.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this appliance is not an add-on of any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, each referenced entity is hashed by its content through the
		/// Database rather than by id, so equal content in different id spaces can hash alike. The
		/// add-ons listed under this IfcId are then hashed and mixed in.
		/// </summary>
		public override uint DeepHash(
			Dictionary<IfcId, List<IfcId>> addOns, // list of the entities that reference the key
			bool callAsAddOn
			)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte)PredefinedType.Value);
			}
            
			// With a null addOns or no key for this id, l stays null and DeepHashExpressSet
			// receives that null.
			List<IfcId>? l = null;
			if(addOns != null)
			{
				addOns.TryGetValue(IfcId, out l);
			}
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Checks fields in DeepHash's order and returns false at the first difference; each side
		/// resolves references through its own Database, so the two objects may belong to different
		/// databases.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, // list of the entities that reference the key
			IIfcBase item, 
			Dictionary<IfcId, List<IfcId>> itemAddOns, // list of the entities that reference the key
			bool callAsAddOn
			)
		{
			if(item == null) { return false; }
			if(!(item is IfcMobileTelecommunicationsAppliance itemT)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemT.Database, itemT.ObjectType, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemT.Database, itemT.ObjectPlacement, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemT.Database, itemT.Representation, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns)) { return false; }
			if(!(this.PredefinedType == itemT.PredefinedType)) { return false; }
			List<IfcId>? l = null;
			if(thisAddOns != null) { thisAddOns.TryGetValue(IfcId, out l); }
			List<IfcId>? m = null;
			// The item's add-ons are looked up under its own IfcId, which need not equal this one.
			if(itemAddOns != null) { itemAddOns.TryGetValue(itemT.IfcId, out m); }
			return SharedDeepComparison.DeepEqualsExpressSet(Database, l, thisAddOns, itemT.Database, m, itemAddOns, true);
		}
	}
}
