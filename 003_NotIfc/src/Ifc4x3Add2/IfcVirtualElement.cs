/*
 * Represents one virtual element record in an IfcDatabase, with the same cycle as its sibling
 * entity classes: construction with a precomputed content hash and registration, parsing from
 * split STEP strings, STEP output, cross-database copying, and shallow and deep comparison and
 * hashing. Spawn and the parser both end in the public constructor, which hashes Name through
 * PredefinedType and then calls AddToDatabase. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals cover the same seven attributes in the same order. Because of this, equal content
 * gives equal hashes, and a change to one must be made in all four.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// This entity defines a virtual element as part of the product structure. A virtual element does not interact with any other element at all.
    /// EXAMPLE Examples are a bounding box or point-less connectivity elements.
    /// 
    /// Supertype: IfcElement
    /// 
    /// http://www.buildingsmart-tech.org/ifc/IFC4x3/rc1/html/schema/ifcfurnishingelement/lexical/ifcvirtualelement.htm
    /// </summary>
    public sealed class IfcVirtualElement : IfcElement {
        /// <summary>
        /// Gives the concrete class identifier used to tell entities apart without a type test.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcVirtualElement; }

        /// <summary>
        /// The one attribute added over IfcElement, an enum entry that holds no id.
        /// </summary>
        public readonly Entry<IfcVirtualElementTypeEnum> PredefinedType;

        /// <summary>
        /// The content hash is computed before the base constructor runs and passed into it.
        /// Registration comes after every field is set.
        /// </summary>
        public IfcVirtualElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVirtualElementTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}

        /// <summary>
        /// Sets the fields without registering the object; registration is left to the public
        /// constructor.
        /// </summary>
        private IfcVirtualElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVirtualElementTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            PredefinedType = predefinedType_9;
        }

		/// <summary>
		/// Builds a new element with id MaxIfcId()+1 and throws if the global id is already in db.
		/// </summary>
		public static IfcVirtualElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVirtualElementTypeEnum> predefinedType_9) {
			// The duplicate check comes first, so a rejected call allocates nothing.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcVirtualElement.Spawn : database already contains guid "+globalId_1.IfcGuid);
			return new IfcVirtualElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads positions 1 to 8 of data; position 0 is skipped because the global id is passed in
		/// already parsed. The flag turns false on the first failed attribute, but parsing
		/// continues through all of them.
		/// </summary>
		public static (bool, IfcBase) TryVirtualElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			bool valid = true;
			// A missing position reads as "$". For example, a list of four strings makes positions
			// 4 to 8 all "$".
			var partIndex = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> ownerHistory_2)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				// On a failure the method logs a warning and substitutes a Null entry, so the
				// element can still be built.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> name_3)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> description_4)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> objectType_5)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> objectPlacement_6)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> representation_7)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcId> tag_8)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + partIndex);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			partIndex = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(partIndex, out Entry<IfcVirtualElementTypeEnum> predefinedType_9)) {
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum> from " + partIndex);
				// The enum falls back to the Null marker with the enum's NULL member.
				predefinedType_9 = new Entry<IfcVirtualElementTypeEnum>(DataEntry.Null, IfcVirtualElementTypeEnum.NULL);
			}
			// Even an invalid result has already been added to database by the public constructor.
			return (valid, new IfcVirtualElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Writes one STEP line in schema order. Name, Description, ObjectType and Tag are written
		/// with SelectToIfcString against the database; ObjectPlacement, Representation and the
		/// enum are written directly.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(this.IfcId) + "= IFCVIRTUALELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) +
					"," + ImportIO.SelectToIfcString(Description, Database) +
					"," + ImportIO.SelectToIfcString(ObjectType, Database) +
					"," + ImportIO.ToIfcString(ObjectPlacement) +
					"," + ImportIO.ToIfcString(Representation) +
					"," + ImportIO.SelectToIfcString(Tag, Database) +
					"," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds nothing to the base's references, since PredefinedType holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this entity's id and every id-valued attribute through map, then builds the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var copiedId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			// GlobalId and PredefinedType are kept as they are, and the constructor registers the
			// copy in other.
			new IfcVirtualElement(other, copiedId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

        /// <summary>
        /// Requires the same global id and owner history on top of equal content.
        /// </summary>
        public override bool SameData(IIfcBase item) {
			if(item is null) return false;
			if(!(item is IfcVirtualElement entNotIfc)) return false;
			if(GlobalId != entNotIfc.GlobalId) return false;
			if(OwnerHistory != entNotIfc.OwnerHistory) return false;
			return SameContent(entNotIfc);
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, matching the inputs of ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item is null) return false;
			if(!(item is IfcVirtualElement entNotIfc)) return false;
			if(Name != entNotIfc.Name) return false;
			if(Description != entNotIfc.Description) return false;
			if(ObjectType != entNotIfc.ObjectType) return false;
			if(ObjectPlacement != entNotIfc.ObjectPlacement) return false;
			if(Representation != entNotIfc.Representation) return false;
			if(Tag != entNotIfc.Tag) return false;
			if(PredefinedType != entNotIfc.PredefinedType) return false;
			return true;
		}

        /// <summary>
        /// CRC32 over the content attributes in fixed order; changing the order changes every hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVirtualElementTypeEnum> predefinedType_9) {
            var b = new Obtevia.Crc32();
            b.Add(name_3);
            b.Add(description_4);
            b.Add(objectType_5);
            b.Add(objectPlacement_6);
            b.Add(representation_7);
            b.Add(tag_8);
             // The marker byte goes in always, the value byte only when present, so all Null
             // entries hash the same.
             b.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) {
				b.Add((byte)predefinedType_9.Value);
			}
			return b.Inverse;
		}

        /// <summary>
        /// Empty: this element is registered as an add-on to no other entity.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows each reference into the database so that the hash reflects referenced content
        /// rather than raw ids, then appends a hash of this element's add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var A = new Obtevia.Crc32();
			A.AddDeepHash(Database, Name, addOns);
			A.AddDeepHash(Database, Description, addOns);
			A.AddDeepHash(Database, ObjectType, addOns);
			A.AddDeepHash(Database, ObjectPlacement, addOns);
			A.AddDeepHash(Database, Representation, addOns);
			A.AddDeepHash(Database, Tag, addOns);
             A.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) {
				A.Add((byte)PredefinedType.Value);
			}
			// The result is null when there is no dictionary or no entry for this id.
			var ownAddOns = addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> _list) ? _list : null;
			A.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
			return A.Inverse;
		}

		/// <summary>
		/// Deep comparison across two databases, field by field and then add-on lists. It stops at
		/// the first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcVirtualElement entNotIfc)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, entNotIfc.Database, entNotIfc.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, entNotIfc.Database, entNotIfc.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, entNotIfc.Database, entNotIfc.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, entNotIfc.Database, entNotIfc.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, entNotIfc.Database, entNotIfc.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, entNotIfc.Database, entNotIfc.Tag, itemAddOns)) return false;
			// A direct comparison suffices for the enum attribute.
			if(PredefinedType != entNotIfc.PredefinedType) return false;
			var ownAddOns = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> _list) ? _list : null;
			var itemOwnAddOns = itemAddOns is object && itemAddOns.TryGetValue(entNotIfc.IfcId, out List<IfcId> _itemList) ? _itemList : null;
			// The add-on lists are looked up per side under each side's own id, since the two
			// databases number entities independently.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, entNotIfc.Database, itemOwnAddOns, itemAddOns, true);
		}
	}
}
