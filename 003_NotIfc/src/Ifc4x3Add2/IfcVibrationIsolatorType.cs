/*
 * Represents one vibration isolator type record in an IfcDatabase and handles parsing it from
 * split STEP attribute strings, writing it back as a STEP line, copying it into another database,
 * and comparing or hashing it. Both public entry points, Spawn and
 * TryVibrationIsolatorTypeFromIfcString, end in the public constructor. That constructor computes
 * a content hash from the non-identity attributes, hands it to the base, and then registers the
 * object with the database. SameContent, ComputeContentHash, DeepHash and DeepEquals all treat the
 * same eight attributes alike. Because of this, equal content gives equal hashes, and a change to
 * one of these methods must be made in the others too.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// In IFC, a vibration isolator type defines the characteristics of a common type (or style) of vibration isolator. A vibration isolator type may 
    /// assign a type, identify the specific predefined type, provide a type description, and optionally assign a tag element to each of its occurrences.
    /// 
    /// The vibration isolator type is supported by property sets (of type IfcPropertySet) for type level properties that are common to all occurrences. 
    /// The property set definitions are grouped within the type instance through the HasPropertySets attribute.
    /// 
    /// Different overall shape representations for any occurrences of the type can be assigned through the use of the RepresentationMaps attribute of 
    /// this entity.
    /// 
    /// Supertype: IfcElementComponentType
    /// 
    /// http://www.buildingsmart-tech.org/ifc/IFC4x3/rc1/html/schema/ifcproductextension/lexical/ifcvibrationisolatortype.htm
    /// </summary>
    public sealed class IfcVibrationIsolatorType : IfcElementComponentType {
        /// <summary>
        /// Reports this entity's class identifier so code holding an IfcBase can tell the concrete
        /// type without a type test.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcVibrationIsolatorType; }

        /// <summary>
        /// The only attribute this class adds to its base; it holds an enum value rather than an
        /// IfcId, so it never refers to another entity.
        /// </summary>
        public readonly Entry<IfcVibrationIsolatorTypeEnum> PredefinedType;

        /// <summary>
        /// The hash is computed in the constructor chain, before the base constructor runs, because
        /// the base receives it as an argument. AddToDatabase runs last, after PredefinedType is
        /// set, so the database only ever sees a fully built object.
        /// </summary>
        public IfcVibrationIsolatorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			AddToDatabase();
		}

        /// <summary>
        /// Stores the precomputed hash through the base and sets PredefinedType. It does not
        /// register the object; only the public constructor does that.
        /// </summary>
        private IfcVibrationIsolatorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }

		/// <summary>
		/// Creates a new entity with a fresh id in db and refuses a global id that the database
		/// already holds.
		/// </summary>
		public static IfcVibrationIsolatorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10) {
			// Checks for a duplicate before any id is taken, so a rejected call leaves the
			// database unchanged.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcVibrationIsolatorType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// The new id is one past the current maximum, for example 42 when MaxIfcId returns 41.
			return new IfcVibrationIsolatorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses positions 1 to 9 of data into the attributes. Position 0 is not read here,
		/// because the global id arrives already parsed as globalId_1. The returned flag is false
		/// if any attribute failed to parse.
		/// </summary>
		public static (bool, IfcBase) TryVibrationIsolatorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			bool valid = true;
			// Positions beyond the end of data are read as "$", so a short list does not cause an
			// index error. For example, with six strings, positions 6 to 9 are all read as "$".
			var partIndex = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> ownerHistory_2)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				// On a parse failure the method logs a warning, clears the flag and substitutes a
				// Null entry so that parsing can go on with the remaining attributes.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> name_3)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> description_4)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> applicableOccurrence_5)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + partIndex);
				// Collection attributes fall back to a Null entry wrapping the shared empty id
				// collection rather than a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			partIndex = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + partIndex);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			partIndex = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> tag_8)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> elementType_9)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVibrationIsolatorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum> from " + partIndex);
				// The enum fallback pairs the Null marker with the enum's own NULL member.
				predefinedType_10 = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL);
			}
			// The object is built even when valid is false, and through the public constructor it
			// is already added to database before the caller sees the flag.
			return (valid, new IfcVibrationIsolatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the entity as one STEP data line with its attributes in schema order. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
		/// the database, while the remaining attributes are written directly.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(this.IfcId) + "= IFCVIBRATIONISOLATORTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) +
					"," + ImportIO.SelectToIfcString(Description, Database) +
					"," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) +
					"," + ImportIO.ToIfcString(HasPropertySets) +
					"," + ImportIO.ToIfcString(RepresentationMaps) +
					"," + ImportIO.SelectToIfcString(Tag, Database) +
					"," + ImportIO.SelectToIfcString(ElementType, Database) +
					"," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns only the base's references, since the one attribute added here is an enum and
        /// holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this entity in other, with its own id and every id-valued attribute translated
		/// through map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var copiedId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			// GlobalId and PredefinedType carry over unchanged. The object is not stored in a
			// variable because the public constructor registers it in other.
			new IfcVibrationIsolatorType(other, copiedId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

        /// <summary>
        /// Full equality: identity attributes first, then the shared content check. Anything that
        /// is not an IfcVibrationIsolatorType compares unequal.
        /// </summary>
        public override bool SameData(IIfcBase item) {
			if(item is null) return false;
			if(!(item is IfcVibrationIsolatorType entNotIfc)) return false;
			if(GlobalId != entNotIfc.GlobalId) return false;
			if(OwnerHistory != entNotIfc.OwnerHistory) return false;
			return SameContent(entNotIfc);
		}

		/// <summary>
		/// Compares the content attributes but not GlobalId or OwnerHistory, so two records with
		/// different global ids can still match here. These are exactly the inputs of
		/// ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item is null) return false;
			if(!(item is IfcVibrationIsolatorType entNotIfc)) return false;
			if(Name != entNotIfc.Name) return false;
			if(Description != entNotIfc.Description) return false;
			if(ApplicableOccurrence != entNotIfc.ApplicableOccurrence) return false;
			// HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses plain
			// ContentEquals. The hash methods make the same split, and the two must stay paired.
			if(!HasPropertySets.ContentEqualsExpressSet(entNotIfc.HasPropertySets)) return false;
			if(!RepresentationMaps.ContentEquals(entNotIfc.RepresentationMaps)) return false;
			if(Tag != entNotIfc.Tag) return false;
			if(ElementType != entNotIfc.ElementType) return false;
			if(PredefinedType != entNotIfc.PredefinedType) return false;
			return true;
		}

        
        /// <summary>
        /// Folds the content attributes into a CRC32 in a fixed order. Reordering the Add calls
        /// changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVibrationIsolatorTypeEnum> predefinedType_10) {
            var b = new Obtevia.Crc32();
            b.Add(name_3);
            b.Add(description_4);
            b.Add(applicableOccurrence_5);
            b.AddExpressSet(hasPropertySets_6);
            b.Add(representationMaps_7);
            b.Add(tag_8);
            b.Add(elementType_9);
             // The presence marker is always hashed, but the enum value only when present. As a
             // result, every Null entry hashes alike whatever value it happens to carry.
             b.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value) {
				b.Add((byte)predefinedType_10.Value);
			}
			// The builder's Inverse gives the final hash.
			return b.Inverse;
		}

        /// <summary>
        /// Returns no ids, meaning this entity attaches itself as an add-on to no other entity.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like the content hash, but each referenced entity is hashed through the database, so two
        /// records pointing at equal but differently numbered entities hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var A = new Obtevia.Crc32();
			A.AddDeepHash(Database, Name, addOns);
			A.AddDeepHash(Database, Description, addOns);
			A.AddDeepHash(Database, ApplicableOccurrence, addOns);
			A.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			A.AddDeepHash(Database, RepresentationMaps, addOns);
			A.AddDeepHash(Database, Tag, addOns);
			A.AddDeepHash(Database, ElementType, addOns);
             A.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				A.Add((byte)PredefinedType.Value);
			}
			// Looks up the add-ons registered under this entity's id. The result is null when the
			// dictionary is null or has no entry for this id.
			var ownAddOns = addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> _list) ? _list : null;
			// Hashes the add-on list with the set-style helper and mixes the result in last.
			A.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
			return A.Inverse;
		}

		/// <summary>
		/// Compares attribute by attribute across two databases, following references, and then
		/// compares each side's add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcVibrationIsolatorType entNotIfc)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, entNotIfc.Database, entNotIfc.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, entNotIfc.Database, entNotIfc.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, entNotIfc.Database, entNotIfc.ApplicableOccurrence, itemAddOns)) return false;
			if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, entNotIfc.Database, entNotIfc.HasPropertySets, itemAddOns)) return false;
			if(!Database.DeepEquals(RepresentationMaps, thisAddOns, entNotIfc.Database, entNotIfc.RepresentationMaps, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, entNotIfc.Database, entNotIfc.Tag, itemAddOns)) return false;
			if(!Database.DeepEquals(ElementType, thisAddOns, entNotIfc.Database, entNotIfc.ElementType, itemAddOns)) return false;
			// The enum holds no reference, so direct comparison is enough here.
			if(PredefinedType != entNotIfc.PredefinedType) return false;
			var ownAddOns = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> _list) ? _list : null;
			var itemOwnAddOns = itemAddOns is object && itemAddOns.TryGetValue(entNotIfc.IfcId, out List<IfcId> _itemList) ? _itemList : null;
			// Each side's add-ons are looked up in its own dictionary under its own id, because
			// ids in the two databases need not match.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, entNotIfc.Database, itemOwnAddOns, itemAddOns, true);
		}
	}
}
