/*
 * Holds one property-set record in an IfcDatabase: an operation type, a panel position, a frame
 * depth and thickness, and a reference to a style object. New records come from Spawn, from
 * parsing a list of field strings, or from copying into another database. The public constructor
 * works out a content hash and registers the object, while the private one only assigns fields.
 * Equality has three levels: SameData checks guid and owner history and then content, SameContent
 * compares fields by value, and DeepEquals and DeepHash follow references across databases and
 * include the add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed class IfcPermeableCoveringProperties : IfcPreDefinedPropertySet {
		public override IfcClassId ClassId() { return IfcClassId.IfcPermeableCoveringProperties; }
		/// <summary>
		/// Each Entry carries a DataEntry state next to its value; the parser stores DataEntry.Null
		/// with a fallback value when a field cannot be read.
		/// </summary>
		public readonly Entry<IfcPermeableCoveringOperationEnum> OperationType;
		public readonly Entry<IfcWindowPanelPositionEnum> PanelPosition;
		public readonly Entry<double> FrameDepth;
		public readonly Entry<double> FrameThickness;
		public readonly Entry<IfcId> ShapeAspectStyle;

		/// <summary>
		/// The content hash covers only the fields after guid and owner history, the same set that
		/// SameContent compares. The object is then added to the database, so every object built
		/// here is registered, including those from the parser and AddCopyTo.
		/// </summary>
		public IfcPermeableCoveringProperties(IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcPermeableCoveringOperationEnum> operationType_5,
		Entry<IfcWindowPanelPositionEnum> panelPosition_6,
		Entry<double> frameDepth_7,
		Entry<double> frameThickness_8,
		Entry<IfcId> shapeAspectStyle_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9, ComputeContentHash(name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9)) {
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo uses it for an unregistered probe with a
		/// null database, and for the new object it registers on its own.
		/// </summary>
		private IfcPermeableCoveringProperties(IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcPermeableCoveringOperationEnum> operationType_5,
		Entry<IfcWindowPanelPositionEnum> panelPosition_6,
		Entry<double> frameDepth_7,
		Entry<double> frameThickness_8,
		Entry<IfcId> shapeAspectStyle_9,
		uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
			OperationType = operationType_5;
			PanelPosition = panelPosition_6;
			FrameDepth = frameDepth_7;
			FrameThickness = frameThickness_8;
			ShapeAspectStyle = shapeAspectStyle_9;
		}

		/// <summary>
		/// Fails with an exception if the guid is already in the database; otherwise it takes the
		/// next id, so a database whose highest id is 41 gives the new object id 42.
		/// </summary>
		public static IfcPermeableCoveringProperties Spawn(IfcDatabase db,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcPermeableCoveringOperationEnum> operationType_5,
		Entry<IfcWindowPanelPositionEnum> panelPosition_6,
		Entry<double> frameDepth_7,
		Entry<double> frameThickness_8,
		Entry<IfcId> shapeAspectStyle_9) {
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcPermeableCoveringProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcPermeableCoveringProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9);
		}

		/// <summary>
		/// Fields are read from positions 1 to 8 in the order ToString writes them; position 0 is
		/// not read here and the guid comes in separately. Each field that fails to parse logs an
		/// error, sets success to false and stores a Null entry. The object is still built and
		/// registered even on failure, so callers must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryPermeableCoveringPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool success = true;
			// A list too short for a position gives "$" for that field, so a list of 5 strings
			// leaves positions 5 to 8 (panel position through style) as "$".
			string arg = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(arg, out ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(arg, out name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(arg, out description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = (4 < data.Count) ? data[4] : "$";
			Entry<IfcPermeableCoveringOperationEnum> operationType_5;
			if (!ImportIO.TryFromIfcString(arg, out operationType_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPermeableCoveringOperationEnum> from " + arg);
				operationType_5 = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Null, IfcPermeableCoveringOperationEnum.NULL);
			}
			arg = (5 < data.Count) ? data[5] : "$";
			Entry<IfcWindowPanelPositionEnum> panelPosition_6;
			if (!ImportIO.TryFromIfcString(arg, out panelPosition_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcWindowPanelPositionEnum> from " + arg);
				panelPosition_6 = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
			}
			arg = (6 < data.Count) ? data[6] : "$";
			Entry<double> frameDepth_7;
			if (!ImportIO.TryFromIfcString(arg, out frameDepth_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + arg);
				frameDepth_7 = new Entry<double>(DataEntry.Null, 0.0);
			}
			arg = (7 < data.Count) ? data[7] : "$";
			Entry<double> frameThickness_8;
			if (!ImportIO.TryFromIfcString(arg, out frameThickness_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + arg);
				frameThickness_8 = new Entry<double>(DataEntry.Null, 0.0);
			}
			arg = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> shapeAspectStyle_9;
			if (!ImportIO.TryFromIfcString(arg, out shapeAspectStyle_9)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPermeableCoveringProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);
				shapeAspectStyle_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (success, new IfcPermeableCoveringProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, operationType_5, panelPosition_6, frameDepth_7, frameThickness_8, shapeAspectStyle_9));
		}
		/// <summary>
		/// Name and Description are written through SelectToIfcString with the database, while the
		/// other fields are written directly from their entries.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCPERMEABLECOVERINGPROPERTIES(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + OperationType.ToIfcString() + "," + PanelPosition.ToIfcString() + "," + FrameDepth.ToIfcString() + "," + FrameThickness.ToIfcString() + "," + ShapeAspectStyle.ToIfcString() + ");"; }
		/// <summary>
		/// Base references come first; the style id is added only when its entry holds a value and
		/// the id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if ((ShapeAspectStyle.Data == DataEntry.Value) && (ShapeAspectStyle.Value.IsNull == false))
				yield return ShapeAspectStyle.Value;
		}


		/// <summary>
		/// References, including this object's own id, are remapped through the map, and guid and
		/// value fields are kept. The public constructor registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var thisIfcIdCopy = IfcId.IfcIdCopy(map);
			var ownerHistory_2IfcIdCopy = OwnerHistory.IfcIdCopy(map);
			var name_3IfcIdCopy = Name.IfcIdCopy(map);
			var description_4IfcIdCopy = Description.IfcIdCopy(map);
			var shapeAspectStyle_9IfcIdCopy = ShapeAspectStyle.IfcIdCopy(map);
			new IfcPermeableCoveringProperties(other, thisIfcIdCopy, GlobalId, ownerHistory_2IfcIdCopy, name_3IfcIdCopy, description_4IfcIdCopy, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9IfcIdCopy);
		}

		/// <summary>
		/// Returns at once if this object is already mapped, so an object reached more than once is
		/// copied only once. Referenced objects are spawned first, so their ids in the target are
		/// known before the hash and the probe are built.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (map.ContainsKey(IfcId))
				return;
			var ownerHistory_2IfcIdSpawn = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3IfcIdSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4IfcIdSpawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var shapeAspectStyle_9IfcIdSpawn = ShapeAspectStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the guid unless the target already uses it, in which case the target supplies
			// a fresh one.
			var newGuid = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
			var newContentHash = ComputeContentHash(name_3IfcIdSpawn, description_4IfcIdSpawn, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9IfcIdSpawn);
			// ExistingIfcId is given the unregistered probe to find target objects that could hold
			// the same content.
			var deepCandidates = target.ExistingIfcId(new IfcPermeableCoveringProperties(null, IfcId.Null, newGuid, ownerHistory_2IfcIdSpawn, name_3IfcIdSpawn, description_4IfcIdSpawn, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9IfcIdSpawn, newContentHash));
			if (deepCandidates != null)
				foreach (var candidateId in deepCandidates.OrderBy(x => x.Id)) {
					var candidate = (IfcPermeableCoveringProperties)target.GetObject(candidateId);
					if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
						map.Add(IfcId, candidateId);
						return;
					}
				}
			// Takes the target's highest id plus one and then registers explicitly, because the
			// private constructor does not.
			var newObject = new IfcPermeableCoveringProperties(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_2IfcIdSpawn, name_3IfcIdSpawn, description_4IfcIdSpawn, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle_9IfcIdSpawn, newContentHash);
			newObject.AddToDatabase();
			map.Add(IfcId, newObject.IfcId);
			// Add-ons attached to this object are copied next, hooked to the new id; ids that
			// resolve to no object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var thisAddOnSet) && (thisAddOnSet != null))
				foreach (var addOn in thisAddOnSet.Select(id => Database.GetObject(id)).Where(x => (x != null)))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
		}

		/// <summary>
		/// Does nothing, so this type adds nothing when it is copied as an add-on; AddOnTo likewise
		/// reports no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}

		public override bool SameData(IIfcBase item) {
			if (item == null)
				return false;
			var castItem = item as IfcPermeableCoveringProperties;
			if (castItem == null)
				return false;
			if (GlobalId != castItem.GlobalId)
				return false;
			if (OwnerHistory != castItem.OwnerHistory)
				return false;
			return SameContent(castItem);
		}
		/// <summary>
		/// References are compared as raw ids and not followed; guid and owner history are left
		/// out, matching ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null)
				return false;
			var castItem = item as IfcPermeableCoveringProperties;
			if (castItem == null)
				return false;
			if (Name != castItem.Name)
				return false;
			if (Description != castItem.Description)
				return false;
			if (OperationType != castItem.OperationType)
				return false;
			if (PanelPosition != castItem.PanelPosition)
				return false;
			if (FrameDepth != castItem.FrameDepth)
				return false;
			if (FrameThickness != castItem.FrameThickness)
				return false;
			if (ShapeAspectStyle != castItem.ShapeAspectStyle)
				return false;
			return true;
		}

		/// <summary>
		/// Each enum is hashed as its state byte, plus the value byte only when the state is Value.
		/// Two Null entries therefore hash the same whatever fallback value they hold. The result
		/// is the CRC's Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPermeableCoveringOperationEnum> operationType_5, Entry<IfcWindowPanelPositionEnum> panelPosition_6, Entry<double> frameDepth_7, Entry<double> frameThickness_8, Entry<IfcId> shapeAspectStyle_9) {
			Crc32 newContentHash = new Crc32();
			newContentHash.Add(name_3);
			newContentHash.Add(description_4);
			newContentHash.Add((byte)operationType_5.Data);
			if (operationType_5.Data == DataEntry.Value)
				newContentHash.Add((byte)operationType_5.Value);
			newContentHash.Add((byte)panelPosition_6.Data);
			if (panelPosition_6.Data == DataEntry.Value)
				newContentHash.Add((byte)panelPosition_6.Value);
			newContentHash.Add(frameDepth_7);
			newContentHash.Add(frameThickness_8);
			newContentHash.Add(shapeAspectStyle_9);
			return newContentHash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Name, Description and the style are hashed through the objects they point to, not their
		/// ids, so the same structure in databases with different numbering can hash equally. The
		/// hash of this object's add-on set is added last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hc = new Crc32();
			ImportDeepComparison.AddDeepHash(hc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hc, Database, Description, addOns);
			hc.Add((byte)OperationType.Data);
			if (OperationType.Data == DataEntry.Value)
				hc.Add((byte)OperationType.Value);
			hc.Add((byte)PanelPosition.Data);
			if (PanelPosition.Data == DataEntry.Value)
				hc.Add((byte)PanelPosition.Value);
			hc.Add(FrameDepth);
			hc.Add(FrameThickness);
			ImportDeepComparison.AddDeepHash(hc, Database, ShapeAspectStyle, addOns);
			List<IfcId> myAddOn, otherAddOn;
			// With no add-on dictionary, or no entry for this id, a null set is hashed.
			myAddOn = ((addOns == null) || (addOns.TryGetValue(IfcId, out otherAddOn) == false)) ? null : otherAddOn;
			hc.Add(Database.DeepHashExpressSet(myAddOn, addOns, true));
			return hc.Inverse;
		}

		/// <summary>
		/// Checks the same fields as DeepHash: references are followed across the two databases,
		/// value fields are compared directly, and the two add-on sets must also match deeply.
		/// SpawnDeepCopyTo relies on this to pick an existing target object.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null)
				return false;
			var castItem = item as IfcPermeableCoveringProperties;
			if (castItem == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
				return false;
			if (OperationType != castItem.OperationType)
				return false;
			if (PanelPosition != castItem.PanelPosition)
				return false;
			if (FrameDepth != castItem.FrameDepth)
				return false;
			if (FrameThickness != castItem.FrameThickness)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, castItem.Database, castItem.ShapeAspectStyle, itemAddOns))
				return false;
			List<IfcId> myAddOn, otherAddOn;
			// As in DeepHash, a missing dictionary or entry gives a null set on either side.
			myAddOn = ((thisAddOns == null) || (thisAddOns.TryGetValue(IfcId, out otherAddOn) == false)) ? null : otherAddOn;
			List<IfcId> castItemAddOn, castItemOtherAddOn;
			castItemAddOn = ((itemAddOns == null) || (itemAddOns.TryGetValue(castItem.IfcId, out castItemOtherAddOn) == false)) ? null : castItemOtherAddOn;
			if (!Database.DeepEqualsExpressSet(myAddOn, thisAddOns, castItem.Database, castItemAddOn, itemAddOns, true))
				return false;
			return true;
		}
	}
}
