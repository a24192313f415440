/*
 * Holds one tendon entity as read-only Entry attributes inside an IfcDatabase, and moves it
 * between text, databases and comparisons. Instances come from the public constructor, which
 * computes a content hash and registers the object, or from Spawn, TryTendonFromIfcString,
 * UpdateWithGeometry and AddCopyTo, which all go through that constructor. ToString writes the
 * attributes back in the same positional order that TryTendonFromIfcString reads. SpawnDeepCopyTo
 * copies the entity and everything it references into another database, reusing an equal target
 * entity when one exists. ComputeContentHash and SameContent cover the same fifteen attributes,
 * while DeepHash and DeepEquals follow references into each object's own database and also include
 * add-on entities.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;


#pragma warning disable // disable all warnings in this generated file

namespace NotIfc.Ifc4 {
	/// <summary>Name=[IfcTendon] Supertype=[IfcReinforcingElement]</summary>
	public sealed class IfcTendon : IfcReinforcingElement {
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value, and a parse failure stores
		/// DataEntry.Null with IfcTendonTypeEnum.NULL. These fields are assigned only in the
		/// private constructor, so any change produces a new instance, as UpdateWithGeometry does.
		/// </summary>
		public readonly Entry<IfcTendonTypeEnum> PredefinedType;
		/// <summary>
		/// The six numeric attributes that follow share one rule: a failed parse stores a
		/// DataEntry.Null state with a value of 0d, so the state has to be checked before the
		/// number is read.
		/// </summary>
		public readonly Entry<double> NominalDiameter;
		public readonly Entry<double> CrossSectionArea;
		public readonly Entry<double> TensionForce;
		public readonly Entry<double> PreStress;
		public readonly Entry<double> FrictionCoefficient;
		public readonly Entry<double> AnchorageSlip;
		public readonly Entry<double> MinCurvatureRadius;

		/// <summary>
		/// Reports the class identifier for this type, which the base class and database can use to
		/// tell tendons apart from other reinforcing elements.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcTendon;

		/// <summary>
		/// Chains to the private constructor with a hash built from every attribute except GlobalId
		/// and OwnerHistory, then registers the object, so every caller of this overload gets an
		/// object that is already in the database.
		/// </summary>
		public IfcTendon(
		IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) : 
		this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17)) {
			// Runs only after the chained constructor has assigned all fields, so the database
			// receives a fully populated object whose content hash matches its fields.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed content hash and does not register the object. SpawnDeepCopyTo
		/// relies on this to build an unregistered probe with a null database, and to create a
		/// target object that it registers itself.
		/// </summary>
		private IfcTendon(
		IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17, uint contentHash) : 
		base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash) {
			this.PredefinedType = predefinedType_10;
			this.NominalDiameter = nominalDiameter_11;
			this.CrossSectionArea = crossSectionArea_12;
			this.TensionForce = tensionForce_13;
			this.PreStress = preStress_14;
			this.FrictionCoefficient = frictionCoefficient_15;
			this.AnchorageSlip = anchorageSlip_16;
			this.MinCurvatureRadius = minCurvatureRadius_17;
		}

		/// <summary>
		/// Throws a plain Exception when the guid is already known to the database. Otherwise the
		/// new id is one above the current maximum, for example 41 gives 42, and the public
		/// constructor registers the object.
		/// </summary>
		public static IfcTendon Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) { if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcTendon.Spawn : database already contains guid "+ globalId_1.IfcGuid); return new IfcTendon(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17); }

		/// <summary>
		/// Reads the attribute strings by position. Index 0 belongs to GlobalId, which arrives
		/// already parsed as globalId_1. A missing position is treated as "$", the unset marker of
		/// IFC's text format. Each parse failure logs an error, sets success to false and
		/// substitutes a Null entry, so an object is still built.
		/// </summary>
		public static (bool,IfcBase) TryTendonFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			string stringSource;
			bool success = true;
			// With data.Count equal to 1, only the guid is present, so this and every later
			// attribute falls back to "$". With a Count of 10, indices 10 to 16 fall back instead.
			stringSource = data.Count > 1 ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 2 ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 3 ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 4 ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 5 ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> objectPlacement_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 6 ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> representation_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 7 ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 8 ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcId> steelGrade_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringSource); steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			stringSource = data.Count > 9 ? data[9] : "$";
			// Unlike the id-reference attributes above, the enum fallback uses
			// IfcTendonTypeEnum.NULL as the stored value next to the Null state.
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<IfcTendonTypeEnum> predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTendonTypeEnum> from " + stringSource); predefinedType_10 = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL); }
			stringSource = data.Count > 10 ? data[10] : "$";
			// For this and the remaining doubles, a failure keeps 0d only as a placeholder behind
			// a DataEntry.Null state.
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> nominalDiameter_11)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 11 ? data[11] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> crossSectionArea_12)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 12 ? data[12] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> tensionForce_13)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); tensionForce_13 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 13 ? data[13] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> preStress_14)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); preStress_14 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 14 ? data[14] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> frictionCoefficient_15)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); frictionCoefficient_15 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 15 ? data[15] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> anchorageSlip_16)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); anchorageSlip_16 = new Entry<double>(DataEntry.Null, 0d); }
			stringSource = data.Count > 16 ? data[16] : "$";
			if(!ImportIO.TryFromIfcString(stringSource, out Entry<double> minCurvatureRadius_17)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTendon " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stringSource); minCurvatureRadius_17 = new Entry<double>(DataEntry.Null, 0d); }
			// Goes through the public constructor, so the object is added to the database even
			// when success is false. Callers must check the flag rather than the returned object.
			return (success,new IfcTendon(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17));
		}

		/// <summary>
		/// Writes the attributes in the order TryTendonFromIfcString reads them, so data[n]
		/// corresponds to the n-th value here. Name, Description, ObjectType, Tag and SteelGrade
		/// are written through SelectToIfcString with the database. OwnerHistory, ObjectPlacement,
		/// Representation and the plain values use ToIfcString alone.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCTENDON(" + global::ImportIO.ToIfcString(GlobalId) + ","+ ImportIO.ToIfcString(OwnerHistory) + ","+ ImportIO.SelectToIfcString(Name, Database) + ","+ ImportIO.SelectToIfcString(Description, Database) + ","+ ImportIO.SelectToIfcString(ObjectType, Database) + ","+ ImportIO.ToIfcString(ObjectPlacement) + ","+ ImportIO.ToIfcString(Representation) + ","+ ImportIO.SelectToIfcString(Tag, Database) + ","+ ImportIO.SelectToIfcString(SteelGrade, Database) + ","+ ImportIO.ToIfcString(PredefinedType) + ","+ ImportIO.ToIfcString(NominalDiameter) + ","+ ImportIO.ToIfcString(CrossSectionArea) + ","+ ImportIO.ToIfcString(TensionForce) + ","+ ImportIO.ToIfcString(PreStress) + ","+ ImportIO.ToIfcString(FrictionCoefficient) + ","+ ImportIO.ToIfcString(AnchorageSlip) + ","+ ImportIO.ToIfcString(MinCurvatureRadius) + ");";

		/// <summary>
		/// Returns a new instance with the same IfcId and GlobalId but with the placement and
		/// representation replaced. A null id becomes a Null-state entry, and any other id becomes
		/// a Value-state entry. Because the public constructor is used, the content hash is
		/// recomputed and AddToDatabase is called again. The placement is passed before the
		/// representation, which is the reverse of this method's parameter order.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcTendon(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), this.Tag, this.SteelGrade, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius);

		/// <summary>
		/// The tendon-specific attributes are enums and doubles, so there is nothing to add to the
		/// references the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>generation of the optimized code</summary>
		/// <param name="map">Key:IfcId in this, Value: IfcId in other; if IfcId is new in other .. no entry</param>
		/// <param name="other">the target database that we wish to copy to</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Each reference, and the entity's own id, is translated through map into the ids of
			// the other database. GlobalId and the plain values are copied unchanged. The public
			// constructor then registers the copy in other.
			IfcId id_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> steelGrade_9 = SteelGrade.IfcIdCopy(map);
			new IfcTendon(other, id_1, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius);
		}

		/// <summary>generation of the optimized code</summary>
		/// <param name="map">Key:IfcId in this, Value: IfcId in other; if IfcId is new in other .. no entry</param>
		/// <param name="thisAddOns">Key:IfcId in this, Value: list of depending IfcId in this</param>
		/// <param name="target">the target database that we wish to copy to</param>
		/// <param name="targetAddOns">Key:IfcId in target, Value: list of depending IfcId in target</param>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// The map check makes the copy run at most once per source entity for a given map, so
			// repeated or cyclic visits return without doing anything.
			if (!map.ContainsKey(this.IfcId)) {
				// Referenced entities are copied first, depth-first, so their target ids are known
				// before the hash and the new object are built from them.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_7 = Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> steelGrade_9 = SteelGrade.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				// The source guid is kept unless the target already uses it, in which case the
				// target spawns a fresh guid.
				QGuid globalId_1 = target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
				// The hash is built from the target-side references, so it can be compared with
				// hashes of entities that already live in the target.
				uint contentHash_18 = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius);
				// The probe is built with the private constructor, a null database and IfcId.Null,
				// so it is never registered. It only serves to ask the target for existing
				// candidate ids.
				IEnumerable<IfcId> sameGuid = target.ExistingIfcId(new IfcTendon(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius, contentHash_18));
				// Candidates are checked in ascending id order, so when several match, the lowest
				// id is reused every time.
				if (sameGuid != null) foreach (IfcId id1 in sameGuid.OrderBy(x => x.Id)) {
					IfcTendon item2 = (IfcTendon)target.GetObject(id1);
					// This compares the source entity, with its own add-ons, against the target
					// candidate. A match maps the source id to the existing one and returns
					// without creating anything or copying add-ons.
					if (DeepEquals(thisAddOns, item2, targetAddOns, false)) {
						map.Add(this.IfcId, id1);
						return;
					}
				}
				// If no candidate matched, the new object gets an id one above the target's
				// maximum and reuses the hash already computed instead of computing it again.
				IfcTendon targetValue = new IfcTendon(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius, contentHash_18);
				// Registration is explicit here because the private constructor does not register
				// the object.
				targetValue.AddToDatabase();
				// The mapping is recorded before the add-ons are copied, so an add-on that refers
				// back to this entity finds its target id in map.
				map.Add(this.IfcId, targetValue.IfcId);
				// Add-ons are the dependent entities listed under this id in thisAddOns. Ids that
				// do not resolve to an object in the source database are skipped, and each
				// remaining add-on is hooked onto the new target id.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOn_0) && addOn_0 != null)
					foreach (IfcBase item in addOn_0.Select(id => Database.GetObject(id)).Where(x => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetValue.IfcId);
			}
		}

		/// <summary>generation of the optimized code</summary>
		/// <param name="map">Key:IfcId in this, Value: IfcId in other; if IfcId is new in other .. no entry</param>
		/// <param name="thisAddOns">Key:IfcId in this, Value: list of depending IfcId in this</param>
		/// <param name="target">the target database that we wish to copy to</param>
		/// <param name="targetAddOns">Key:IfcId in target, Value: list of depending IfcId in target</param>
		/// <param name="hookId">IfcId in target of the entity to hook up into</param>
		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId) {
		}

		/// <summary>generation of the optimized code</summary>
		/// <param name="item">compare this IfcObject</param>
		/// <returns>true if this and item have the same data</returns>
		public override bool SameData(IIfcBase item) {
			// Identity check: on top of SameContent, GlobalId and OwnerHistory must also match,
			// which are the two attributes the content hash leaves out.
			if (item == null) return false;
			IfcTendon item2 = item as IfcTendon;
			if (item2 == null) return false;
			// Compares the guids directly, so two tendons with identical content but different
			// guids are reported as different.
			if (GlobalId != item2.GlobalId) return false;
			if (OwnerHistory != item2.OwnerHistory) return false;
			return SameContent(item);
		}

		/// <summary>generation of the optimized code</summary>
		/// <param name="item">compare this IfcObject</param>
		/// <returns>true if this and item have the same data</returns>
		public override bool SameContent(IIfcBase item) {
			// Compares references by their stored ids, not by the entities they point to. Two
			// tendons that reference equal but distinct entities therefore differ here, while
			// DeepEquals may treat them as equal.
			if (item == null) return false;
			IfcTendon item2 = item as IfcTendon;
			if (item2 == null) return false;
			// The first mismatch returns false, so the order of these checks only affects speed,
			// not the result.
			if (Name != item2.Name) return false;
			if (Description != item2.Description) return false;
			if (ObjectType != item2.ObjectType) return false;
			if (ObjectPlacement != item2.ObjectPlacement) return false;
			if (Representation != item2.Representation) return false;
			if (Tag != item2.Tag) return false;
			if (SteelGrade != item2.SteelGrade) return false;
			if (PredefinedType != item2.PredefinedType) return false;
			if (NominalDiameter != item2.NominalDiameter) return false;
			if (CrossSectionArea != item2.CrossSectionArea) return false;
			if (TensionForce != item2.TensionForce) return false;
			if (PreStress != item2.PreStress) return false;
			if (FrictionCoefficient != item2.FrictionCoefficient) return false;
			if (AnchorageSlip != item2.AnchorageSlip) return false;
			if (MinCurvatureRadius != item2.MinCurvatureRadius) return false;
			return true;
		}

		/// <summary>generation of the optimized code</summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) {
			// Covers the same fifteen attributes in the same order as SameContent, so objects that
			// SameContent treats as equal get equal hashes. Because GlobalId and OwnerHistory are
			// left out, copies with new guids can still hash alike.
			Crc32 res = new Crc32();
			ImportIO.Add(res, name_3);
			ImportIO.Add(res, description_4);
			ImportIO.Add(res, objectType_5);
			ImportIO.Add(res, objectPlacement_6);
			ImportIO.Add(res, representation_7);
			ImportIO.Add(res, tag_8);
			ImportIO.Add(res, steelGrade_9);
			// The enum is hashed as its state byte, followed by its value byte only when the state
			// is Value. A Null entry therefore hashes the same whatever value it holds.
			res.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) res.Add((byte)predefinedType_10.Value);
			ImportIO.Add(res, nominalDiameter_11);
			ImportIO.Add(res, crossSectionArea_12);
			ImportIO.Add(res, tensionForce_13);
			ImportIO.Add(res, preStress_14);
			ImportIO.Add(res, frictionCoefficient_15);
			ImportIO.Add(res, anchorageSlip_16);
			ImportIO.Add(res, minCurvatureRadius_17);
			// The Inverse of the accumulator is what is returned and stored as the content hash
			// passed to the private constructor.
			return res.Inverse;
		}

		/// <summary>generation of the optimized code</summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through AddDeepHash with this
		/// object's database and add-ons, so the result depends on the referenced entities rather
		/// than their id numbers. The callAsAddOn argument is not used here.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 res = new Crc32();
			res.AddDeepHash(this.Database, this.Name, addOns);
			res.AddDeepHash(this.Database, this.Description, addOns);
			res.AddDeepHash(this.Database, this.ObjectType, addOns);
			res.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
			res.AddDeepHash(this.Database, this.Representation, addOns);
			res.AddDeepHash(this.Database, this.Tag, addOns);
			res.AddDeepHash(this.Database, this.SteelGrade, addOns);
			// The enum is hashed the same way as in ComputeContentHash: the state byte first, and
			// the value byte only when the state is Value.
			res.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value) res.Add((byte)this.PredefinedType.Value);
			ImportIO.Add(res, this.NominalDiameter);
			ImportIO.Add(res, this.CrossSectionArea);
			ImportIO.Add(res, this.TensionForce);
			ImportIO.Add(res, this.PreStress);
			ImportIO.Add(res, this.FrictionCoefficient);
			ImportIO.Add(res, this.AnchorageSlip);
			ImportIO.Add(res, this.MinCurvatureRadius);
			List<IfcId> childHashes;
			// Looks up this entity's add-on list. The list is null when addOns is null or has no
			// entry for this id.
			childHashes = addOns != null && addOns.TryGetValue(this.IfcId, out childHashes) ? childHashes : null;
			// The add-on set is hashed with its flag set to true and mixed in after the
			// attributes, so two tendons with equal attributes but different add-ons normally hash
			// differently.
			res.Add(this.Database.DeepHashExpressSet(childHashes, addOns, true));
			return res.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. References are compared across the two objects' own databases and
		/// add-on maps, so their ids may differ, while enums and doubles are compared directly. The
		/// add-on sets are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			IfcTendon item2 = item as IfcTendon;
			if (item2 == null) return false;
			// Each side resolves its reference in its own database with its own add-on map, which
			// is what lets a source entity match a target entity during SpawnDeepCopyTo.
			if (!this.Database.DeepEquals(this.Name, thisAddOns, item2.Database, item2.Name, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Description, thisAddOns, item2.Database, item2.Description, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, item2.Database, item2.ObjectPlacement, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Representation, thisAddOns, item2.Database, item2.Representation, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Tag, thisAddOns, item2.Database, item2.Tag, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.SteelGrade, thisAddOns, item2.Database, item2.SteelGrade, itemAddOns)) return false;
			// The values from here on hold no references, so they are compared as Entry values,
			// with both the state and the value taking part in the comparison.
			if (this.PredefinedType != item2.PredefinedType) return false;
			if (this.NominalDiameter != item2.NominalDiameter) return false;
			if (this.CrossSectionArea != item2.CrossSectionArea) return false;
			if (this.TensionForce != item2.TensionForce) return false;
			if (this.PreStress != item2.PreStress) return false;
			if (this.FrictionCoefficient != item2.FrictionCoefficient) return false;
			if (this.AnchorageSlip != item2.AnchorageSlip) return false;
			if (this.MinCurvatureRadius != item2.MinCurvatureRadius) return false;
			List<IfcId> thisChildItems;
			// As in DeepHash, a missing map or a missing entry yields a null add-on list for that
			// side, and each side is looked up under its own IfcId.
			thisChildItems = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisChildItems) ? thisChildItems : null;
			List<IfcId> itemChildItems;
			itemChildItems = itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out itemChildItems) ? itemChildItems : null;
			return this.Database.DeepEqualsExpressSet(thisChildItems, thisAddOns, item2.Database, itemChildItems, itemAddOns, true);
		}

	} // class
} // namespace
