/*
 * Represents one shading-device record held in an IfcDatabase. Instances come from four paths:
 * Spawn for new objects, TryShadingDeviceFromIfcString for parsed records, UpdateWithGeometry for
 * a geometry swap, and the copy methods for moving objects between databases. Every path ends in
 * the public constructor, except SpawnDeepCopyTo, which uses the private one. That private
 * constructor takes a content hash computed from every attribute except GlobalId and OwnerHistory.
 * SameContent, DeepHash and DeepEquals also leave those two attributes out, while SameData adds
 * them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  //ENTITY IfcShadingDevice
  /// <summary>
  ///  <para>
  ///   NOTE&#x9;This entity is a means to establish a role for the entity IfcBuildingElement
  ///   when providing a measure defined window shading. The instance of IfcShadingDevice
  ///   is principally of the same rule as aggregated instance of IfcBuildingElementComponent,
  ///   aggregated by an instance of IfcElementAssembly.&#xA;
  ///  </para>
  ///  <para>
  ///   http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcsharedbldgelements/lexical/ifcshadingdevice.htm&#xA;
  ///  </para>
  /// </summary>
  public sealed class IfcShadingDevice : IfcBuildingElement
  {
    /// <summary>
    /// Stays optional: an Entry whose Data is not Value means the attribute is absent. Being
    /// readonly, it can only change by building a new instance, as UpdateWithGeometry does.
    /// </summary>
    public readonly Entry<IfcShadingDeviceTypeEnum> PredefinedType; //:OPT  IfcShadingDeviceTypeEnum; 
    
    /// <summary>
    /// Gives the fixed class tag for this entity type, whatever the instance's attribute values.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcShadingDevice; }
    

    /// <param name="globalId_1"> attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2"> attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3"> attribute IfcRoot.Name</param>
    /// <param name="description_4"> attribute IfcRoot.Description</param>
    /// <param name="objectType_5"> attribute IfcObject.ObjectType</param>
    /// <param name="objectPlacement_6"> attribute IfcProduct.ObjectPlacement</param>
    /// <param name="representation_7"> attribute IfcProduct.Representation</param>
    /// <param name="tag_8"> attribute IfcElement.Tag</param>
    /// <param name="predefinedType_9"> attribute IfcShadingDevice.PredefinedType</param>
    public IfcShadingDevice (IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcShadingDeviceTypeEnum> predefinedType_9
      ) 
      : this(database, id,
      globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      predefinedType_9,
      ComputeContentHash(
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      predefinedType_9)
      )
    {
      // Only this public constructor registers the instance, so every object built through it
      // lands in the database it was given. The private constructor skips this step, which lets
      // SpawnDeepCopyTo build an unregistered lookup probe.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed content hash, so SpawnDeepCopyTo can compute the hash once and use it
    /// for both its probe and its result.
    /// </summary>
    private IfcShadingDevice (IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcShadingDeviceTypeEnum> predefinedType_9,
      uint contentHash
      ) : base(database, id,
      globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      contentHash
      )
    {
      
      // Only PredefinedType is stored here; every inherited attribute and the hash are passed up
      // to the IfcBuildingElement base.
      PredefinedType = predefinedType_9;
    }
    /// <param name="globalId_1"> attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2"> attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3"> attribute IfcRoot.Name</param>
    /// <param name="description_4"> attribute IfcRoot.Description</param>
    /// <param name="objectType_5"> attribute IfcObject.ObjectType</param>
    /// <param name="objectPlacement_6"> attribute IfcProduct.ObjectPlacement</param>
    /// <param name="representation_7"> attribute IfcProduct.Representation</param>
    /// <param name="tag_8"> attribute IfcElement.Tag</param>
    /// <param name="predefinedType_9"> attribute IfcShadingDevice.PredefinedType</param>
    public static IfcShadingDevice Spawn(IfcDatabase db,
      Obtevia.QGuid globalId_1, 
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcShadingDeviceTypeEnum> predefinedType_9)
    {
      // Rejects a GUID already present in db, so a GlobalId maps to at most one object there; the
      // exception message carries the GUID in its IFC form.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcShadingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);

      // Takes the next id after the current maximum, for example 42 when MaxIfcId returns 41. The
      // public constructor then adds the object to db.
      return new IfcShadingDevice(db, new IfcId(db.MaxIfcId() + 1),  
      globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      predefinedType_9
      );
    }

    /// <summary>
    /// Parses the attribute tokens of one record in positional order and always returns an object,
    /// which the public constructor has already added to database. Ok is false if any token failed
    /// to parse. Each failure is reported through Messages and leaves that attribute absent, so a
    /// single bad token does not stop the import.
    /// </summary>
    public static (bool Ok, IfcBase Result) TryShadingDeviceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data)
    {
      //  0: globalId_1          = Obtevia.QGuid
      //  1: ownerHistory_2      = IfcId             OPTIONAL
      //  2: name_3              = String            OPTIONAL
      //  3: description_4       = String            OPTIONAL
      //  4: objectType_5        = String            OPTIONAL
      //  5: objectPlacement_6   = IfcId             OPTIONAL
      //  6: representation_7    = IfcId             OPTIONAL
      //  7: tag_8               = String            OPTIONAL
      //  8: predefinedType_9    = IfcShadingDeviceTypeEnum; OPTIONAL

      var ok = true;

      // Starts as an absent entry, so the variable holds a defined value before it is passed as an
      // out argument.
      var ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        // A short list is padded with "$", the exchange format's unset marker. For example, with
        // data.Count == 5, the tokens for placement, representation, tag and predefined type all
        // fall back to "$".
        var token = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(token, out ownerHistory_2))
        {
          // Records the failure but keeps going, so every bad token in the record gets its own
          // error message.
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          // Resets the entry after a failed parse, so a partially set out value can't reach the
          // constructor.
          ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(token, out name_3))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(token, out description_4))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(token, out objectType_5))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(token, out objectPlacement_6))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(token, out representation_7))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      var tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      {
        var token = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(token, out tag_8))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
          tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
      }
      // The enum attribute starts with the NULL member, which serves as the value slot of an
      // absent entry.
      var predefinedType_9  = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL);
      {
        var token = 8 < data.Count ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(token, out predefinedType_9 ))
        {
          ok = false;
          Messages.Handle(Messages.Type.Error, "IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcShadingDeviceTypeEnum> from " + token);
          predefinedType_9 = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL);
        }
      }

      // The public constructor computes the hash and registers the object before the parse result
      // is returned.
      return (ok, new IfcShadingDevice(database, id,  
        globalId_1, 
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9
        ));
    }

    /// <summary>
    /// Writes the record in the same attribute order that TryShadingDeviceFromIfcString reads, so
    /// the output can be parsed back position by position.
    /// </summary>
    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written with SelectToIfcString and the database,
      // while the other id attributes and the enum use plain ToIfcString.
      return ImportIO.ToIfcString(this.IfcId)  + "= IFCSHADINGDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
      ImportIO.ToIfcString(OwnerHistory) + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ObjectType, Database) + "," +
      ImportIO.ToIfcString(ObjectPlacement) + "," +
      ImportIO.ToIfcString(Representation) + "," +
      ImportIO.SelectToIfcString(Tag, Database) + "," +
        ImportIO.ToIfcString(PredefinedType) +
      ");";
    }

    /// <summary>
    /// Builds a replacement rather than changing this instance, since the attributes are readonly.
    /// It keeps the same IfcId and GlobalId and changes only placement and representation.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
      // A null id becomes an absent entry rather than a Value entry that holds a null id.
      return new IfcShadingDevice(Database, this.IfcId, GlobalId, 
       OwnerHistory,
       Name,
       Description,
       ObjectType,
       new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
       new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
       Tag,
       PredefinedType);
    }

    #region IfcBase
    /// <summary>
    /// Adds nothing to the ids the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Copies this object into other, translating every id through map with IfcIdCopy. The new
    /// object is registered by the public constructor, and the reference is then dropped.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newSelfId = this.IfcId.IfcIdCopy(map);
      var ownerHistory_2New = this.OwnerHistory.IfcIdCopy(map);
      var name_3New = this.Name.IfcIdCopy(map);
      var description_4New = this.Description.IfcIdCopy(map);
      var objectType_5New = this.ObjectType.IfcIdCopy(map);
      var objectPlacement_6New = this.ObjectPlacement.IfcIdCopy(map);
      var representation_7New = this.Representation.IfcIdCopy(map);
      var tag_8New = this.Tag.IfcIdCopy(map);

      // PredefinedType is an enum rather than a reference, so it is copied unchanged.
      new IfcShadingDevice(other, newSelfId, this.GlobalId,
      ownerHistory_2New,
      name_3New,
      description_4New,
      objectType_5New,
      objectPlacement_6New,
      representation_7New,
      tag_8New,
      PredefinedType
         );

    }

    /// <summary>
    /// Copies this object and everything it references into target. It reuses an equal object that
    /// already exists there, or else creates a new one. On return, map links this.IfcId to the id
    /// used in target.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Stops repeat visits. The check is also needed because Dictionary.Add, used further down,
      // throws on a duplicate key.
      if (map.ContainsKey(this.IfcId))
        return;

      // Copies referenced objects first, depth-first, so their ids in target are known before this
      // object's hash and lookup.
      var ownerHistory_2New = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var name_3New = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var description_4New = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var objectType_5New = this.ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6New = this.ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var representation_7New = this.Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
      var tag_8New = this.Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);

      // Keeps the GUID unless target already uses it, in which case a fresh one is drawn, so GUIDs
      // stay unique in target.
      var globalId =  (target.GetIfcIdForGuid(GlobalId).HasValue) ? target.SpawnGuid() : GlobalId;

      // One hash serves both the probe and the final object; it is built from the remapped ids, so
      // it matches objects that already live in target.
      var hash = ComputeContentHash(
      name_3New,
      description_4New,
      objectType_5New,
      objectPlacement_6New,
      representation_7New,
      tag_8New,
      PredefinedType);
      // The probe has no database and a null id, and is built with the private constructor, so it
      // is never registered. It exists only so target can report candidate ids.
      var matches = target.ExistingIfcId(new IfcShadingDevice(null, IfcId.Null, globalId,
      ownerHistory_2New,
      name_3New,
      description_4New,
      objectType_5New,
      objectPlacement_6New,
      representation_7New,
      tag_8New,
      PredefinedType, hash));

      // A null result means target reported no candidates, and the code falls through to create a
      // new object.
      if (matches != null) {
        // Candidates are tried in ascending id order, so when several are deep-equal the lowest id
        // is always chosen.
        foreach (var id in matches.OrderBy(x => x.Id)) {
          var candidate = (IfcShadingDevice)target.GetObject(id);
          // A hash match alone is not enough; a full DeepEquals, including add-ons, must pass
          // before an existing object is reused. The reused object's add-ons are not spawned
          // again.
          if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
            map.Add(this.IfcId, id);
            return;
          }
        }
      }

      // A new object gets the next free id in target, for example 101 when MaxIfcId returns 100.
      var result = new IfcShadingDevice(target, new IfcId(target.MaxIfcId() + 1),  globalId,
      ownerHistory_2New,
      name_3New,
      description_4New,
      objectType_5New,
      objectPlacement_6New,
      representation_7New,
      tag_8New,
      PredefinedType, hash);
      // Registers the object explicitly, because the private constructor does not.
      result.AddToDatabase();

      // The mapping is recorded before add-ons are spawned, so add-on copying can look up this
      // object's new id.
      map.Add(this.IfcId, result.IfcId);
      // Each add-on id is resolved in this object's own database, ids that return no object are
      // skipped, and the rest are spawned onto the new object through its id.
      if (thisAddOns.TryGetValue(this.IfcId, out var ids))
        if (ids != null)
          foreach (var addOn in ids.Select(id => this.Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
    }

    /// <summary>
    /// Has an empty body: calling it creates nothing in target and leaves map unchanged.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Checks full identity: same type, GlobalId and OwnerHistory, then the content checks in
    /// SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item == null)
        return false;
      if (!(item is IfcShadingDevice x))
        return false;
      if (GlobalId != x.GlobalId || this.OwnerHistory != x.OwnerHistory)
        return false;
      return SameContent(x);
    }
    /// <summary>
    /// Compares the seven content attributes shallowly, so reference ids must be equal as stored;
    /// DeepEquals follows references instead.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item == null)
        return false;
      if (!(item is IfcShadingDevice x))
        return false;
      if (Name != x.Name || this.Description != x.Description || this.ObjectType != x.ObjectType || this.ObjectPlacement != x.ObjectPlacement || this.Representation != x.Representation || this.Tag != x.Tag || this.PredefinedType != x.PredefinedType)
        return false;
      return true;
    }

    /// <summary>
    /// Hashes exactly the attributes SameContent compares, so objects that SameContent treats as
    /// equal get equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcShadingDeviceTypeEnum> predefinedType_9) {
      var crc = new Crc32();

      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, tag_8);
      // Hashes the presence flag, then the value only when it is present. An absent entry adds one
      // byte and a present one adds two, so absent entries hash alike whatever their value slot
      // holds.
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_9.Value);

      // The inverted CRC register is the value stored as the content hash.
      return crc.Inverse;
    }
    #endregion IfcBase
    #region IIfcBaseAddOn
    /// <summary>
    /// Returns an empty sequence: this entity is attached to no other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
      /// <summary>
      /// Hashes the referenced objects' content through the database rather than their ids, then
      /// the add-on set, so equal object graphs in different databases can hash alike.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();

      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      // Uses the same presence-then-value rule as ComputeContentHash.
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      // Passes a null list when there is no add-on map or no entry for this id, and
      // DeepHashExpressSet handles that case.
      List<IfcId> thisList = null;
      if (addOns != null && addOns.TryGetValue(this.IfcId, out var list))
        thisList = list;
      // The add-on set goes in as a single combined hash.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisList, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares two object graphs that may sit in different databases, following every reference
    /// attribute through its own database and then comparing add-on sets. GlobalId and OwnerHistory
    /// are not compared, in line with DeepHash.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null)
        return false;
      if (!(item is IfcShadingDevice x))
        return false;
      // Returns at the first attribute that differs, so the remaining ones are not compared.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
        return false;
      // The enum has no references, so plain equality is enough here.
      if (PredefinedType != x.PredefinedType)
        return false;
      // Each side's add-on list is looked up in its own map, and null stands in for no entry.
      List<IfcId> thisList = null;
      if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list))
        thisList = list;
      List<IfcId> itemList = null;
      if (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var list2))
        itemList = list2;
      // The two add-on sets are passed to DeepEqualsExpressSet, which decides whether they match.
      if (false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, x.Database, itemList, itemAddOns, true))
        return false;

      // Reached only when every attribute and the add-on sets all match.
      return true;
    }
    #endregion IIfcBaseAddOn
  }

}
