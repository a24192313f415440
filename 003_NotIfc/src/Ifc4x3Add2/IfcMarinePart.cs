/*
 * Holds one marine facility part record in an IfcDatabase: eleven attribute entries plus an id,
 * with the predefined type added on top of what the base class stores. The public constructor
 * computes a CRC32 content hash before the base is built, then registers the object with its
 * database. Objects come into being three ways, all through that constructor: Spawn allocates a
 * fresh id, TryMarinePartFromIfcString builds one from parsed attribute strings, and AddCopyTo
 * rebuilds one in another database with remapped ids. ToString writes the attributes back in the
 * same order they are parsed, while SameContent, ComputeContentHash, DeepHash and DeepEquals all
 * cover the same content attributes.
 */
using System;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Part of an marine facility.
    /// </summary>
    public sealed class IfcMarinePart : IfcFacilityPart
    {
        /// <summary>
        /// Holds an enum rather than an id, so AddCopyTo copies it unchanged and ReferencedIfcIds
        /// adds nothing for it.
        /// </summary>
        public readonly Entry<IfcMarinePartTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcMarinePart; }

        /// <summary>
        /// Hashes only name through predefined type; globalId and ownerHistory are left out, so two
        /// parts with equal content but different guids get the same hash. Because this constructor
        /// registers the object, every caller (Spawn, parsing, AddCopyTo) adds to the database it
        /// passes.
        /// </summary>
        public IfcMarinePart(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcMarinePartTypeEnum> predefinedType_11) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11)) { 
            // Runs only after the chained constructor has set every field, including
            // PredefinedType, so the object is complete when the database first sees it.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register; it is reached only through the public
        /// constructor.
        /// </summary>
        private IfcMarinePart(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcMarinePartTypeEnum> predefinedType_11, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, contentHash)
        {
            this.PredefinedType = predefinedType_11;
        }

        /// <summary>
        /// Gives the new part the id one past the database's current maximum, so a maximum of 41
        /// yields 42. A guid that already has an id makes it throw; unlike IfcMaterial.Spawn, it
        /// never reuses an object with equal content.
        /// </summary>
        public static IfcMarinePart Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcMarinePartTypeEnum> predefinedType_11)
        { 
            // The guid check is evaluated first, so a duplicate guid throws before any id is
            // allocated or any object is registered.
            return db.GetIfcIdForGuid(globalId_1) != null ? throw new Exception("IfcMarinePart.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcMarinePart(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11);
        }

        /// <summary>
        /// Index 0 of data is the global id the caller has already parsed into globalId_1, so
        /// attribute k is read from data[k-1] starting at index 1. On a parse failure it logs the
        /// entity id and raw text, clears success and substitutes a Null entry. It then carries on,
        /// so one pass reports every bad attribute.
        /// </summary>
        public static (bool, IfcBase) TryMarinePartFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            // globalId_1 already parsed
            bool success = true;
            string s;
            // An index past the end of data reads as "$". With data holding only the guid (Count
            // 1), Count < 2 holds, and owner history and every later attribute are parsed from "$"
            // instead of throwing.
            s = data.Count < 2 ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // A Null entry with IfcId.Null keeps the constructor and later hashing working on
                // a defined value after a failed parse.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 3 ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 4 ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 5 ? "$" : data[4];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 6 ? "$" : data[5];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 7 ? "$" : data[6];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 8 ? "$" : data[7];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count < 9 ? "$" : data[8];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementCompositionEnum> compositionType_9)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + s);
                // Enum-valued attributes fall back to the enum's NULL member instead of
                // IfcId.Null.
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            s = data.Count < 10 ? "$" : data[9];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcFacilityUsageEnum> usageType_10)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcFacilityUsageEnum> from " + s);
                usageType_10 = new Entry<IfcFacilityUsageEnum>(DataEntry.Null, IfcFacilityUsageEnum.NULL);
            }
            s = data.Count < 11 ? "$" : data[10];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcMarinePartTypeEnum> predefinedType_11)) { 
                success = false; 
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarinePart " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMarinePartTypeEnum> from " + s);
                predefinedType_11 = new Entry<IfcMarinePartTypeEnum>(DataEntry.Null, IfcMarinePartTypeEnum.NULL);
            }
            // The object is built and registered even when success is false; the flag only tells
            // the caller that at least one attribute was replaced by a Null entry.
            return (success, new IfcMarinePart(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, usageType_10, predefinedType_11));
        }

        public override string ToString()
        {
            // Emits the attributes in parse order, so the output can be read back by
            // TryMarinePartFromIfcString. Name, Description, ObjectType and LongName go through
            // SelectToIfcString with the database, while the others use their own ToIfcString.
            return IfcId.ToIfcString() + "= IFCMARINEPART(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + CompositionType.ToIfcString() + "," + UsageType.ToIfcString() + "," + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType holds no id, so the base's references are the full set.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Remaps this object's id and every id-valued entry through map into the other database.
        /// GlobalId, CompositionType, UsageType and PredefinedType are passed unchanged, so the
        /// copy keeps the source's guid. The new object registers itself in other through the
        /// public constructor and is not returned.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> longName_8 = LongName.IfcIdCopy(map);
            new IfcMarinePart(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, UsageType, PredefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: guid and owner history must also match, which are exactly the
        /// two attributes the content hash leaves out.
        /// </summary>
        public override bool SameData(IIfcBase item) 
        { return item is IfcMarinePart ifcItem && GlobalId == ifcItem.GlobalId && OwnerHistory == ifcItem.OwnerHistory && SameContent(ifcItem); }

        /// <summary>
        /// Compares entries with ==, so id-valued attributes match only when they hold equal ids,
        /// not when the objects they point to merely look alike; DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item) 
        { return item is IfcMarinePart ifcItem && Name == ifcItem.Name && Description == ifcItem.Description && ObjectType == ifcItem.ObjectType && ObjectPlacement == ifcItem.ObjectPlacement && Representation == ifcItem.Representation && LongName == ifcItem.LongName && CompositionType == ifcItem.CompositionType && UsageType == ifcItem.UsageType && PredefinedType == ifcItem.PredefinedType; }

        /// <summary>
        /// Covers the same attributes SameContent compares, so any two objects that are SameContent
        /// get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, Entry<IfcMarinePartTypeEnum> predefinedType_11)
        {
            Obtevia.Crc32 crc32 = new();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, longName_8);
            // The Data state byte is always added, but the value byte only when Data is Value, so
            // unset entries hash on their state alone whatever Value holds.
            crc32.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value) { crc32.Add((byte)(compositionType_9.Value)); }
            crc32.Add((byte)usageType_10.Data);
            if (usageType_10.Data == DataEntry.Value) { crc32.Add((byte)(usageType_10.Value)); }
            crc32.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value) { crc32.Add((byte)(predefinedType_11.Value)); }
            return crc32.Inverse;
        }

		/// <summary>
		/// An empty result means this entity is not listed as an add-on to any other object.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return []; }

		/// <summary>
		/// Id-valued attributes are hashed through AddDeepHash with the database, so referenced
		/// objects feed in by their content rather than their id numbers. Enum attributes are
		/// hashed as in ComputeContentHash. callAsAddOn is not read here.
		/// </summary>
		public override System.UInt32 DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn)
		{ 
			Obtevia.Crc32 crc32 = new();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, LongName, addOns);
			crc32.Add((byte)CompositionType.Data);
			if (CompositionType.Data == DataEntry.Value)
			{ 
				crc32.Add((byte)CompositionType.Value); 
			}
			crc32.Add((byte)UsageType.Data);
			if (UsageType.Data == DataEntry.Value)
			{ 
				crc32.Add((byte)UsageType.Value); 
			}
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{ 
				crc32.Add((byte)PredefinedType.Value); 
			}
			// The add-on list is null when addOns is null or has no entry for this id; both cases
			// reach DeepHashExpressSet the same way.
			var thisExpressSet = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? thisList) ? thisList : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisExpressSet, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks attributes in the same order DeepHash hashes them and returns false at the first
		/// mismatch. An item that is not an IfcMarinePart, including null, is never equal.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns, IIfcBase? item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item is IfcMarinePart _other)
			{ 
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, _other.Database, _other.Name, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, _other.Database, _other.Description, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, _other.Database, _other.ObjectType, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, _other.Database, _other.ObjectPlacement, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, _other.Database, _other.Representation, itemAddOns))
				{ 
					return false; 
				}
				if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, _other.Database, _other.LongName, itemAddOns))
				{ 
					return false; 
				}
				// Enum entries carry no references, so a direct comparison is enough here.
				if (CompositionType != _other.CompositionType)
				{ 
					return false; 
				}
				if (UsageType != _other.UsageType)
				{ 
					return false; 
				}
				if (PredefinedType != _other.PredefinedType)
				{ 
					return false; 
				}
				// Each side's add-on list is looked up by that object's own id in its own
				// dictionary, since the two objects may sit in different databases with different
				// ids.
				var thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? thisList) ? thisList : null;
				var otherExpressSet = itemAddOns != null && itemAddOns.TryGetValue(_other.IfcId, out System.Collections.Generic.List<IfcId>? otherlist) ? otherlist : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, _other.Database, otherExpressSet, itemAddOns, true);
			}
			else
			{ 
				return false; 
			}
		}

		}
}
