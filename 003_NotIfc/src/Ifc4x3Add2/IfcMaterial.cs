/*
 * Stores the most basic material: name, description and category entries, each holding an id that
 * GetName and the other getters resolve to a string through the database. Spawn first checks for
 * an equal material by content hash and reuses the one with the smallest id, while parsing and
 * AddCopyTo always create a new object. The three properties at the end scan the whole database
 * for representation and relationship entities whose entries point back to this material's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The most basic type of material.
    /// </summary>
    public sealed class IfcMaterial : IfcMaterialDefinition, IMaterial, IMaterialSelect
    {
        /// <summary>
        /// Each entry holds an id resolved through Database.GetString, not the text itself.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Category;

        public override IfcClassId ClassId() { return IfcClassId.IfcMaterial; }
        /// <summary>
        /// Returns null when the entry is not set to a value, so unset and null attributes look the
        /// same to callers.
        /// </summary>
        public string? GetName => Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value);
        public string? GetDescription => Description.Data != DataEntry.Value ? null : Database.GetString(Description.Value);
        public string? GetCategory => Category.Data != DataEntry.Value ? null : Database.GetString(Category.Value);

        /// <summary>
        /// Computes the content hash, builds the object and registers it, so every object made
        /// through this constructor lands in the given database.
        /// </summary>
        public IfcMaterial(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3)
            : this(database, id, name_1, description_2, category_3, ComputeContentHash(name_1, description_2, category_3)) { AddToDatabase(); }

        /// <summary>
        /// The base receives only the id and hash, because this entity has no global id or owner
        /// history.
        /// </summary>
        private IfcMaterial(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3, uint contentHash) 
            : base(database, id, contentHash) 
        { 
            Name = name_1; 
            Description = description_2; 
            Category = category_3;
        }

        /// <summary>
        /// Builds an unregistered probe with a null database and IfcId.Null only to ask
        /// ExistingIfcId for materials with equal content. When none exist, it creates one at the
        /// maximum id plus one.
        /// </summary>
        public static IfcMaterial Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, category_3);
            var same = db.ExistingIfcId(new IfcMaterial(null, IfcId.Null, name_1, description_2, category_3, contentHash));
            if (same != null)
            { return (IfcMaterial)db.GetObject(new IfcId(same.Select(x => x.Id).Min()))!; }
            else
            {
                var result = new IfcMaterial(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, category_3, contentHash);
                // Required because the private constructor does not register; without it the new
                // material would stay outside the database.
                result.AddToDatabase();
                return result;
            }
        }

        /// <summary>
        /// No guid is passed in, so data[0] already holds Name; indices beyond the list read as
        /// "$", as in the other entity parsers.
        /// </summary>
        public static (bool, IfcBase) TryMaterialFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, System.Collections.Generic.List<string> data)
        {
            // globalId_1 not available
            bool success = true;
            string s;
            s = data.Count < 1 ? "$" : data[0];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 2 ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> category_3)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                category_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Built through the public constructor, so it is registered even when parsing failed,
            // and no content check is made as Spawn does.
            return (success, new IfcMaterial(database, id, name_1, description_2, category_3));
        }

        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCMATERIAL(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(Category, Database) + ");";
        }

        /// <summary>
        /// Yields, lazily and in attribute order, each entry that is set to a value whose id is not
        /// null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            { var id = Name.Value; if (!id.IsNull) { yield return Name.Value; } }
            if (Description.Data == DataEntry.Value)
            { var id = Description.Value; if (!id.IsNull) { yield return Description.Value; } }
            if (Category.Data == DataEntry.Value)
            { var id = Category.Value; if (!id.IsNull) { yield return Category.Value; } }
        }

        /// <summary>
        /// All three entries are ids, so each is remapped through map; the copy is added to other
        /// without checking for an equal material there.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            Entry<IfcId> description_2 = Description.IfcIdCopy(map);
            Entry<IfcId> category_3 = Category.IfcIdCopy(map);
            new IfcMaterial(other, id, name_1, description_2, category_3);
        }

        /// <summary>
        /// With no guid or owner history to compare, data equality and content equality coincide.
        /// </summary>
        public override bool SameData(IIfcBase item) // content only
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item) 
        { return item is IfcMaterial ifcItem && Name == ifcItem.Name && Description == ifcItem.Description && Category == ifcItem.Category; }

        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3)
        {
            Obtevia.Crc32 crc32 = new();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            ImportIO.Add(crc32, category_3);
            return crc32.Inverse;
        }

		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return []; }

		/// <summary>
		/// Hashes referenced content through AddDeepHash, then the add-on list stored for this id,
		/// or null when there is none.
		/// </summary>
		public override System.UInt32 DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn)
		{ 
			Obtevia.Crc32 crc32 = new();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Category, addOns);
			var thisExpressSet = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? thisList) ? thisList : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisExpressSet, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns false at the first differing attribute, then compares both add-on lists, each
		/// looked up by its own object's id.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns, IIfcBase? item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item is IfcMaterial _other)
			{ 
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _other.Database, _other.Name, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _other.Database, _other.Description, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, _other.Database, _other.Category, itemAddOns))
				{ 
					return false; 
				}
				var thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? thisList) ? thisList : null;
				var otherExpressSet = itemAddOns != null && itemAddOns.TryGetValue(_other.IfcId, out System.Collections.Generic.List<IfcId>? otherlist) ? otherlist : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, _other.Database, otherExpressSet, itemAddOns, true);
			}
			else
			{ 
				return false; 
			}
		}

        /// <summary>
        /// Every enumeration scans all representation entities in the database, so its cost grows
        /// with the database size; it keeps those whose RepresentedMaterial is set to this id.
        /// </summary>
        public IEnumerable<NotIfc.Ifc4x3Add2.IfcMaterialDefinitionRepresentation> HasRepresentation => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialDefinitionRepresentation).Select(x => (IfcMaterialDefinitionRepresentation)x).Where(x => x.RepresentedMaterial.Data == DataEntry.Value && x.RepresentedMaterial.Value == this.IfcId);

        /// <summary>
        /// RelatedMaterials holds a collection, so it is null-checked before Contains is called.
        /// </summary>
        public IEnumerable<NotIfc.Ifc4x3Add2.IfcMaterialRelationship> IsRelatedWith => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialRelationship).Select(x => (IfcMaterialRelationship)x).Where(x => x.RelatedMaterials.Data == DataEntry.Value && x.RelatedMaterials.Value != null && x.RelatedMaterials.Value.Contains(this.IfcId));

        /// <summary>
        /// Matches relationships whose single RelatingMaterial entry is set to this id.
        /// </summary>
        public IEnumerable<NotIfc.Ifc4x3Add2.IfcMaterialRelationship> RelatesTo => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialRelationship).Select(x => (IfcMaterialRelationship)x).Where(x => x.RelatingMaterial.Data == DataEntry.Value && x.RelatingMaterial.Value == this.IfcId);
    }
}
