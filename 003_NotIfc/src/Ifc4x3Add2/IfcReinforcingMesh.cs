/*
 * Holds one reinforcing-mesh record inside an IfcDatabase and handles its creation, text import
 * and export, copying between databases, and equality checks. Every public path to a new object
 * goes through the public constructor. That constructor hashes the content attributes, hands the
 * hash to the base class and registers the object with AddToDatabase. Spawn assigns a fresh id for
 * new objects, while TryReinforcingMeshFromIfcString rebuilds one from the split fields of a
 * parsed record line. The compare and deep-compare regions give a cheap check on stored ids and a
 * structural check that follows references through each object's own database, along with any
 * add-ons recorded for that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  // EntityDeclaration -- IfcReinforcingMesh:
  //  ATTRIBUTES
  //    -- derived from IfcRoot:
  //    GlobalId : IfcGloballyUniqueId;
  //    OwnerHistory : OPTIONAL IfcOwnerHistory;
  //    Name : OPTIONAL IfcLabel;
  //    Description : OPTIONAL IfcText;
  //    -- derived from IfcObject:
  //    ObjectType : OPTIONAL IfcLabel;
  //    -- derived from IfcProduct:
  //    ObjectPlacement : OPTIONAL IfcObjectPlacement;
  //    Representation : OPTIONAL IfcProductRepresentation;
  //    -- derived from IfcElement:
  //    Tag : OPTIONAL IfcIdentifier;
  //    -- derived from IfcReinforcingElement:
  //    SteelGrade : OPTIONAL IfcLabel;
  //    -- declared here:
  //    MeshLength : OPTIONAL IfcPositiveLengthMeasure;
  //    MeshWidth : OPTIONAL IfcPositiveLengthMeasure;
  //    LongitudinalBarNominalDiameter : OPTIONAL IfcPositiveLengthMeasure;
  //    TransverseBarNominalDiameter : OPTIONAL IfcPositiveLengthMeasure;
  //    LongitudinalBarCrossSectionArea : OPTIONAL IfcAreaMeasure;
  //    TransverseBarCrossSectionArea : OPTIONAL IfcAreaMeasure;
  //    LongitudinalBarSpacing : OPTIONAL IfcPositiveLengthMeasure;
  //    TransverseBarSpacing : OPTIONAL IfcPositiveLengthMeasure;
  //    PredefinedType : OPTIONAL IfcReinforcingMeshTypeEnum;
  public sealed class IfcReinforcingMesh : IfcReinforcingElement
  {
    /// <summary>
    /// The eight measures are stored as Entry&lt;double&gt;, so a measure carries both a presence
    /// state and a number. A Null entry made on a parse failure holds 0, and it stays apart from a
    /// real 0 through its state.
    /// </summary>
    public readonly Entry<double> MeshLength;
    public readonly Entry<double> MeshWidth;
    public readonly Entry<double> LongitudinalBarNominalDiameter;
    public readonly Entry<double> TransverseBarNominalDiameter;
    public readonly Entry<double> LongitudinalBarCrossSectionArea;
    public readonly Entry<double> TransverseBarCrossSectionArea;
    public readonly Entry<double> LongitudinalBarSpacing;
    public readonly Entry<double> TransverseBarSpacing;
    /// <summary>
    /// Included in the content hash as a state byte, followed by a value byte only when the state
    /// is Value.
    /// </summary>
    public readonly Entry<IfcReinforcingMeshTypeEnum> PredefinedType;

    /// <summary>
    /// Callers can tell this type apart through the enum id without a type test.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcReinforcingMesh;
    /// <summary>
    /// Registers the object in the given database as soon as construction finishes. Constructing an
    /// instance is therefore enough to add it, and callers don't need to store the result.
    /// </summary>
    public IfcReinforcingMesh(IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18, 
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18))
    {
      // Runs only after the private constructor has assigned all nine fields of this class, so the
      // database never sees a half-filled object.
      AddToDatabase();
    }
    /// <summary>
    /// This overload is needed because the content hash has to be ready before the base constructor
    /// runs, and a constructor body can't run code ahead of its base call. The public constructor
    /// computes the hash inside its this(...) argument list instead. This constructor does not
    /// register the object, so only the public one adds to a database.
    /// </summary>
    private IfcReinforcingMesh(IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18,
      uint contentHash)
      : base(database, id,
          globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
    {
      // GlobalId and the inherited references are stored by the base class. Only the attributes
      // declared on this type are assigned here.
      MeshLength = meshLength_10;
      MeshWidth = meshWidth_11;
      LongitudinalBarNominalDiameter = longitudinalBarNominalDiameter_12;
      TransverseBarNominalDiameter = transverseBarNominalDiameter_13;
      LongitudinalBarCrossSectionArea = longitudinalBarCrossSectionArea_14;
      TransverseBarCrossSectionArea = transverseBarCrossSectionArea_15;
      LongitudinalBarSpacing = longitudinalBarSpacing_16;
      TransverseBarSpacing = transverseBarSpacing_17;
      PredefinedType = predefinedType_18;
    }

    /// <summary>
    /// Creates a brand-new mesh with the next free id. For example, if MaxIfcId() returns 41, the
    /// new object gets id 42.
    /// </summary>
    public static IfcReinforcingMesh Spawn(IfcDatabase db,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18)
    {
      // A GUID may appear only once per database. A second Spawn with the same GUID throws before
      // any id is used up or anything is registered.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcReinforcingMesh.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcReinforcingMesh(db, new IfcId(db.MaxIfcId() + 1),
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18);
    }

    #region string I/O

    /// <summary>
    /// The data list holds the record's split argument strings by attribute position. Index 0 is
    /// not read here because the GUID arrives already parsed as globalId_1. Any index beyond the
    /// end of the list is treated as "$". For example, with data.Count of 10, the strings for
    /// indices 10 through 17 all become "$".
    /// </summary>
    public static (bool valid, IfcBase ifc) TryReinforcingMeshFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      // Starts true and is only ever cleared. One bad field marks the whole record invalid, but
      // parsing still goes on so that every bad field gets its own error message.
      var valid = true;
      var ifcString = (1 < data.Count) ? data[1] : "$";
      // On a parse failure, the code reports an error that names this record's id and the
      // offending text, then substitutes a Null entry so the object can still be built. The same
      // pattern repeats for each attribute below.
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectPlacement_6)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representation_7)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tag_8)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> steelGrade_9)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString); steelGrade_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      ifcString = (9 < data.Count) ? data[9] : "$";
      // From here on, fields are parsed as plain doubles. The fallback Null entry carries 0 as its
      // number.
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> meshLength_10)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); meshLength_10 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (10 < data.Count) ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> meshWidth_11)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); meshWidth_11 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (11 < data.Count) ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> longitudinalBarNominalDiameter_12)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); longitudinalBarNominalDiameter_12 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (12 < data.Count) ? data[12] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> transverseBarNominalDiameter_13)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); transverseBarNominalDiameter_13 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (13 < data.Count) ? data[13] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> longitudinalBarCrossSectionArea_14)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); longitudinalBarCrossSectionArea_14 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (14 < data.Count) ? data[14] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> transverseBarCrossSectionArea_15)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); transverseBarCrossSectionArea_15 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (15 < data.Count) ? data[15] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> longitudinalBarSpacing_16)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); longitudinalBarSpacing_16 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (16 < data.Count) ? data[16] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> transverseBarSpacing_17)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString); transverseBarSpacing_17 = new Entry<double>(DataEntry.Null, 0); }
      ifcString = (17 < data.Count) ? data[17] : "$";
      // The enum fallback uses the NULL member of the enum as its value, paired with a Null state.
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcReinforcingMeshTypeEnum> predefinedType_18)) { valid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcReinforcingMesh " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum> from " + ifcString); predefinedType_18 = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Null, IfcReinforcingMeshTypeEnum.NULL); }
      // The object is built and registered even when valid is false, with Null entries standing in
      // for the fields that failed. The caller receives both the object and the flag, and decides
      // what to do with it.
      return (valid, new IfcReinforcingMesh(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, meshLength_10, meshWidth_11, longitudinalBarNominalDiameter_12, transverseBarNominalDiameter_13, longitudinalBarCrossSectionArea_14, transverseBarCrossSectionArea_15, longitudinalBarSpacing_16, transverseBarSpacing_17, predefinedType_18));
    }
    /// <summary>
    /// Writes the record in the same attribute order that the import reads. Name, Description,
    /// ObjectType, Tag and SteelGrade go through SelectToIfcString with the database, while the
    /// other references and the measures use the plain ToIfcString overloads.
    /// </summary>
    public override string ToString()
      => ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGMESH(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(SteelGrade, Database) + "," + ImportIO.ToIfcString(MeshLength) + "," + ImportIO.ToIfcString(MeshWidth) + "," + ImportIO.ToIfcString(LongitudinalBarNominalDiameter) + "," + ImportIO.ToIfcString(TransverseBarNominalDiameter) + "," + ImportIO.ToIfcString(LongitudinalBarCrossSectionArea) + "," + ImportIO.ToIfcString(TransverseBarCrossSectionArea) + "," + ImportIO.ToIfcString(LongitudinalBarSpacing) + "," + ImportIO.ToIfcString(TransverseBarSpacing) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    #endregion

    #region compare
    /// <summary>
    /// Yields only the base class's references, because the attributes declared here are numbers
    /// and an enum and hold no ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
    }
    /// <summary>
    /// Copies this object into another database, remapping its own id and every reference through
    /// map. GlobalId, the measures and PredefinedType carry over unchanged. The public constructor
    /// registers the copy in other, so no return value is needed.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each referenced id is translated through map so that the copy points at objects in the
      // target database and not the source one.
      var ifcId_1 = this.IfcId.IfcIdCopy(map);
      var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var name_3 = ImportExtensions.IfcIdCopy(Name, map);
      var description_4 = ImportExtensions.IfcIdCopy(Description, map);
      var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
      var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
      var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
      var steelGrade_9 = ImportExtensions.IfcIdCopy(SteelGrade, map);
      // Any field that differs from a mapped field will change the copy's content hash, since the
      // hash is recomputed in the target.
      new IfcReinforcingMesh(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, MeshLength, MeshWidth, LongitudinalBarNominalDiameter, TransverseBarNominalDiameter, LongitudinalBarCrossSectionArea, TransverseBarCrossSectionArea, LongitudinalBarSpacing, TransverseBarSpacing, PredefinedType);
    }

    /// <summary>
    /// Matches the content check plus GlobalId and OwnerHistory, which are the two attributes the
    /// content hash leaves out. Two objects can share content yet differ here.
    /// </summary>
    public override bool SameData(IIfcBase item)
      => (item is IfcReinforcingMesh other)
        && GlobalId == other.GlobalId
        && OwnerHistory == other.OwnerHistory
        && this.SameContent(other);

    /// <summary>
    /// Compares stored ids directly, so references count as equal only when they are the same id.
    /// The attribute list matches ComputeContentHash exactly, which keeps equal content paired with
    /// equal hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => (item is IfcReinforcingMesh other)
        && Name == other.Name
        && Description == other.Description
        && ObjectType == other.ObjectType
        && ObjectPlacement == other.ObjectPlacement
        && Representation == other.Representation
        && Tag == other.Tag
        && SteelGrade == other.SteelGrade
        && MeshLength == other.MeshLength
        && MeshWidth == other.MeshWidth
        && LongitudinalBarNominalDiameter == other.LongitudinalBarNominalDiameter
        && TransverseBarNominalDiameter == other.TransverseBarNominalDiameter
        && LongitudinalBarCrossSectionArea == other.LongitudinalBarCrossSectionArea
        && TransverseBarCrossSectionArea == other.TransverseBarCrossSectionArea
        && LongitudinalBarSpacing == other.LongitudinalBarSpacing
        && TransverseBarSpacing == other.TransverseBarSpacing
        && PredefinedType == other.PredefinedType;
    #endregion

    /// <summary>
    /// Feeds every attribute except GlobalId and OwnerHistory into a CRC-32 in declaration order.
    /// Changing this order or this list changes the hash of every stored mesh, and it must stay in
    /// step with SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> meshLength_10, Entry<double> meshWidth_11, Entry<double> longitudinalBarNominalDiameter_12, Entry<double> transverseBarNominalDiameter_13, Entry<double> longitudinalBarCrossSectionArea_14, Entry<double> transverseBarCrossSectionArea_15, Entry<double> longitudinalBarSpacing_16, Entry<double> transverseBarSpacing_17, Entry<IfcReinforcingMeshTypeEnum> predefinedType_18)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, steelGrade_9);
      ImportIO.Add(crc, meshLength_10);
      ImportIO.Add(crc, meshWidth_11);
      ImportIO.Add(crc, longitudinalBarNominalDiameter_12);
      ImportIO.Add(crc, transverseBarNominalDiameter_13);
      ImportIO.Add(crc, longitudinalBarCrossSectionArea_14);
      ImportIO.Add(crc, transverseBarCrossSectionArea_15);
      ImportIO.Add(crc, longitudinalBarSpacing_16);
      ImportIO.Add(crc, transverseBarSpacing_17);
      // The state byte is added first so that a Null enum and a present enum hash differently. The
      // value byte is added only when present, so a Null entry adds one byte and a Value entry
      // adds two.
      crc.Add((byte)predefinedType_18.Data);
      if (predefinedType_18.Data == DataEntry.Value) crc.Add((byte)predefinedType_18.Value);
      // The result is taken from the CRC's Inverse property.
      return crc.Inverse;
    }

    #region add ons

    /// <summary>
    /// Returns nothing, because a mesh does not attach itself to any other object as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    #endregion

    #region deep compare

    /// <summary>
    /// Differs from the content hash in that references are hashed by what they point to, followed
    /// through Database, rather than by id number. The add-ons recorded for this id are then folded
    /// in as a set. Two meshes built from equivalent objects under different ids can therefore hash
    /// alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, SteelGrade, addOns);
      // Plain values have no references to follow, so they are hashed the same way as in
      // ComputeContentHash.
      ImportIO.Add(crc, MeshLength);
      ImportIO.Add(crc, MeshWidth);
      ImportIO.Add(crc, LongitudinalBarNominalDiameter);
      ImportIO.Add(crc, TransverseBarNominalDiameter);
      ImportIO.Add(crc, LongitudinalBarCrossSectionArea);
      ImportIO.Add(crc, TransverseBarCrossSectionArea);
      ImportIO.Add(crc, LongitudinalBarSpacing);
      ImportIO.Add(crc, TransverseBarSpacing);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      // A null addOns dictionary, or one with no entry for this id, both lead to a null list,
      // which is treated the same as having no add-ons.
      var addOnsThisList = ( (addOns != null) && addOns.TryGetValue(this.IfcId, out var addOnsThis) ) ? addOnsThis : null;
      // The add-on set hash is added as one value after all the attributes, so the order in which
      // the add-ons are listed does not need to line up between two objects.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThisList, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// This is the equality partner of DeepHash. Its checks cover the same attributes in the same
    /// order, resolving each side's references in that side's own database, so objects from two
    /// different databases can be compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any other type fails at once, before any reference is resolved.
      if (!(item is IfcReinforcingMesh itemIfc)) return false;
      // Each reference check stops at the first mismatch, so later and costlier lookups are
      // skipped.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfc.Database, itemIfc.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemIfc.Database, itemIfc.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemIfc.Database, itemIfc.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemIfc.Database, itemIfc.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemIfc.Database, itemIfc.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemIfc.Database, itemIfc.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, itemIfc.Database, itemIfc.SteelGrade, itemAddOns)) return false;
      // The measures compare as whole entries, so a Null entry never equals a present value of 0.
      if (MeshLength != itemIfc.MeshLength) return false;
      if (MeshWidth != itemIfc.MeshWidth) return false;
      if (LongitudinalBarNominalDiameter != itemIfc.LongitudinalBarNominalDiameter) return false;
      if (TransverseBarNominalDiameter != itemIfc.TransverseBarNominalDiameter) return false;
      if (LongitudinalBarCrossSectionArea != itemIfc.LongitudinalBarCrossSectionArea) return false;
      if (TransverseBarCrossSectionArea != itemIfc.TransverseBarCrossSectionArea) return false;
      if (LongitudinalBarSpacing != itemIfc.LongitudinalBarSpacing) return false;
      if (TransverseBarSpacing != itemIfc.TransverseBarSpacing) return false;
      if (PredefinedType != itemIfc.PredefinedType) return false;
      // Each side looks up its add-ons in its own dictionary by its own id. A missing dictionary
      // or entry becomes null on that side only.
      var addOnsThisList = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out var addOnsThis)) ? addOnsThis : null;
      var addOnsItemList = ((itemAddOns != null) && itemAddOns.TryGetValue(itemIfc.IfcId, out var addOnsItem)) ? addOnsItem : null;
      // The final result depends on both add-on sets matching as sets, each set resolved within
      // its own database.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThisList, thisAddOns, itemIfc.Database, addOnsItemList, itemAddOns,
        true);
    }

    #endregion
  }
}
