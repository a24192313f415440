using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;
using NotIfc;

#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Entity IfcCaissonFoundationType definition.
	/// </summary>
	/// <param name="PredefinedType">Identifies the predefined types of a caisson foundation element from which the type required may be set.</param>
	public sealed class IfcCaissonFoundationType : IfcDeepFoundationType
	{ /// <summary>
		/// Identifies the predefined types of a caisson foundation element from which the type required may be set.
		/// </summary>
		public readonly Entry<IfcCaissonFoundationTypeEnum> PredefinedType;
		/// <summary>
		/// IfcCaissonFoundation uses the same IfcCaissonFoundationTypeEnum, so the class id is what
		/// tells the two apart.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCaissonFoundationType;
		}
#region Constructors
		/// <summary>
		/// The content hash leaves out GlobalId and OwnerHistory. It is computed in the initializer
		/// because the base constructor needs it, and registration follows in the body.
		/// </summary>
		public IfcCaissonFoundationType(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCaissonFoundationTypeEnum> predefinedType_10) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// PredefinedType is already set when this runs, so the database receives the finished
			// object.
			AddToDatabase();
		}
		/// <summary>
		/// This constructor does not register the object, which keeps registration in the public
		/// constructor alone.
		/// </summary>
		private IfcCaissonFoundationType(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCaissonFoundationTypeEnum> predefinedType_10, uint contentHash) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}
		public static IfcCaissonFoundationType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCaissonFoundationTypeEnum> predefinedType_10)
		{
			// A guid already mapped to an id in db throws, so Spawn never adds a second object
			// under it.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcCaissonFoundationType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The next id is the current maximum plus one, so 99 becomes 100.
			return new IfcCaissonFoundationType(db, new IfcId(db.MaxIfcId() + 1),  globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
#endregion
#region Import from IFC String

		/// <summary>
		/// Attribute 0 is the GlobalId, which the caller has already parsed. Indices 1 to 9 are
		/// read here, and missing ones read as "$".
		/// </summary>
		public static (bool, IfcBase) TryCaissonFoundationTypeFromIfcString(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, 
			List<string> data)
		{
			bool ok = true;
			string item = 1 < data.Count ? data[1] : "$";
			// Each failure is logged, nulled and clears ok without stopping, so all bad attributes
			// are reported together.
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 5 < data.Count ? data[5] : "$";
			// A collection that fails to parse becomes the shared empty collection under a Null
			// tag, not a null reference.
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcCaissonFoundationTypeEnum> predefinedType_10))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundationType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum> from " + item);
				// The enum falls back to NULL under a Null data tag.
				predefinedType_10 = new Entry<IfcCaissonFoundationTypeEnum>(DataEntry.Null, IfcCaissonFoundationTypeEnum.NULL);
			}
			// The object is built, and registered by its constructor, even when ok is false.
			return (ok, new IfcCaissonFoundationType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
#endregion
#region ToString Support
		/// <summary>
		/// Output order mirrors the parser's indices, with GlobalId first and PredefinedType at 9.
		/// The two collections are written with plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCAISSONFOUNDATIONTYPE(" + 
			global::ImportIO.ToIfcString(GlobalId) +  "," 
				+ ImportIO.ToIfcString(OwnerHistory) +  "," 
				+ ImportIO.SelectToIfcString(Name, Database) +  "," 
				+ ImportIO.SelectToIfcString(Description, Database) +  "," 
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) +  "," 
				+ ImportIO.ToIfcString(HasPropertySets) +  "," 
				+ ImportIO.ToIfcString(RepresentationMaps) +  "," 
				+ ImportIO.SelectToIfcString(Tag, Database) +  "," 
				+ ImportIO.SelectToIfcString(ElementType, Database) +  "," 
				+ ImportIO.ToIfcString(PredefinedType) +  ");";
		}
#endregion
#region ReferencedIfcIds Support
		/// <summary>
		/// PredefinedType holds no ids, so nothing is added to the inherited list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{{ 
				foreach (var v in base.ReferencedIfcIds()) yield return v;
			}
}
#endregion
#region AddCopyTo Support
		/// <summary>
		/// The single references and both collections are remapped through map. GlobalId and
		/// PredefinedType are copied as they are, and the new object registers itself in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcCaissonFoundationType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
#endregion
#region SameData Content Support
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
            // Only SameData checks GlobalId and OwnerHistory. SameContent and the content hash
            // exclude them.
            if (item is IfcCaissonFoundationType m && GlobalId == m.GlobalId && OwnerHistory == m.OwnerHistory)
            {
                return SameContent(m);
            }
            return false;
        }
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (item is IfcCaissonFoundationType x)
            {
                // HasPropertySets uses the set variant of the comparison and RepresentationMaps
                // the plain one. The hash and deep comparisons make the same choice per field, and
                // changing one without the others lets equal objects hash apart.
                return Name == x.Name 
				    && Description == x.Description 
				    && ApplicableOccurrence == x.ApplicableOccurrence 
				    && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)
				    && RepresentationMaps.ContentEquals(x.RepresentationMaps)
				    && Tag == x.Tag
				    && ElementType == x.ElementType
				    && PredefinedType == x.PredefinedType;  
			}
			return false;
		}
		/// <summary>
		/// Covers exactly what SameContent compares, so equal content gives equal hashes.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcCaissonFoundationTypeEnum> predefinedType_10 
			)
		{
			Crc32 result = new Crc32();
			ImportIO.Add(result, name_3);
			ImportIO.Add(result, description_4);
			ImportIO.Add(result, applicableOccurrence_5);
			// Uses the set variant to match ContentEqualsExpressSet in SameContent.
			// RepresentationMaps uses the plain form to match ContentEquals.
			result.AddExpressSet(hasPropertySets_6);
			result.Add(representationMaps_7);
			ImportIO.Add(result, tag_8);
			ImportIO.Add(result, elementType_9);
			// The data tag goes first and the enum byte only for Value entries, so a Null entry
			// hashes apart from any Value.
			result.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) result.Add((byte)predefinedType_10.Value);
			return result.Inverse;
		}
#endregion
#region AddOns
		/// <summary>
		/// Not an add-on to any entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{{ 
				foreach (var v in Enumerable.Empty<IfcId>()) yield return v;
			}
}
#endregion
		/// <summary>
		/// Follows references through Database instead of hashing raw ids, so equal structures with
		/// different ids hash alike. This object's add-ons are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			Crc32 result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ApplicableOccurrence, addOns);
			// HasPropertySets uses the set variant, matching DeepEqualsExpressSet in DeepEquals.
			result.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			result.AddDeepHash(Database, RepresentationMaps, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.AddDeepHash(Database, ElementType, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) result.Add((byte)PredefinedType.Value);
			// This is null when there is no add-on map or no entry for this id.
			List<IfcId> addOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn1) ? addOn1 : null;
			result.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Field order and set handling match DeepHash. Each side resolves references in its own
		/// Database.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null) return false;
			if (!(item is Ifc4x3Add2.IfcCaissonFoundationType i)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			List<IfcId> addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn1) ? addOn1 : null;
			// The other object's add-ons are looked up under its own IfcId.
			List<IfcId> addOn2 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> addOn3) ? addOn3 : null;
			if (!Database.DeepEqualsExpressSet(addOn, thisAddOns, i.Database, addOn2, itemAddOns, true)) return false;
			return true;
		}
	}
}
