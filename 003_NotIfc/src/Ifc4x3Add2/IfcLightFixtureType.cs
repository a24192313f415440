/*
 * Models a light fixture type object stored in an IfcDatabase. It is built in three ways: Spawn
 * rejects a guid already in use and takes the next free id, the parser reads a list of attribute
 * strings, and AddCopyTo rebuilds the object in another database with its ids remapped. The public
 * constructor computes a CRC32 content hash over every attribute except GlobalId and OwnerHistory,
 * passes it to the base through the private constructor, and then calls AddToDatabase. Equality
 * comes in three levels. SameData adds GlobalId and OwnerHistory to SameContent, while DeepHash
 * and DeepEquals follow references through the database and fold in add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcLightFixtureType : IfcFlowTerminalType
	{
		/// <summary>
		/// This is the only attribute this class adds to its base. It holds no id, so it is
		/// compared by plain equality in SameContent and DeepEquals, and AddCopyTo passes it
		/// through unchanged.
		/// </summary>
		public readonly Entry<IfcLightFixtureTypeEnum> PredefinedType;
		/// <summary>
		/// The hash is computed from the arguments before the private constructor runs, so it
		/// reflects the values at construction. AddToDatabase runs only after PredefinedType and
		/// every base field are set.
		/// </summary>
		public IfcLightFixtureType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		public override IfcClassId ClassId() => IfcClassId.IfcLightFixtureType;

		/// <summary>
		/// This constructor takes the hash precomputed by the public constructor and only assigns
		/// fields. It never calls AddToDatabase itself.
		/// </summary>
		private IfcLightFixtureType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
				PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Spawn creates an object with a fresh id and the given guid. It throws if the guid is
		/// already known, rather than reusing the existing object.
		/// </summary>
		public static IfcLightFixtureType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
		{
			// Check if guid already exist
			IfcId? guidExist = db.GetIfcIdForGuid(globalId_1);
					// The lookup is by guid only. Two objects with equal content but different
					// guids are both allowed.
					if (guidExist.HasValue)
				throw new Exception("IfcLightFixtureType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one past the current maximum. For example, if the largest id in db is
			// 41, the new object gets 42.
			int maxIfcId = db.MaxIfcId();

			// Going through the public constructor means the new object is hashed and added to db.
			return new IfcLightFixtureType(db, new IfcId(maxIfcId + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// data holds the attribute strings in file order. Index 0 is skipped because the guid
		/// arrives already parsed as globalId_1, so OwnerHistory is read from index 1 and
		/// PredefinedType from index 9.
		/// </summary>
		public static (bool parseOk, IfcBase obj) TryLightFixtureTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// A failed field sets this flag to false but does not stop parsing. Each failure is
			// logged and replaced by a Null entry, so an object is always built and returned
			// alongside the flag.
			bool parseOk_1 = true;
			// A missing trailing attribute is read as "$", the STEP unset marker. For example, a
			// list of 6 strings supplies "$" for indices 6 to 9.
			string entry_2 = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_3))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_4))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_5))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_6))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 5 ? data[5] : "$";
			// Collection attributes fall back to EmptyIfcIdCollection rather than a null
			// collection, so later code can enumerate the value.
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<ReadOnlyCollection<IfcId>> val_7))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry_2);
				val_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			entry_2 = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<ReadOnlyCollection<IfcId>> val_8))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entry_2);
				val_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			entry_2 = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_9))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcId> val_10))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry_2);
				val_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entry_2 = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(entry_2, out Entry<IfcLightFixtureTypeEnum> val_11))
			{
				parseOk_1 = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLightFixtureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLightFixtureTypeEnum> from " + entry_2);
				// The enum fallback uses its NULL member together with DataEntry.Null.
				val_11 = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL);
			}
			// The object is constructed, and so added to the database, even when parseOk_1 is
			// false.
			return (parseOk_1, new IfcLightFixtureType(database, id, globalId_1, val_3, val_4, val_5, val_6, val_7, val_8, val_9, val_10, val_11));
		}

		public override string ToString()
		{
			// Attributes are written in the same order the parser reads them. Select-typed
			// attributes go through SelectToIfcString with the database, while the others use
			// their own ToIfcString.
			return this.IfcId.ToIfcString() + "= IFCLIGHTFIXTURETYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType holds no ids, so the references are exactly those of the base
			// attributes.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// map translates ids of this database into ids in other. Constructing the object in other
		/// through the public constructor is the whole effect, because that constructor adds it
		/// there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute is passed through map, while GlobalId and PredefinedType
			// are copied as they are.
			IfcId id_1 = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			IfcLightFixtureType copy = new IfcLightFixtureType(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			// OwnerHistory is compared by id, not by the content it points to. Both guid and owner
			// history must match before content is checked.
			if(item!=null && item is IfcLightFixtureType t && GlobalId==t.GlobalId && OwnerHistory==t.OwnerHistory) return SameContent(t);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// HasPropertySets uses the set comparison and RepresentationMaps the plain one,
			// matching how ComputeContentHash treats each. Keep both methods in step, or equal
			// objects could hash differently.
			if(item!=null && item is IfcLightFixtureType t && Name==t.Name && Description==t.Description && ApplicableOccurrence==t.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) && RepresentationMaps.ContentEquals(t.RepresentationMaps) && Tag==t.Tag && ElementType==t.ElementType && PredefinedType==t.PredefinedType) return true;
			return false;
		}

		/// <summary>
		/// The hash covers the same fields as SameContent and excludes GlobalId and OwnerHistory.
		/// Objects that differ only in guid therefore share a hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLightFixtureTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 c = new Obtevia.Crc32();
			ImportIO.Add(c, name_3);
			ImportIO.Add(c, description_4);
			ImportIO.Add(c, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(c, hasPropertySets_6);
			ImportExtensions.Add(c, representationMaps_7);
			ImportIO.Add(c, tag_8);
			ImportIO.Add(c, elementType_9);
			// The state byte goes in first, and the value is added only when one is present. A
			// Null entry thus contributes one byte, and two absent values hash alike whatever
			// Value holds.
			c.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				c.Add((byte)predefinedType_10.Value); // IfcLightFixtureTypeEnum : enum
			}
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This type attaches to no other object as an add-on.
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Referenced ids are followed through Database with addOns, so the hash reflects the
		/// content of the referenced objects rather than their ids. The fields are added in the
		/// same order as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 c = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, ElementType, addOns);
			c.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				c.Add((byte)PredefinedType.Value); // IfcLightFixtureTypeEnum : enum
			}
			// Special for CallAsAddOn : do not compare AddOns
			List<IfcId> sortedAddOns = addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> aos) ? aos : null;
			// This object's own add-on list is hashed last. Passing true marks those add-ons as
			// called as add-ons, so their own add-on lists are not followed.
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, sortedAddOns, addOns, true));
			return c.Inverse;
		}

		/// <summary>
		/// The two objects may live in different databases, and each side's references are resolved
		/// in its own database with its own add-on map. The method returns false at the first
		/// mismatch, checking in DeepHash's order.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcLightFixtureType other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// The enum holds no reference, so direct comparison is enough.
			if (PredefinedType != other.PredefinedType) return false;
			// Special for CallAsAddOn : do not compare AddOns
			List<IfcId> sortedAddOns = thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> aos0) ? aos0 : null;
			// A missing entry in either map gives null, which is compared as an empty add-on set.
			List<IfcId> sortedAddOnsOther = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> aos1) ? aos1 : null;
			// The add-on lists are compared as sets, with true for the same reason as in DeepHash.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, sortedAddOns, thisAddOns, other.Database, sortedAddOnsOther, itemAddOns, true)) return false;
			return true;
		}
	}
}
