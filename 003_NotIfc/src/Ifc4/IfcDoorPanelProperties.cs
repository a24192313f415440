/*
 * Represents one door panel property set as an entity in an IfcDatabase, and covers its whole
 * lifecycle: building it with a precomputed content hash, parsing it from STEP attribute strings,
 * writing it back as a STEP line, and copying it into another database. Every constructor path
 * goes through the private constructor, which stores the fields. The public constructor also
 * registers the object, while SpawnDeepCopyTo builds unregistered probes and copies and registers
 * them explicitly. Equality works at two levels. SameData and SameContent compare stored ids,
 * while DeepHash and DeepEquals follow referenced entities and add-on lists, possibly across two
 * databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed class IfcDoorPanelProperties : IfcPreDefinedPropertySet {
		/// <summary>
		/// Each attribute is an Entry pairing a DataEntry state with a value. Only when Data is
		/// DataEntry.Value is Value meaningful; parse failures store DataEntry.Null with a
		/// placeholder value.
		/// </summary>
		public readonly Entry<double> PanelDepth;
		public readonly Entry<IfcDoorPanelOperationEnum> PanelOperation;
		public readonly Entry<double> PanelWidth;
		public readonly Entry<IfcDoorPanelPositionEnum> PanelPosition;
		/// <summary>
		/// Reference to another entity by id. It is the only attribute of this subclass that
		/// ReferencedIfcIds reports and that copying remaps or spawns.
		/// </summary>
		public readonly Entry<IfcId> ShapeAspectStyle;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcDoorPanelProperties;
		}

		/// <summary>
		/// The hash is computed from the arguments before the chained constructor runs.
		/// AddToDatabase in this body runs only after the fields are assigned, so registration sees
		/// a fully built object.
		/// </summary>
		public IfcDoorPanelProperties(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<double> panelDepth_5,
			Entry<IfcDoorPanelOperationEnum> panelOperation_6,
			Entry<double> panelWidth_7,
			Entry<IfcDoorPanelPositionEnum> panelPosition_8,
			Entry<IfcId> shapeAspectStyle_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo relies on that to build a throwaway probe
		/// with a null database, and to add the real copy itself.
		/// </summary>
		private IfcDoorPanelProperties(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<double> panelDepth_5,
			Entry<IfcDoorPanelOperationEnum> panelOperation_6,
			Entry<double> panelWidth_7,
			Entry<IfcDoorPanelPositionEnum> panelPosition_8,
			Entry<IfcId> shapeAspectStyle_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			PanelDepth = panelDepth_5;
			PanelOperation = panelOperation_6;
			PanelWidth = panelWidth_7;
			PanelPosition = panelPosition_8;
			ShapeAspectStyle = shapeAspectStyle_9;
		}

		/// <summary>
		/// Fails if the guid is already present. Otherwise it takes the next id after the current
		/// maximum, e.g. max 41 gives 42, and the public constructor registers the new object.
		/// </summary>
		public static IfcDoorPanelProperties Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<double> panelDepth_5,
			Entry<IfcDoorPanelOperationEnum> panelOperation_6,
			Entry<double> panelWidth_7,
			Entry<IfcDoorPanelPositionEnum> panelPosition_8,
			Entry<IfcId> shapeAspectStyle_9) {
			if (db.GetIfcIdForGuid(globalId_1) != null) {
				throw new Exception("IfcDoorPanelProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcDoorPanelProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, panelDepth_5, panelOperation_6, panelWidth_7, panelPosition_8, shapeAspectStyle_9);
		}

		/// <summary>
		/// Maps data[1]..data[8] in order to owner history, name, description, depth, operation,
		/// width, position and shape aspect style; data[0] is not read. A bad field does not stop
		/// parsing: it is logged, replaced by a null entry and clears r, and the remaining fields
		/// are still parsed.
		/// </summary>
		public static (bool, IfcBase) TryDoorPanelPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string s = "";
            bool r;
            r = true;
            // A missing trailing attribute reads as "$", the STEP marker for an omitted value.
            // With only 5 items in data, indices 5 to 8 all become "$".
            s = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ifcId;
            if (!ImportIO.TryFromIfcString(s, out ifcId))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The null placeholder lets the object still be constructed even though this field
                // failed.
                ifcId = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> ifcId2;
            if (!ImportIO.TryFromIfcString(s, out ifcId2))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ifcId2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> ifcId3;
            if (!ImportIO.TryFromIfcString(s, out ifcId3))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ifcId3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            Entry<double> db4;
            if (!ImportIO.TryFromIfcString(s, out db4))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                db4 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = data.Count > 5 ? data[5] : "$";
            Entry<IfcDoorPanelOperationEnum> entry;
            if (!ImportIO.TryFromIfcString(s, out entry))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorPanelOperationEnum> from " + s);
                entry = new Entry<IfcDoorPanelOperationEnum>(DataEntry.Null, IfcDoorPanelOperationEnum.NULL);
            }
            s = data.Count > 6 ? data[6] : "$";
            Entry<double> db6;
            if (!ImportIO.TryFromIfcString(s, out db6))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                db6 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = data.Count > 7 ? data[7] : "$";
            Entry<IfcDoorPanelPositionEnum> entry2;
            if (!ImportIO.TryFromIfcString(s, out entry2))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorPanelPositionEnum> from " + s);
                entry2 = new Entry<IfcDoorPanelPositionEnum>(DataEntry.Null, IfcDoorPanelPositionEnum.NULL);
            }
            s = data.Count > 8 ? data[8] : "$";
            Entry<IfcId> ifcId4;
            if (!ImportIO.TryFromIfcString(s, out ifcId4))
            {
                r = false;
                Messages.Handle(Messages.Type.Error, "IfcDoorPanelProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ifcId4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The object is built and registered even when r is false; only the flag tells the
            // caller that some field was replaced.
            return (r, new IfcDoorPanelProperties(database, id, globalId_1, ifcId, ifcId2, ifcId3, db4, entry, db6, entry2, ifcId4));
		}

		public override string ToString() {
            // Writes attributes in the same order the parser reads them, with the global id first.
            // Name and Description go through SelectToIfcString with the database, unlike the
            // other attributes.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCDOORPANELPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(PanelDepth) + "," + ImportIO.ToIfcString(PanelOperation) + "," + ImportIO.ToIfcString(PanelWidth) + "," + ImportIO.ToIfcString(PanelPosition) + "," + ImportIO.ToIfcString(ShapeAspectStyle) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var entry in base.ReferencedIfcIds()) {
				yield return entry;
			}
			// An unset reference and a set but null id are both skipped, so only real targets are
			// reported.
			if (ShapeAspectStyle.Data == DataEntry.Value) {
				var id = ShapeAspectStyle.Value;
				if (!id.IsNull) {
					yield return ShapeAspectStyle.Value;
				}
			}
		}

		/// <summary>
		/// Looks up this object's id and each reference in map. Scalar and enum values and the
		/// GlobalId are kept as they are. The public constructor registers the result in other, so
		/// nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId thisIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> shapeAspectStyle_9 = ImportExtensions.IfcIdCopy(ShapeAspectStyle, map);
			new IfcDoorPanelProperties(other, thisIfcId, GlobalId, ownerHistory_2, name_3, description_4, PanelDepth, PanelOperation, PanelWidth, PanelPosition, shapeAspectStyle_9);
		}

		/// <summary>
		/// map doubles as the visited set, so an object already copied is not copied again.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(this.IfcId)) {
				// References are spawned first so that their target ids exist before the content
				// hash and the duplicate search use them.
				var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				var name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				var description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				var shapeAspectStyle_9 = ImportExtensions.IfcIdSpawn(ShapeAspectStyle, Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original guid unless the target already uses it, in which case a fresh
				// guid is generated.
				var guId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var contentHash = ComputeContentHash(name_3, description_4, PanelDepth, PanelOperation, PanelWidth, PanelPosition, shapeAspectStyle_9);
				// The probe has a null database and is never registered; it only lets the target
				// look up candidates with matching content.
				var existingIfcIds = target.ExistingIfcId(new IfcDoorPanelProperties(null, NotIfc.IfcId.Null, guId, ownerHistory_2, name_3, description_4, PanelDepth, PanelOperation, PanelWidth, PanelPosition, shapeAspectStyle_9, contentHash));
				if (existingIfcIds != null) {
					// Candidates are tried in ascending id order, so the lowest-id deep match is
					// reused and no new object is created.
					foreach (var hit in existingIfcIds.OrderBy(x => x.Id)) {
						var hitObject = (IfcDoorPanelProperties)target.GetObject(hit);
						if (DeepEquals(thisAddOns, hitObject, targetAddOns, false)) {
							map.Add(this.IfcId, hit);
							return;
						}
					}
				}
				// The new object takes the next free id and is added explicitly, because the
				// private constructor does not register it.
				var copy = new IfcDoorPanelProperties(target, new IfcId(target.MaxIfcId() + 1), guId, ownerHistory_2, name_3, description_4, PanelDepth, PanelOperation, PanelWidth, PanelPosition, shapeAspectStyle_9, contentHash);
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so lookups of this object
				// during that step resolve to the copy.
				map.Add(this.IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns)) {
					if (addOns != null) {
						// Add-on ids that no longer resolve to an object in the source database
						// are skipped.
						foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// This type does nothing when spawned as an add-on, consistent with AddOnTo returning no
		/// hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}

		/// <summary>
		/// Adds the identity fields GlobalId and OwnerHistory to the content comparison.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item != null) {
				var asOfDoorPanelProperties = item as IfcDoorPanelProperties;
				if (asOfDoorPanelProperties != null) {
					if (GlobalId == asOfDoorPanelProperties.GlobalId && OwnerHistory == asOfDoorPanelProperties.OwnerHistory) {
						return SameContent(asOfDoorPanelProperties);
					}
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item) {
			if (item != null) {
				var asOfDoorPanelProperties = item as IfcDoorPanelProperties;
				if (asOfDoorPanelProperties != null) {
					// Compares referenced entities by id only, not by their content. GlobalId and
					// OwnerHistory are deliberately excluded, so two copies with different guids
					// still match.
					if (Name == asOfDoorPanelProperties.Name && Description == asOfDoorPanelProperties.Description && PanelDepth == asOfDoorPanelProperties.PanelDepth && PanelOperation == asOfDoorPanelProperties.PanelOperation && PanelWidth == asOfDoorPanelProperties.PanelWidth && PanelPosition == asOfDoorPanelProperties.PanelPosition) {
						return ShapeAspectStyle == asOfDoorPanelProperties.ShapeAspectStyle;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Covers the same attributes as SameContent, so objects with equal content get equal
		/// hashes. Each enum adds its state byte, and adds its value byte only when it holds a
		/// value. Two unset entries therefore hash alike whatever placeholder they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> panelDepth_5, Entry<IfcDoorPanelOperationEnum> panelOperation_6, Entry<double> panelWidth_7, Entry<IfcDoorPanelPositionEnum> panelPosition_8, Entry<IfcId> shapeAspectStyle_9) {
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, panelDepth_5);
			crc32.Add((byte)panelOperation_6.Data);
			if (panelOperation_6.Data == DataEntry.Value) {
				crc32.Add((byte)panelOperation_6.Value);
			}
			ImportIO.Add(crc32, panelWidth_7);
			crc32.Add((byte)panelPosition_8.Data);
			if (panelPosition_8.Data == DataEntry.Value) {
				crc32.Add((byte)panelPosition_8.Value);
			}
			ImportIO.Add(crc32, shapeAspectStyle_9);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Same layout as ComputeContentHash, but referenced entities contribute their own deep
		/// hash instead of their id. The hash then includes this object's add-on set, looked up by
		/// IfcId; with no entry, a null list is passed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportIO.Add(crc32, PanelDepth);
			crc32.Add((byte)PanelOperation.Data);
			if (PanelOperation.Data == DataEntry.Value) {
				crc32.Add((byte)PanelOperation.Value);
			}
			ImportIO.Add(crc32, PanelWidth);
			crc32.Add((byte)PanelPosition.Data);
			if (PanelPosition.Data == DataEntry.Value) {
				crc32.Add((byte)PanelPosition.Value);
			}
			ImportDeepComparison.AddDeepHash(crc32, Database, ShapeAspectStyle, addOns);
			List<IfcId> list;
			List<IfcId> thisAddOns = (addOns != null) && addOns.TryGetValue(IfcId, out list) ? list : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Checks the fields in the same order as DeepHash and returns false at the first
		/// difference. References are compared deeply across the two databases, while scalars and
		/// enums are compared with ==. The last check compares the two objects' add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			IfcDoorPanelProperties item2 = item as IfcDoorPanelProperties;
			if (item2 == null) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns)) {
				return false;
			}
			if (PanelDepth != item2.PanelDepth) {
				return false;
			}
			if (PanelOperation != item2.PanelOperation) {
				return false;
			}
			if (PanelWidth != item2.PanelWidth) {
				return false;
			}
			if (PanelPosition != item2.PanelPosition) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, item2.Database, item2.ShapeAspectStyle, itemAddOns)) {
				return false;
			}
			List<IfcId> list;
			// Each side's add-on list is looked up by that object's own id; a missing dictionary
			// or a missing key gives null.
			List<IfcId> thisAddOns2 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out list) ? list : null;
			List<IfcId> list2;
			List<IfcId> itemAddOns2 = (itemAddOns != null) && itemAddOns.TryGetValue(item2.IfcId, out list2) ? list2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, item2.Database, itemAddOns2, itemAddOns, true);
		}

	}
}
