/*
 * Represents an energy conversion device occurrence, identified by a GlobalId and owner history
 * and carrying name, description, object type, placement, representation and tag references. The
 * content hash, SameContent, DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, so
 * two objects with different GUIDs can still count as duplicates. Spawn refuses a GUID the
 * database already holds. SpawnDeepCopyTo reuses the source GUID unless the target already has it,
 * and otherwise draws a fresh one. Because the class is not sealed, the equality checks also
 * require the exact class id, so objects of derived types never match.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;



namespace NotIfc.Ifc4
{
  /// <remarks>
  /// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/FINAL/HTML/link/ifcenergyconversiondevice.htm
  /// </remarks>
	public class IfcEnergyConversionDevice : IfcDistributionFlowElement
	{

		public override IfcClassId ClassId()
    {
      return IfcClassId.IfcEnergyConversionDevice;
    }

    /// <summary>
    /// Hashes only the six content references, then registers the object in the database.
    /// </summary>
    public IfcEnergyConversionDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Does not register the object; within this class it builds lookup probes and targets of deep
    /// copies, which are registered explicitly afterwards.
    /// </summary>
    protected IfcEnergyConversionDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    /// <summary>
    /// Throws when the GUID is already present. It does not look for an existing object with the
    /// same content, and it creates the new object at MaxIfcId() + 1.
    /// </summary>
    public static IfcEnergyConversionDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    { 
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcEnergyConversionDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcEnergyConversionDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }
    
    /// <summary>
    /// Position 0 holds the GUID, which the caller has already parsed and passed in as globalId_1,
    /// so reading starts at position 1. A missing trailing argument is parsed as "$"; for example,
    /// six strings make positions 6 and 7 read "$". Failures are logged, the flag is set to false
    /// and a Null entry is used, but the object is still built and registered.
    /// </summary>
    public static (bool,IfcBase) TryEnergyConversionDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
      // Global id not parsed here
			string s;
			bool ret = true;

			s = ((1 < data.Count) ? (data[1]) : ("$"));
      Entry<IfcId> ar_1;
			if (!ImportIO.TryFromIfcString(s, out ar_1))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((2 < data.Count) ? (data[2]) : ("$"));
      Entry<IfcId> ar_2;
			if (!ImportIO.TryFromIfcString(s, out ar_2))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((3 < data.Count) ? (data[3]) : ("$"));
      Entry<IfcId> ar_3;
			if (!ImportIO.TryFromIfcString(s, out ar_3))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((4 < data.Count) ? (data[4]) : ("$"));
      Entry<IfcId> ar_4;
			if (!ImportIO.TryFromIfcString(s, out ar_4))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((5 < data.Count) ? (data[5]) : ("$"));
      Entry<IfcId> ar_5;
			if (!ImportIO.TryFromIfcString(s, out ar_5))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((6 < data.Count) ? (data[6]) : ("$"));
      Entry<IfcId> ar_6;
			if (!ImportIO.TryFromIfcString(s, out ar_6))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = ((7 < data.Count) ? (data[7]) : ("$"));
      Entry<IfcId> ar_7;
			if (!ImportIO.TryFromIfcString(s, out ar_7))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ar_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (ret, new IfcEnergyConversionDevice(database, id, globalId_1, ar_1, ar_2, ar_3, ar_4, ar_5, ar_6, ar_7));
		}

    public override string ToString()
    {
			// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
			// database; the other fields format themselves.
			return IfcId.ToIfcString() + "= IFCENERGYCONVERSIONDEVICE(" + (GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database)) + ");";
    }

    /// <summary>
    /// Builds a replacement with the same id and fields except placement and representation. A null
    /// id becomes a Null entry, and a non-null id becomes a Value entry. Because it goes through
    /// the public constructor, the replacement is passed to AddToDatabase under the existing id.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      return new IfcEnergyConversionDevice(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    
    /// <summary>
    /// Remaps this object's id and all seven references through the map, keeps the GlobalId
    /// unchanged, and registers the copy in the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ll_id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ll_ownerHistory2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> ll_name3 = Name.IfcIdCopy(map);
      Entry<IfcId> ll_description4 = Description.IfcIdCopy(map);
      Entry<IfcId> ll_objectType5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> ll_objectPlacement6 = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> ll_representation7 = Representation.IfcIdCopy(map);
      Entry<IfcId> ll_tag8 = Tag.IfcIdCopy(map);
      new IfcEnergyConversionDevice(other, ll_id, GlobalId,ll_ownerHistory2,ll_name3,ll_description4,ll_objectType5,ll_objectPlacement6,ll_representation7,ll_tag8);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // All references, including OwnerHistory, are spawned into the target before the lookup,
        // so the hash and the comparison use target-side ids.
        Entry<IfcId> newOwnerHistory2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newName3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newDescription4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newObjectType5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newObjectPlacement6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newRepresentation7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newTag8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source GUID unless the target already contains it, in which case it takes a
        // fresh GUID from the target.
        QGuid ll_guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        uint contentHash = ComputeContentHash(newName3,newDescription4,newObjectType5,newObjectPlacement6,newRepresentation7,newTag8);
        // The probe carries the chosen GUID, but neither the hash nor DeepEquals uses it, so a
        // match may hold a different GUID.
        var existing = target.ExistingIfcId(new IfcEnergyConversionDevice(null, IfcId.Null, ll_guid, newOwnerHistory2,newName3,newDescription4,newObjectType5,newObjectPlacement6,newRepresentation7,newTag8, contentHash));
        if (null != existing)
        {
          // The first deep-equal candidate in ascending id order is mapped and reused, and no new
          // object is created.
          foreach (var exid in existing.OrderBy(x => x.Id))
          {
            IfcEnergyConversionDevice existingRec = (IfcEnergyConversionDevice)target.GetObject(exid);
            if (DeepEquals(thisAddOns, existingRec, targetAddOns, false))
            {
              map.Add(IfcId, exid);
              return;
            }
          }
        }
        IfcEnergyConversionDevice spawnedSpawn = new IfcEnergyConversionDevice(target, new IfcId(target.MaxIfcId() + 1), ll_guid, newOwnerHistory2,newName3,newDescription4,newObjectType5,newObjectPlacement6,newRepresentation7,newTag8, contentHash);
        spawnedSpawn.AddToDatabase();
        // The mapping is added before the add-ons are spawned onto the new id, so a lookup of this
        // id during that step finds the copy.
        map.Add(IfcId, spawnedSpawn.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnThis) && null != addOnThis)
        {
          foreach (IfcBase item in addOnThis.Select(id => Database.GetObject(id)).Where(x => null != x))
          {
            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedSpawn.IfcId);
          }
        }
      }
    }
    
    /// <summary>
    /// Does nothing, consistent with AddOnTo returning nothing: this type is never spawned as an
    /// add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      // Identity fields must match first; the remaining fields are then compared by SameContent.
      if (null != item && item is IfcEnergyConversionDevice x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
      return SameContent(x);
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      // The class-id check rejects derived types that pass the type test, and the references are
      // compared by id only.
      if (null != item && item is IfcEnergyConversionDevice x && IfcClassId.IfcEnergyConversionDevice == x.ClassId()
          && Name == x.Name
          && Description == x.Description
          && ObjectType == x.ObjectType
          && ObjectPlacement == x.ObjectPlacement
          && Representation == x.Representation
            && Tag == x.Tag)
        return true;
      return false;
    }

    /// <summary>
    /// GlobalId and OwnerHistory are left out, so objects that differ only in those fields share a
    /// hash bucket.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    { 
      Crc32 contentCrc = new Obtevia.Crc32();
      contentCrc.Add(name_3);
      contentCrc.Add(description_4);
      contentCrc.Add(objectType_5);
      contentCrc.Add(objectPlacement_6);
      contentCrc.Add(representation_7);
      contentCrc.Add(tag_8);
      return contentCrc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Combines the deep hashes of the six content references with the hash of this id's add-on
    /// set; like the content hash, it ignores GlobalId and OwnerHistory.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 s = new Obtevia.Crc32();
      s.AddDeepHash(Database, Name, addOns);
      s.AddDeepHash(Database, Description, addOns);
      s.AddDeepHash(Database, ObjectType, addOns);
      s.AddDeepHash(Database, ObjectPlacement, addOns);
      s.AddDeepHash(Database, Representation, addOns);
      s.AddDeepHash(Database, Tag, addOns);
      List<IfcId> addOnsThis = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> dic)) ? dic : null;
      s.Add(Database.DeepHashExpressSet(addOnsThis, addOns, true));
      return s.Inverse;
    }

    /// <summary>
    /// Requires the exact class, compares each content reference by the content of the referenced
    /// object across the two databases, and checks the add-on sets last; GlobalId and OwnerHistory
    /// are ignored.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (null == item)
        return false;
      if (!(item is IfcEnergyConversionDevice s))
        return false;
      if (IfcClassId.IfcEnergyConversionDevice != s.ClassId())
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, s.Database, s.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, s.Database, s.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, s.Database, s.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, s.Database, s.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, s.Database, s.Tag, itemAddOns))
        return false;
      List<IfcId> addOnsThis = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> dic)) ? dic : null;
      List<IfcId> addOnsItem = (null != itemAddOns && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> dic2)) ? dic2 : null;
      return Database.DeepEqualsExpressSet(addOnsThis, thisAddOns, s.Database, addOnsItem, itemAddOns, true);
    }
	}
}
