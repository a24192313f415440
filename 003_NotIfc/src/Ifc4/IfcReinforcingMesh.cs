/*
 * Holds one reinforcing-mesh record in an IfcDatabase, with eight Entry<double> measurements and a
 * predefined-type enum on top of the reference fields inherited from IfcReinforcingElement. The
 * public constructor computes a CRC32 content hash over every field except GlobalId and
 * OwnerHistory and registers the finished object through AddToDatabase. Spawn picks the next free
 * id, TryReinforcingMeshFromIfcString builds an instance from positional text fields, and ToString
 * writes the same fields back in that order. SpawnDeepCopyTo copies the object into another
 * database, translating references first and reusing an existing equal object when the content
 * hash and DeepEquals agree. SameData and SameContent compare stored values directly, while
 * DeepHash and DeepEquals follow references into their database and include attached add-ons.
 */
#pragma warning disable 0168
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
  /// <summary>
  /// All fields are readonly, so any change, such as new geometry, is made by constructing a new
  /// instance rather than mutating this one.
  /// </summary>
  public sealed class IfcReinforcingMesh : IfcReinforcingElement {
    /// <summary>
    /// Each Entry pairs a DataEntry flag with a value; after a failed parse the flag is Null and
    /// the value is 0, so readers must check the flag before trusting the number.
    /// </summary>
    public readonly Entry<double> MeshLength;
    public readonly Entry<double> MeshWidth;
    public readonly Entry<double> LongitudinalBarNominalDiameter;
    public readonly Entry<double> TransverseBarNominalDiameter;
    public readonly Entry<double> LongitudinalBarCrossSectionArea;
    public readonly Entry<double> TransverseBarCrossSectionArea;
    public readonly Entry<double> LongitudinalBarSpacing;
    public readonly Entry<double> TransverseBarSpacing;
    public readonly Entry<IfcReinforcingMeshTypeEnum> PredefinedType;
    /// <summary>
    /// Lets shared code identify the concrete entity kind without a type test.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcReinforcingMesh; }
    /// <summary>
    /// The content hash is an argument to the chained constructor, so it is computed from the
    /// parameters before any field is set; this constructor is also the one that registers the
    /// object, unlike the private one below.
    /// </summary>
    public IfcReinforcingMesh(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18)) {
      // Runs only after the private constructor has assigned every field, so the database never
      // sees a half-initialised object or a hash that disagrees with its fields.
      AddToDatabase();
    }
    /// <summary>
    /// Takes a precomputed hash and does not register the object, which lets callers build a probe
    /// for lookups (with a null database) or reuse a hash they already have before registering
    /// explicitly.
    /// </summary>
    private IfcReinforcingMesh(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash) {
      this.MeshLength = meshLength_10;
      this.MeshWidth = meshWidth_11;
      this.LongitudinalBarNominalDiameter = longitudinalBarNominalDiameter_12;
      this.TransverseBarNominalDiameter = transverseBarNominalDiameter_13;
      this.LongitudinalBarCrossSectionArea = longitudinalBarCrossSectionArea_14;
      this.TransverseBarCrossSectionArea = transverseBarCrossSectionArea_15;
      this.LongitudinalBarSpacing = longitudinalBarSpacing_16;
      this.TransverseBarSpacing = transverseBarSpacing_17;
      this.PredefinedType = predefinedType_18;
    }
    /// <summary>
    /// Creates a brand-new mesh in db; unlike the import path, the caller does not supply an id.
    /// </summary>
    public static IfcReinforcingMesh Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18) {
      // GUIDs must be unique per database, so a GUID that already maps to an id is rejected with
      // an exception instead of creating a second object.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcReinforcingMesh.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, e.g. with MaxIfcId() returning 41 the mesh
      // gets id 42; the public constructor then hashes and registers it.
      return new IfcReinforcingMesh(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18);
    }
    /// <summary>
    /// data holds the entity's attributes as strings by position; index 0 is not read here because
    /// GlobalId arrives already parsed, so indices 1 to 17 map to OwnerHistory through
    /// PredefinedType. Each field that fails to parse logs an error, gets a Null entry and clears
    /// the flag, and parsing continues so every bad field is reported in one pass.
    /// </summary>
    public static (bool, IfcBase) TryReinforcingMeshFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var flag = true;
      // A list shorter than the attribute count is tolerated: each missing trailing position is
      // read as "$", e.g. with data.Count of 10 the fields at indices 10 to 17 are all parsed from
      // "$".
      var ifcstr = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(ifcstr, out ownerHistory_2)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        // The Null fallback keeps the object constructible; the false flag returned at the end is
        // what tells the caller the record was damaged.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(ifcstr, out name_3)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(ifcstr, out description_4)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(ifcstr, out objectType_5)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (5 < data.Count) ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(ifcstr, out objectPlacement_6)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (6 < data.Count) ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(ifcstr, out representation_7)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(ifcstr, out tag_8)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcstr = (8 < data.Count) ? data[8] : "$";
      Entry<IfcId> steelGrade_9;
      if (!ImportIO.TryFromIfcString(ifcstr, out steelGrade_9)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstr);
        steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The measurement fields start here; their fallback is a Null entry holding 0d, the same
      // shape as the reference fallbacks above.
      ifcstr = (9 < data.Count) ? data[9] : "$";
      Entry<double> meshLength_10;
      if (!ImportIO.TryFromIfcString(ifcstr, out meshLength_10)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        meshLength_10 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (10 < data.Count) ? data[10] : "$";
      Entry<double> meshWidth_11;
      if (!ImportIO.TryFromIfcString(ifcstr, out meshWidth_11)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        meshWidth_11 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (11 < data.Count) ? data[11] : "$";
      Entry<double> longitudinalBarNominalDiameter_12;
      if (!ImportIO.TryFromIfcString(ifcstr, out longitudinalBarNominalDiameter_12)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        longitudinalBarNominalDiameter_12 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (12 < data.Count) ? data[12] : "$";
      Entry<double> transverseBarNominalDiameter_13;
      if (!ImportIO.TryFromIfcString(ifcstr, out transverseBarNominalDiameter_13)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        transverseBarNominalDiameter_13 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (13 < data.Count) ? data[13] : "$";
      Entry<double> longitudinalBarCrossSectionArea_14;
      if (!ImportIO.TryFromIfcString(ifcstr, out longitudinalBarCrossSectionArea_14)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        longitudinalBarCrossSectionArea_14 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (14 < data.Count) ? data[14] : "$";
      Entry<double> transverseBarCrossSectionArea_15;
      if (!ImportIO.TryFromIfcString(ifcstr, out transverseBarCrossSectionArea_15)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        transverseBarCrossSectionArea_15 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (15 < data.Count) ? data[15] : "$";
      Entry<double> longitudinalBarSpacing_16;
      if (!ImportIO.TryFromIfcString(ifcstr, out longitudinalBarSpacing_16)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        longitudinalBarSpacing_16 = new Entry<double>(DataEntry.Null, 0d);
      }
      ifcstr = (16 < data.Count) ? data[16] : "$";
      Entry<double> transverseBarSpacing_17;
      if (!ImportIO.TryFromIfcString(ifcstr, out transverseBarSpacing_17)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcstr);
        transverseBarSpacing_17 = new Entry<double>(DataEntry.Null, 0d);
      }
      // The enum fallback uses the NULL member together with a Null data flag.
      ifcstr = (17 < data.Count) ? data[17] : "$";
      Entry<IfcReinforcingMeshTypeEnum> predefinedType_18;
      if (!ImportIO.TryFromIfcString(ifcstr, out predefinedType_18)) {
        flag = false;
        Messages.Handle(Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcReinforcingMeshTypeEnum> from " + ifcstr);
        predefinedType_18 = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Null, IfcReinforcingMeshTypeEnum.NULL);
      }
      // The object is constructed, hashed and added to the database even when flag is false, so
      // callers that reject failed records must deal with an instance that is already registered.
      return (flag, new IfcReinforcingMesh(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18));
    }
    /// <summary>
    /// Writes the fields in the same order the parser reads them, so the output can be read back;
    /// Name, Description, ObjectType, Tag and SteelGrade go through SelectToIfcString with the
    /// database, because how they are written can depend on the object they refer to.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGMESH(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(SteelGrade, Database) + "," + ImportIO.ToIfcString(MeshLength) + "," + ImportIO.ToIfcString(MeshWidth) + "," + ImportIO.ToIfcString(LongitudinalBarNominalDiameter) + "," + ImportIO.ToIfcString(TransverseBarNominalDiameter) + "," + ImportIO.ToIfcString(LongitudinalBarCrossSectionArea) + "," + ImportIO.ToIfcString(TransverseBarCrossSectionArea) + "," + ImportIO.ToIfcString(LongitudinalBarSpacing) + "," + ImportIO.ToIfcString(TransverseBarSpacing) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }
    /// <summary>
    /// Replaces only the placement and representation, turning a null id into a Null entry and any
    /// other id into a Value entry; because it uses the public constructor, the result is rehashed
    /// and added to the database under this object's IfcId.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcReinforcingMesh(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), this.Tag, this.SteelGrade, this.MeshLength, this.MeshWidth, this.LongitudinalBarNominalDiameter, this.TransverseBarNominalDiameter, this.LongitudinalBarCrossSectionArea, this.TransverseBarCrossSectionArea, this.LongitudinalBarSpacing, this.TransverseBarSpacing, this.PredefinedType); }
    /// <summary>
    /// The mesh-specific fields are doubles and an enum, so the only references are those the base
    /// class already reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Every id-bearing field, the object's own id included, is translated through map, so map must
    /// already hold entries for them; GlobalId and the numeric and enum fields are carried over
    /// unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var ifcid_3 = this.IfcId.IfcIdCopy(map);
      var ownerHistory_4 = this.OwnerHistory.IfcIdCopy(map);
      var name_5 = this.Name.IfcIdCopy(map);
      var description_6 = this.Description.IfcIdCopy(map);
      var objectType_7 = this.ObjectType.IfcIdCopy(map);
      var objectPlacement_8 = this.ObjectPlacement.IfcIdCopy(map);
      var representation_9 = this.Representation.IfcIdCopy(map);
      var tag_10 = this.Tag.IfcIdCopy(map);
      var steelGrade_11 = this.SteelGrade.IfcIdCopy(map);
      // Constructing through the public constructor registers the copy in other, which is why the
      // result needs no further handling here.
      var o = new IfcReinforcingMesh(other, ifcid_3, this.GlobalId, ownerHistory_4, name_5, description_6, objectType_7, objectPlacement_8, representation_9, tag_10, steelGrade_11, this.MeshLength, this.MeshWidth, this.LongitudinalBarNominalDiameter, this.TransverseBarNominalDiameter, this.LongitudinalBarCrossSectionArea, this.TransverseBarCrossSectionArea, this.LongitudinalBarSpacing, this.TransverseBarSpacing, this.PredefinedType);
    }
    /// <summary>
    /// Copies this mesh and, recursively, everything it refers to into target, recording each
    /// source id to target id pair in map; an equal object already in target is reused instead of
    /// duplicated.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // An object reached through several references is copied only once; later visits find its id
      // in map and do nothing.
      if (!map.ContainsKey(this.IfcId)) {
        // References are spawned first so that their target ids are known before the hash and the
        // duplicate search below, which both depend on the translated ids.
        var ownerHistory_4 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var name_5 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var description_6 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var objectType_7 = this.ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var objectPlacement_8 = this.ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var representation_9 = this.Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var tag_10 = this.Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        var steelGrade_11 = this.SteelGrade.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
        // Keeps the original GUID unless target already uses it, in which case a fresh GUID is
        // generated so the uniqueness rule of Spawn still holds in target.
        var guid_t = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
        // Hashed over the translated references, so it is comparable with hashes of objects
        // already living in target.
        var hash = ComputeContentHash(name_5, description_6, objectType_7, objectPlacement_8, representation_9, tag_10, steelGrade_11, this.MeshLength, this.MeshWidth, this.LongitudinalBarNominalDiameter, this.TransverseBarNominalDiameter, this.LongitudinalBarCrossSectionArea, this.TransverseBarCrossSectionArea, this.LongitudinalBarSpacing, this.TransverseBarSpacing, this.PredefinedType);
        // The probe is built with the private constructor, a null database and a null id, so it is
        // never registered and only serves to find target objects with the same content hash.
        var existing = target.ExistingIfcId(new IfcReinforcingMesh(null, IfcId.Null, guid_t, ownerHistory_4, name_5, description_6, objectType_7, objectPlacement_8, representation_9, tag_10, steelGrade_11, this.MeshLength, this.MeshWidth, this.LongitudinalBarNominalDiameter, this.TransverseBarNominalDiameter, this.LongitudinalBarCrossSectionArea, this.TransverseBarCrossSectionArea, this.LongitudinalBarSpacing, this.TransverseBarSpacing, this.PredefinedType, hash));
        if (existing != null) {
          // Candidates are tried in ascending id order so that, when several match, the lowest id
          // is always the one reused.
          foreach (var ifcid in from x in existing orderby x.Id select x) {
            var candidate = (IfcReinforcingMesh)target.GetObject(ifcid);
            // A matching hash alone is not proof of equality, so each candidate is checked
            // structurally, add-ons included, before being reused.
            if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
              map.Add(this.IfcId, ifcid);
              return;
            }
          }
        }
        // No equal object was found, so a new one is created at target's next free id with the
        // hash already computed above.
        var t = new IfcReinforcingMesh(target, new IfcId(target.MaxIfcId() + 1), guid_t, ownerHistory_4, name_5, description_6, objectType_7, objectPlacement_8, representation_9, tag_10, steelGrade_11, this.MeshLength, this.MeshWidth, this.LongitudinalBarNominalDiameter, this.TransverseBarNominalDiameter, this.LongitudinalBarCrossSectionArea, this.TransverseBarCrossSectionArea, this.LongitudinalBarSpacing, this.TransverseBarSpacing, this.PredefinedType, hash);
        // Registered explicitly because the private constructor does not register.
        t.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so anything they resolve back to
        // this object finds its new id in map.
        map.Add(this.IfcId, t.IfcId);
        List<IfcId> addOns;
        // Objects attached to this one in the source are re-attached to the new copy, using its id
        // as the hook; ids that no longer resolve to an object are skipped.
        if (thisAddOns.TryGetValue(this.IfcId, out addOns) && addOns != null) {
          foreach (var addOn in from x in (from id in addOns select this.Database.GetObject(id)) where x != null select x) {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t.IfcId);
          }
        }
      }
    }
    /// <summary>
    /// A mesh is never copied as an add-on of another object, matching AddOnTo, which reports no
    /// hosts.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }
    /// <summary>
    /// Requires the same GlobalId and OwnerHistory in addition to everything SameContent checks, so
    /// two copies of one mesh with different GUIDs are not the same data.
    /// </summary>
    public override bool SameData(IIfcBase item) { if (item != null) { var e = item as IfcReinforcingMesh; if (e != null && this.GlobalId == e.GlobalId && this.OwnerHistory == e.OwnerHistory) return SameContent(e); } return false; }
    /// <summary>
    /// Compares exactly the fields that ComputeContentHash covers, so objects that pass this test
    /// also share a content hash; references are compared by id, not by what they point to.
    /// </summary>
    public override bool SameContent(IIfcBase item) { if (item != null) { var e = item as IfcReinforcingMesh; if (e != null && this.Name == e.Name && this.Description == e.Description && this.ObjectType == e.ObjectType && this.ObjectPlacement == e.ObjectPlacement && this.Representation == e.Representation && this.Tag == e.Tag && this.SteelGrade == e.SteelGrade && this.MeshLength == e.MeshLength && this.MeshWidth == e.MeshWidth && this.LongitudinalBarNominalDiameter == e.LongitudinalBarNominalDiameter && this.TransverseBarNominalDiameter == e.TransverseBarNominalDiameter && this.LongitudinalBarCrossSectionArea == e.LongitudinalBarCrossSectionArea && this.TransverseBarCrossSectionArea == e.TransverseBarCrossSectionArea && this.LongitudinalBarSpacing == e.LongitudinalBarSpacing && this.TransverseBarSpacing == e.TransverseBarSpacing) return (this.PredefinedType == e.PredefinedType); } return false; }
    /// <summary>
    /// The order of the Add calls defines the hash, so reordering them or adding a field changes
    /// the hash of every existing mesh and breaks lookups against stored hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_5, Entry<IfcId> description_6, Entry<IfcId> objectType_7, Entry<IfcId> objectPlacement_8, Entry<IfcId> representation_9, Entry<IfcId> tag_10, Entry<IfcId> steelGrade_11, Entry<double> meshLength_12, Entry<double> meshWidth_13, Entry<double> longitudinalBarNominalDiameter_14, Entry<double> transverseBarNominalDiameter_15, Entry<double> longitudinalBarCrossSectionArea_16, Entry<double> transverseBarCrossSectionArea_17, Entry<double> longitudinalBarSpacing_18, Entry<double> transverseBarSpacing_19, Entry<IfcReinforcingMeshTypeEnum> predefinedType_20) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_5);
      ImportIO.Add(crc, description_6);
      ImportIO.Add(crc, objectType_7);
      ImportIO.Add(crc, objectPlacement_8);
      ImportIO.Add(crc, representation_9);
      ImportIO.Add(crc, tag_10);
      ImportIO.Add(crc, steelGrade_11);
      ImportIO.Add(crc, meshLength_12);
      ImportIO.Add(crc, meshWidth_13);
      ImportIO.Add(crc, longitudinalBarNominalDiameter_14);
      ImportIO.Add(crc, transverseBarNominalDiameter_15);
      ImportIO.Add(crc, longitudinalBarCrossSectionArea_16);
      ImportIO.Add(crc, transverseBarCrossSectionArea_17);
      ImportIO.Add(crc, longitudinalBarSpacing_18);
      ImportIO.Add(crc, transverseBarSpacing_19);
      // The enum is hashed as its data flag followed, only when a value is present, by the value
      // as one byte; a Null entry therefore hashes the same whatever value it happens to hold.
      crc.Add((byte)predefinedType_20.Data);
      if (predefinedType_20.Data == DataEntry.Value) crc.Add((byte)predefinedType_20.Value);
      return crc.Inverse;
    }
    /// <summary>
    /// An empty sequence means this object hangs off no host, so it is never treated as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike ComputeContentHash, each reference contributes a hash of the referenced object's
    /// content looked up in this database, so equal structures stored under different ids in
    /// different databases hash alike. GlobalId and OwnerHistory are left out, and the add-ons
    /// attached to this object are folded in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.SteelGrade, addOns);
      ImportIO.Add(crc, this.MeshLength);
      ImportIO.Add(crc, this.MeshWidth);
      ImportIO.Add(crc, this.LongitudinalBarNominalDiameter);
      ImportIO.Add(crc, this.TransverseBarNominalDiameter);
      ImportIO.Add(crc, this.LongitudinalBarCrossSectionArea);
      ImportIO.Add(crc, this.TransverseBarCrossSectionArea);
      ImportIO.Add(crc, this.LongitudinalBarSpacing);
      ImportIO.Add(crc, this.TransverseBarSpacing);
      crc.Add((byte)this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
      List<IfcId> xx__addOns;
      // With no add-on dictionary, or no entry for this id, a null list is passed on, which hashes
      // as having no add-ons.
      var _addOns = (addOns != null && addOns.TryGetValue(this.IfcId, out xx__addOns)) ? xx__addOns : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, _addOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks the same fields as DeepHash and in the same way, so objects that are deep-equal also
    /// have equal deep hashes, which the hash-based search in SpawnDeepCopyTo relies on.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      var that = item as IfcReinforcingMesh;
      if (that == null) return false;
      // References are compared by following them into each object's own database, so this and
      // item may live in different databases with unrelated ids.
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.SteelGrade, thisAddOns, that.Database, that.SteelGrade, itemAddOns)) return false;
      // The measurements and the enum are compared by value only after every reference has
      // matched; the first difference ends the comparison.
      if (!(this.MeshLength == that.MeshLength)) return false;
      if (!(this.MeshWidth == that.MeshWidth)) return false;
      if (!(this.LongitudinalBarNominalDiameter == that.LongitudinalBarNominalDiameter)) return false;
      if (!(this.TransverseBarNominalDiameter == that.TransverseBarNominalDiameter)) return false;
      if (!(this.LongitudinalBarCrossSectionArea == that.LongitudinalBarCrossSectionArea)) return false;
      if (!(this.TransverseBarCrossSectionArea == that.TransverseBarCrossSectionArea)) return false;
      if (!(this.LongitudinalBarSpacing == that.LongitudinalBarSpacing)) return false;
      if (!(this.TransverseBarSpacing == that.TransverseBarSpacing)) return false;
      if (!(this.PredefinedType == that.PredefinedType)) return false;
      List<IfcId> xx_thisAddOns;
      // Add-ons are looked up by each side's own id in its own dictionary, and a missing
      // dictionary or entry becomes null on that side.
      var _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out xx_thisAddOns)) ? xx_thisAddOns : null;
      List<IfcId> xx_itemAddOns;
      var _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out xx_itemAddOns)) ? xx_itemAddOns : null;
      // The final result rests on comparing the two add-on collections through
      // DeepEqualsExpressSet, each resolved against its own database.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, _thisAddOns, thisAddOns, that.Database, _itemAddOns, itemAddOns, true);
    }
  }
}
