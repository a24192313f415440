/*
 * Represents one crew resource type record inside an IfcDatabase. It is created in three ways: by
 * TryCrewResourceTypeFromIfcString from a list of text fields, by Spawn with a fresh id, or by
 * AddCopyTo into another database. Each of these goes through the public constructor, which
 * computes the content hash and then calls AddToDatabase. ToString writes the attributes back in
 * the positions the parser reads. Equality works at three levels: SameData checks identity plus
 * content, SameContent checks only the attributes, and DeepHash/DeepEquals follow referenced ids
 * through the database and include the ids attached as add-ons.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Crew resource type entity: one text record maps to twelve attributes after the id, with
    /// GlobalId and OwnerHistory outside the content hash so duplicates can be found across records
    /// that differ only in identity.
    /// </summary>
    public sealed class IfcCrewResourceType : IfcConstructionResourceType
    {
        /// <summary>
        /// The only attribute this class adds; the other attributes after GlobalId are passed to
        /// the base class. Each Entry pairs a DataEntry state with a value, so an unset attribute
        /// (DataEntry.Null) is kept apart from a real value.
        /// </summary>
        public readonly Entry<IfcCrewResourceTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcCrewResourceType;

/// <summary>
/// Computes the content hash from attributes 3 to 12 only, then chains to the private constructor,
/// so changing GlobalId or OwnerHistory alone never changes the hash.
/// </summary>
public IfcCrewResourceType(IfcDatabase database, IfcId id
, QGuid globalId_1
, Entry<IfcId> ownerHistory_2
, Entry<IfcId> name_3
, Entry<IfcId> description_4
, Entry<IfcId> applicableOccurrence_5
, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
, Entry<IfcId> identification_7
, Entry<IfcId> longDescription_8
, Entry<IfcId> resourceType_9
, Entry<ReadOnlyCollection<IfcId>> baseCosts_10
, Entry<IfcId> baseQuantity_11
, Entry<IfcCrewResourceTypeEnum> predefinedType_12
) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
        {
// Runs after the chained private constructor has assigned PredefinedType, so the object is
// complete when AddToDatabase is called; the private constructor on its own never calls it.
AddToDatabase();
}

        /// <summary>
        /// Takes the already computed hash; in the code shown, only the public constructor calls
        /// it.
        /// </summary>
        private IfcCrewResourceType(IfcDatabase database, IfcId id
, QGuid globalId_1
, Entry<IfcId> ownerHistory_2
, Entry<IfcId> name_3
, Entry<IfcId> description_4
, Entry<IfcId> applicableOccurrence_5
, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
, Entry<IfcId> identification_7
, Entry<IfcId> longDescription_8
, Entry<IfcId> resourceType_9
, Entry<ReadOnlyCollection<IfcId>> baseCosts_10
, Entry<IfcId> baseQuantity_11
, Entry<IfcCrewResourceTypeEnum> predefinedType_12
, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
        {
 PredefinedType = predefinedType_12;
}

        public static IfcCrewResourceType Spawn(IfcDatabase db, QGuid globalId_1
, Entry<IfcId> ownerHistory_2
, Entry<IfcId> name_3
, Entry<IfcId> description_4
, Entry<IfcId> applicableOccurrence_5
, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
, Entry<IfcId> identification_7
, Entry<IfcId> longDescription_8
, Entry<IfcId> resourceType_9
, Entry<ReadOnlyCollection<IfcId>> baseCosts_10
, Entry<IfcId> baseQuantity_11
, Entry<IfcCrewResourceTypeEnum> predefinedType_12
) 
		{
			// A GlobalId already known to db is rejected with an exception rather than creating a
			// second record with the same guid; the other arguments are not checked.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcCrewResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one above the current maximum, e.g. MaxIfcId() of 41 gives id 42. The
			// public constructor adds the result to db.
			return new IfcCrewResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);

		}


/// <summary>
/// Reads data[1] to data[11] as OwnerHistory through PredefinedType; index 0 is not read here,
/// because the GlobalId arrives already parsed. A field that is missing from the end of data is
/// read as "$", the STEP unset marker. For example, with data.Count of 5, fields 5 to 11 all become
/// "$". A field that fails to parse logs a warning, sets result to false and is replaced by a Null
/// entry, and parsing goes on, so an object is built in every case.
/// </summary>
public static (bool, IfcBase) TryCrewResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
 var result = true; 
string txt1 = 1 < data.Count ? data[1] : "$"; 
            if (!ImportIO.TryFromIfcString(txt1, out Entry<IfcId> val1)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt1}");
                val1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt2 = 2 < data.Count ? data[2] : "$"; 
            if (!ImportIO.TryFromIfcString(txt2, out Entry<IfcId> val2)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt2}");
                val2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt3 = 3 < data.Count ? data[3] : "$"; 
            if (!ImportIO.TryFromIfcString(txt3, out Entry<IfcId> val3)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt3}");
                val3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt4 = 4 < data.Count ? data[4] : "$"; 
            if (!ImportIO.TryFromIfcString(txt4, out Entry<IfcId> val4)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt4}");
                val4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt5 = 5 < data.Count ? data[5] : "$"; 
            // List attributes fall back to an empty id collection instead of a null collection, so
            // later code can enumerate them without a null check.
            if (!ImportIO.TryFromIfcString(txt5, out Entry<ReadOnlyCollection<IfcId>> val5)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {txt5}");
                val5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var txt6 = 6 < data.Count ? data[6] : "$"; 
            if (!ImportIO.TryFromIfcString(txt6, out Entry<IfcId> val6)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt6}");
                val6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt7 = 7 < data.Count ? data[7] : "$"; 
            if (!ImportIO.TryFromIfcString(txt7, out Entry<IfcId> val7)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt7}");
                val7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt8 = 8 < data.Count ? data[8] : "$"; 
            if (!ImportIO.TryFromIfcString(txt8, out Entry<IfcId> val8)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt8}");
                val8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt9 = 9 < data.Count ? data[9] : "$"; 
            if (!ImportIO.TryFromIfcString(txt9, out Entry<ReadOnlyCollection<IfcId>> val9)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {txt9}");
                val9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var txt10 = 10 < data.Count ? data[10] : "$"; 
            if (!ImportIO.TryFromIfcString(txt10, out Entry<IfcId> val10)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt10}");
                val10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var txt11 = 11 < data.Count ? data[11] : "$"; 
            // The enum fallback is the NULL member with a Null state, which hashes the same as any
            // other unset enum.
            if (!ImportIO.TryFromIfcString(txt11, out Entry<IfcCrewResourceTypeEnum> val11)) {
                result = false;
                Messages.Handle(Messages.Type.Warning, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum> from {txt11}");
                val11 = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Null, IfcCrewResourceTypeEnum.NULL);
            }

 // Built through the public constructor, so the object is added to the database even when result
 // is false; the flag only tells the caller that at least one field was replaced.
 return (result, new IfcCrewResourceType(database, id, globalId_1, val1, val2, val3, val4, val5, val6, val7, val8, val9, val10, val11));
}

        public override string ToString() {
// Writes attributes in schema order; the order must match the positions read by
// TryCrewResourceTypeFromIfcString for a round trip.
var values = ImportIO.ToIfcString(IfcId) + "= IFCCREWRESOURCETYPE(";
// GlobalId goes first, at the position the caller strips off before passing data to the parser.
values += global::ImportIO.ToIfcString(GlobalId) + ",";
values += ImportIO.ToIfcString(this.OwnerHistory) + ",";
// Name, Description, ApplicableOccurrence, Identification, LongDescription and ResourceType are
// written with SelectToIfcString, which also receives Database. OwnerHistory, the two lists and
// BaseQuantity use the plain ToIfcString.
values += ImportIO.SelectToIfcString(this.Name, Database) + ",";
values += ImportIO.SelectToIfcString(this.Description, Database) + ",";
values += ImportIO.SelectToIfcString(this.ApplicableOccurrence, Database) + ",";
values += ImportIO.ToIfcString(this.HasPropertySets) + ",";
values += ImportIO.SelectToIfcString(this.Identification, Database) + ",";
values += ImportIO.SelectToIfcString(this.LongDescription, Database) + ",";
values += ImportIO.SelectToIfcString(this.ResourceType, Database) + ",";
values += ImportIO.ToIfcString(this.BaseCosts) + ",";
values += ImportIO.ToIfcString(this.BaseQuantity) + ",";
values += ImportIO.ToIfcString(this.PredefinedType) + ");";
return values;
        }

        /// <summary>
        /// PredefinedType is an enum and holds no id, so this class adds nothing to the references
        /// collected by the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each referenced id is remapped through map, and ids are copied with the same map.
        /// GlobalId and PredefinedType are copied unchanged. The public constructor recomputes the
        /// hash from the remapped ids and adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets = HasPropertySets.IfcIdCopy(map);
            var identification = Identification.IfcIdCopy(map);
            var longDescription = LongDescription.IfcIdCopy(map);
            var resourceType = ResourceType.IfcIdCopy(map);
            var baseCosts = BaseCosts.IfcIdCopy(map);
            var baseQuantity = BaseQuantity.IfcIdCopy(map);
new IfcCrewResourceType(other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, identification, longDescription, resourceType, baseCosts, baseQuantity, PredefinedType);
        }

        /// <summary>
        /// Identity fields are checked first and the attributes second. A null item, or an item of
        /// any other type, gives false.
        /// </summary>
        public override  bool SameData(IIfcBase? item)
        {
            if (item != null) {
                if (item is IfcCrewResourceType t) {
if (GlobalId == t.GlobalId) {
if (OwnerHistory == t.OwnerHistory) {
 return SameContent(t);
}
}
}
            }
            return false;
        }


        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory. HasPropertySets uses the
        /// EXPRESS set comparison and BaseCosts uses ContentEquals, matching AddExpressSet and Add
        /// in ComputeContentHash; keeping each pairing the same is what lets equal content give
        /// equal hashes.
        /// </summary>
        public override  bool SameContent(IIfcBase? item)
        {
            if (item != null) {
                if (item is IfcCrewResourceType t) {

if (Name == t.Name) {
if (Description == t.Description) {
if (ApplicableOccurrence == t.ApplicableOccurrence) {
if (HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets)) {
if (Identification == t.Identification) {
if (LongDescription == t.LongDescription) {
if (ResourceType == t.ResourceType) {
if (BaseCosts.ContentEquals(t.BaseCosts)) {
if (BaseQuantity == t.BaseQuantity) {
return PredefinedType == t.PredefinedType;
}
}
}
}
}
}
}
}
}

                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the attributes to a CRC32 in schema order. Changing this order changes every
        /// stored hash, so it must stay in step with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3
, Entry<IfcId> description_4
, Entry<IfcId> applicableOccurrence_5
, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
, Entry<IfcId> identification_7
, Entry<IfcId> longDescription_8
, Entry<IfcId> resourceType_9
, Entry<ReadOnlyCollection<IfcId>> baseCosts_10
, Entry<IfcId> baseQuantity_11
, Entry<IfcCrewResourceTypeEnum> predefinedType_12
		) {
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
ImportIO.Add(hash, description_4);
ImportIO.Add(hash, applicableOccurrence_5);
ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
ImportIO.Add(hash, identification_7);
ImportIO.Add(hash, longDescription_8);
ImportIO.Add(hash, resourceType_9);
ImportExtensions.Add(hash, baseCosts_10);
ImportIO.Add(hash, baseQuantity_11);
// The state byte is always hashed, but the enum byte is hashed only for DataEntry.Value. An unset
// PredefinedType therefore adds a single byte, whatever enum value it happens to carry.
hash.Add((byte)predefinedType_12.Data);
if (predefinedType_12.Data == DataEntry.Value) {
						hash.Add((byte)predefinedType_12.Value);
				}
			return hash.Inverse;
		}

        /// <summary>
        /// This entity does not attach itself as an add-on to any other id.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash, except that each reference is hashed by following it through
        /// Database via AddDeepHash. Two records that point at different but equal entities
        /// therefore hash alike. The attribute order must match DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
{ ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns); }

{ ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, Identification, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, LongDescription, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, ResourceType, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, BaseCosts, addOns); }

{ ImportDeepComparison.AddDeepHash(hash, Database, BaseQuantity, addOns); }

hash.Add((byte)PredefinedType.Data);
if (PredefinedType.Data == DataEntry.Value) {
						hash.Add((byte)PredefinedType.Value);
				}
// Looks up the ids attached to this record as add-ons; when addOns is null or has no entry for
// IfcId, null is passed on.
var addon = addOns != null && addOns.TryGetValue(IfcId, out var myAddons) ? myAddons : null;
// Add-ons are hashed as a set, so the order in which they were attached does not matter.
hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addon, addOns, true));
            return hash.Inverse; 
        }
        /// <summary>
        /// Walks the attributes in the same order as DeepHash and returns false at the first
        /// difference. Each side follows its references in its own Database, so the two records may
        /// belong to different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
if (item == null) { return false;}
if (!(item is IfcCrewResourceType t)) { return false;}


{ if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, ApplicableOccurrence, thisAddOns, t.Database, t.ApplicableOccurrence, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, HasPropertySets, thisAddOns, t.Database, t.HasPropertySets, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, Identification, thisAddOns, t.Database, t.Identification, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, LongDescription, thisAddOns, t.Database, t.LongDescription, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, ResourceType, thisAddOns, t.Database, t.ResourceType, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, BaseCosts, thisAddOns, t.Database, t.BaseCosts, itemAddOns)) { return false;} }

{ if (!ImportDeepComparison.DeepEquals(this.Database, BaseQuantity, thisAddOns, t.Database, t.BaseQuantity, itemAddOns)) { return false;} }

// PredefinedType holds no reference, so a direct Entry comparison is enough.
if (PredefinedType != t.PredefinedType) { return false;}

// Each side looks up its add-ons in its own dictionary by its own IfcId, because the two records
// can carry different ids.
var addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var myAddon) ? myAddon : null;
var titemAddon = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var titemAddon_1) ? titemAddon_1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addon, thisAddOns, t.Database, titemAddon, itemAddOns, true);
        }
    }
}
