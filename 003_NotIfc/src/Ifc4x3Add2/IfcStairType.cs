/*
 * Defines the stair-type record stored in an IfcDatabase, which adds a predefined-type enum to the
 * attributes it inherits. Spawn, TryStairTypeFromIfcString and AddCopyTo all build the object
 * through the public constructor. That constructor computes a content hash from every attribute
 * except GlobalId and OwnerHistory, chains to the private constructor, and then registers the
 * object with its database. ToString writes the record back out in the same attribute order that
 * the parser reads. Equality comes in two forms: shallow (SameData, SameContent, plus the content
 * hash) and deep (DeepHash, DeepEquals), where the deep form follows references and add-on lists
 * through the owning databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStairType : IfcBuiltElementType
	{
		/// <summary>
		/// The only attribute this class adds. Like the other attributes, it is an Entry whose Data
		/// flag tells a real value apart from a null one.
		/// </summary>
		public readonly Entry<IfcStairTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcStairType; }

		/// <summary>
		/// Every creation path calls this constructor. Chaining through this(...) runs the base
		/// constructor and the field assignment first, so AddToDatabase sees a fully built object
		/// whose content hash already matches its attributes.
		/// </summary>
		public IfcStairType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration comes last because the object must be complete when the database
			// receives it.
			AddToDatabase();
		}
		/// <summary>
		/// Takes the precomputed hash so that ComputeContentHash can run inside the constructor
		/// chain before base is called.
		/// </summary>
		private IfcStairType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10, uint contentHash)
		 : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;

		}

		/// <summary>
		/// Fails on a duplicate guid rather than creating a second record. The new id is one above
		/// the database's current maximum; for example, a maximum of 41 gives id 42.
		/// </summary>
		public static IfcStairType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcStairType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStairType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes from data[1] to data[9]; the guid arrives separately as globalId_1, so
		/// data[0] is not read here. A failed parse logs an error, clears success and substitutes a
		/// null entry, then parsing continues so every bad attribute is reported. The object is
		/// still built and registered even when the tuple returns false.
		/// </summary>
		public static (bool, IfcBase) TryStairTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string ifcString;
			// A short list is padded with "$", the STEP null token. For example, if data has 5
			// items, indices 5 to 9 all become "$".
			ifcString = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(ifcString, out ownerHistory_2))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(ifcString, out name_3))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(ifcString, out description_4))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(ifcString, out applicableOccurrence_5))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(ifcString, out hasPropertySets_6))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
				// Collection attributes fall back to an empty id collection rather than a null id,
				// so later code can still enumerate them.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			ifcString = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(ifcString, out representationMaps_7))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			ifcString = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(ifcString, out tag_8))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(ifcString, out elementType_9))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			ifcString = 9 < data.Count ? data[9] : "$";
			Entry<IfcStairTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(ifcString, out predefinedType_10))
			{
				success = false;
				global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStairTypeEnum> from " + ifcString);
				// The enum fallback pairs DataEntry.Null with IfcStairTypeEnum.NULL.
				predefinedType_10 = new Entry<IfcStairTypeEnum>(DataEntry.Null, IfcStairTypeEnum.NULL);
			}
			return (success, new IfcStairType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Emits attributes in the same order as the indices in TryStairTypeFromIfcString, so a
		/// written line can be parsed back. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType are written through SelectToIfcString with the database; the rest use
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTAIRTYPE(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
			ImportIO.ToIfcString(HasPropertySets) + "," +
			ImportIO.ToIfcString(RepresentationMaps) + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.SelectToIfcString(ElementType, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no ids of its own, because PredefinedType is an enum rather than a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
		}

		/// <summary>
		/// Rebuilds this record in the other database. Its own id and every reference are
		/// translated through map, while GlobalId and PredefinedType are copied unchanged. The
		/// public constructor registers the copy, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId_1 = this.IfcId;
			IfcId id = SharedExtensions.IfcIdCopy(ifcId_1, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcStairType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// Compares identity (GlobalId and OwnerHistory) first, then defers to SameContent for the
		/// remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcStairType altThis))
				return false;
			if (GlobalId != altThis.GlobalId)
				return false;
			if (OwnerHistory != altThis.OwnerHistory)
				return false;
			return SameContent(altThis);
		}

		/// <summary>
		/// Ignores GlobalId and OwnerHistory and checks the same attributes that ComputeContentHash
		/// covers. HasPropertySets uses the ExpressSet comparison and RepresentationMaps uses the
		/// plain one, matching the two Add calls in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			if (!(item is IfcStairType altThis))
				return false;
			if (Name != altThis.Name)
				return false;
			if (Description != altThis.Description)
				return false;
			if (ApplicableOccurrence != altThis.ApplicableOccurrence)
				return false;
			if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, altThis.HasPropertySets))
				return false;
			if (!ImportExtensions.ContentEquals(RepresentationMaps, altThis.RepresentationMaps))
				return false;
			if (Tag != altThis.Tag)
				return false;
			if (ElementType != altThis.ElementType)
				return false;
			if (PredefinedType != altThis.PredefinedType)
				return false;
			return true;

		}
		/// <summary>
		/// Must stay in step with SameContent: the same attributes, in the same order, using the
		/// same set or plain variant for each. Otherwise records with equal content would get
		/// different hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
		{
			var hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			// Writes the Data flag before any value, so a null enum and a set enum hash
			// differently even when their underlying value bytes are the same.
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;

		}

		/// <summary>
		/// This type attaches to no other record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each attribute by following its references through Database and addOns, rather
		/// than hashing raw ids. This lets equal structures in different databases hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
	
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			NotIfc.ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			NotIfc.ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
	
			// If addOns is null or has no entry for this id, null is passed on as the add-on list.
			List<IfcId> addOnIds = (addOns != null && addOns.TryGetValue(IfcId, out var x)) ? x : null;
			// The add-ons are hashed with callAsAddOn set to true, and the result is folded in
			// after the attributes.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, callAsAddOn: true));

			return hash.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. Each attribute is compared across the two databases, then the add-on
		/// lists that each side's own id finds in its own dictionary are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
	
			if (!(item is IfcStairType altThis))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, altThis.Database, altThis.Name, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, altThis.Database, altThis.Description, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, altThis.Database, altThis.ApplicableOccurrence, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, altThis.Database, altThis.HasPropertySets, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, altThis.Database, altThis.RepresentationMaps, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, altThis.Database, altThis.Tag, itemAddOns))
				return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, altThis.Database, altThis.ElementType, itemAddOns))
				return false;
			// The enum has no references to follow, so it is compared directly.
			if (PredefinedType != altThis.PredefinedType)
				return false;
	
			List<IfcId> addOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x0)) ? x0 : null;
			List<IfcId> addOns0 = (itemAddOns != null && itemAddOns.TryGetValue(altThis.IfcId, out var x1)) ? x1 : null;
	
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, altThis.Database, addOns0, itemAddOns, callAsAddOn: true);
		}
	}
}
