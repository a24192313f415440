/*
 * Defines two sealed relationship entities, each linking one relating reference to one related
 * reference alongside the inherited GlobalId, owner history, name and description, and each stored
 * in an IfcDatabase. Objects enter a database through the public constructor, which computes a
 * CRC32 content hash over name, description and both links and then registers itself, through
 * Spawn, which also picks the next free id, or through parsing a STEP-style attribute list.
 * Copying to another database runs through a map from source ids to target ids: AddCopyTo
 * translates ids through that map, while SpawnDeepCopyTo first spawns the referenced objects, then
 * reuses a deep-equal object in the target before creating a new one. SameData, SameContent,
 * DeepHash and DeepEquals give comparisons of growing depth, and the content-hashed probe object
 * is what the target is asked to match against.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable CA1050
#nullable enable

namespace NotIfc.Ifc4
{



  /// <summary>
  /// Port elements should be used to model resource connections of neighbouring components. They define physical nodes at which one port or several ports of individual elements are interconnected with an arbitrary number of other ports in the model.
  /// 
  /// Attributes inherited from IfcRelConnects: <see cref="IfcRelConnects"/> (GlobalId, OwnerHistory, Name, Description,)
  /// 
  ///HISTORY New entity in IFC2x2.
  /// </summary>
  /// <remarks>
  /// Relationship<ul>
  ///<li>IfcPort.ContainedIn: from Port Interconnection (arbitrary) from all port elements delivered by the nesting element (e.g. IfcBuildingElement) to the nesting element (e.g. IfcBuildingElement) which connects via a port with all the port elements the same way.</li>
  ///</ul>
  /// </remarks>
  public sealed class IfcRelConnectsPortToElement : IfcRelConnects {
    /// <summary>
    /// Relating side of the link; GetRelatingObjectId returns its Value as-is, and an unset, null
    /// or deprecated value makes RespawnRelationship remove this relationship.
    /// </summary>
    public readonly Entry<IfcId> RelatingPort;
    /// <summary>
    /// The single related reference; GetRelatedObjectIds yields it only when Data is Value and the
    /// id is not null, so an unset entry gives an empty sequence.
    /// </summary>
    public readonly Entry<IfcId> RelatedElement;

    public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsPortToElement;

    /// <summary>
    /// Computes the content hash from name, description and both links (GlobalId and OwnerHistory
    /// are not part of it), lets the private constructor set every field, and only then registers
    /// the object, so AddToDatabase sees a complete object.
    /// </summary>
    public IfcRelConnectsPortToElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6, ComputeContentHash(name_3, description_4, relatingPort_5, relatedElement_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Sets fields without registering anything; SpawnDeepCopyTo uses it both for an unregistered
    /// probe with a null database and for a new object whose hash it has already computed and which
    /// it registers itself.
    /// </summary>
    private IfcRelConnectsPortToElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      this.RelatingPort = relatingPort_5;
      this.RelatedElement = relatedElement_6;
    }

    public static IfcRelConnectsPortToElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6)
    {
      // A GlobalId already present in db throws before any id is allocated or any object is built.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"IfcRelConnectsPortToElement.Spawn : database already contains guid {globalId_1.IfcGuid}");
      // The new id is one above the current maximum, e.g. with MaxIfcId 41 the relationship gets
      // id 42; the public constructor then adds it to db.
      return new IfcRelConnectsPortToElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6);
    }

    /// <summary>
    /// Index 0 of data is skipped, matching the GlobalId position in ToString's output, which
    /// arrives already parsed as globalId_1. Each later field that fails to parse is reported as an
    /// error, replaced by a Null entry and clears ok; the object is still built and registered, so
    /// the caller receives both the object and the success flag.
    /// </summary>
    public static (bool success, IfcBase result) TryRelConnectsPortToElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string s;
      var ok = true;
      // Missing trailing attributes fall back to the STEP "$" token, e.g. with data.Count of 4 the
      // port and element are both parsed from "$" rather than read out of range.
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPortToElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPortToElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPortToElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingPort_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPortToElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); relatingPort_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedElement_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsPortToElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); relatedElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // Built through the public constructor, so the object is registered under the given id even
      // when ok is false.
      return (ok, new IfcRelConnectsPortToElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6));
    }

    /// <summary>
    /// Writes one STEP instance line in attribute order; Name and Description go through
    /// SelectToIfcString with the database, while OwnerHistory and both links use plain
    /// ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return $"{this.IfcId. ToIfcString()}= IFCRELCONNECTSPORTTOELEMENT({GlobalId. ToIfcString()},{OwnerHistory. ToIfcString ()},{Name. SelectToIfcString (Database)},{Description. SelectToIfcString (Database)},{RelatingPort. ToIfcString ()},{RelatedElement. ToIfcString ()});";
}
    /// <summary>
    /// Unlike GetRelatedObjectIds, this does not check Data or IsNull before returning the value.
    /// </summary>
    public override IfcId GetRelatingObjectId() => RelatingPort.Value;

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
    }

    /// <summary>
    /// Inherited references come first, then the port and the element, each only when it holds a
    /// non-null value, so this level adds between zero and two ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds()) yield return item;
      if (RelatingPort.Data == DataEntry.Value && !RelatingPort.Value.IsNull) yield return RelatingPort.Value;
      if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
    }

    /// <summary>
    /// Translates this id and every link through map via IfcIdCopy and creates the copy in other
    /// with the same GlobalId; unlike SpawnDeepCopyTo it neither looks for an existing equal object
    /// nor replaces the GlobalId.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var mapIfcID = this.IfcId.IfcIdCopy(map);
      var mapOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var mapName = Name.IfcIdCopy(map);
      var mapDescription = Description.IfcIdCopy(map);
      var mapRelatingPort = RelatingPort.IfcIdCopy(map);
      var mapRelatedElement = RelatedElement.IfcIdCopy(map);
      new IfcRelConnectsPortToElement(other, mapIfcID, GlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingPort, mapRelatedElement);
    }

    /// <summary>
    /// Does nothing when map already holds this id, which keeps repeated or recursive calls from
    /// creating a second copy. Otherwise, on return map links this id to either an existing
    /// deep-equal object in target or a newly created one.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        // Each link is spawned into target first with the same map, so its target id is known
        // before the hash and the probe are built.
        var mapOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapRelatingPort = RelatingPort.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapRelatedElement = RelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // A GlobalId already used in target is replaced by one from SpawnGuid; otherwise the
        // source GlobalId is kept.
        var mapGlobalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        // The hash is taken over the mapped links, so it describes the object as it would exist in
        // target rather than in the source database.
        var hash = ComputeContentHash(mapName, mapDescription, mapRelatingPort, mapRelatedElement);
        // The probe is built through the private constructor, so it is not registered; it carries
        // a null database and only serves to ask target for objects with matching content.
        var candidates = target.ExistingIfcId(new IfcRelConnectsPortToElement(null!, IfcId.Null, mapGlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingPort, mapRelatedElement, hash));
        if (candidates != null)
        {
          // Candidates are tried in ascending id order, so when several are deep-equal the lowest
          // id is reused; callAsAddOn is passed as false.
          foreach (var candidate in candidates.OrderBy(x => x.Id))
          {
            if (DeepEquals(thisAddOns, (IfcRelConnectsPortToElement)target.GetObject(candidate)!, targetAddOns, false))
            {
              // Reuse records the existing object in map and returns at once, so no new object is
              // created and no add-ons are spawned.
              map.Add(this.IfcId, candidate);
              return;
            }
          }
        }
        // A new object takes the id one above target's maximum and is registered explicitly, since
        // the private constructor does not register.
        var m = new IfcRelConnectsPortToElement(target, new IfcId(target.MaxIfcId() + 1), mapGlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingPort, mapRelatedElement, hash);
        m.AddToDatabase();
        map.Add(this.IfcId, m.IfcId);
        // Objects listed as add-ons of this id in the source are then spawned into target, each
        // hooked to the new id; ids that GetObject cannot resolve are skipped.
        if(thisAddOns!.TryGetValue(this.IfcId, out var filling) && !(filling is null))
        {
          foreach (var fill in filling.Select(id=>Database.GetObject(id)).Where(x=>x is not null))
          {
            fill!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, m.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing, in line with AddOnTo returning an empty sequence.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns, IfcId hookId)
    {
      // Nothing to be done here
    }

    /// <summary>
    /// Checks the port first, then the element: if either is unset, null or listed in deprecations,
    /// the relationship is removed from the database and IfcId.Null is returned. When both pass,
    /// keep is false, so null is returned and the object stays in place.
    /// </summary>
    public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
    {
      var keep = false;
      if(RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if(RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if (!keep) return null;
      Database.RemoveObject(this.IfcId);
      return (new IfcRelConnectsPortToElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingPort, RelatedElement)).IfcId;
    }

    /// <summary>
    /// Stricter than SameContent: GlobalId and OwnerHistory must also match before the content
    /// fields are compared.
    /// </summary>
    public override bool SameData(IIfcBase? item)
    {
      if (item == null) return false;
      if (!(item is IfcRelConnectsPortToElement other)) return false;
      if(GlobalId!=other.GlobalId) return false;
      if(OwnerHistory!=other.OwnerHistory) return false;
      return SameContent(other);
    }

    /// <summary>
    /// Compares the four hashed fields by entry equality, so two relationships with different
    /// GlobalIds but the same name, description and links count as the same content; links are
    /// compared as ids within their entries.
    /// </summary>
    public override bool SameContent(IIfcBase? item)
    {
      if (item == null) return false;
      if (!(item is IfcRelConnectsPortToElement other)) return false;
      if(Name!=other.Name) return false;
      if(Description!=other.Description) return false;
      if(RelatingPort!=other.RelatingPort) return false;
      if(RelatedElement!=other.RelatedElement) return false;
      return true;
    }

    /// <summary>
    /// CRC32 over name, description, relating and related entries in that order, the same fields
    /// SameContent compares; GlobalId and OwnerHistory are left out.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingPort_5);
      crc.Add(relatedElement_6);
      return crc.Inverse;
    }

    /// <summary>
    /// Empty, so this relationship does not declare itself an add-on of any other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, hashes each of the four fields together with the database and
    /// addOns rather than as raw entries, then adds a hash of the add-on list stored under this id;
    /// a null addOns or a missing entry passes a null list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var h = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, RelatingPort, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, RelatedElement, addOns);
      var myAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var l)) ? l : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
      return h.Inverse;
    }

    /// <summary>
    /// Compares field by field in the same order DeepHash hashes them, stopping at the first
    /// difference, then compares the add-on lists found under each object's own id. The two objects
    /// may live in different databases, which is how SpawnDeepCopyTo matches a source object
    /// against a target candidate.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcRelConnectsPortToElement other)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, RelatingPort, thisAddOns, other.Database, other.RelatingPort, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, RelatedElement, thisAddOns, other.Database, other.RelatedElement, itemAddOns)) return false;
      var myAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var l)) ? l : null;
      var itsAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var p)) ? p : null;
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, other.Database, itsAddOns, itemAddOns, true);
    }


  }

  /// <summary>
  /// A connection of the activity domain to the structural domain as a structural action (IfcStructuralAction) or as a structural reaction (IfcStructuralReaction) or as a load (IfcStructuralLoad). To avoid illogical loops, only one level of nesting is allowed, i.e. in a relationship between an IfcStructuralActivity and a structural load group (IfcStructuralLoadGroup) the list of structural activities (IfcStructuralActivity) does not include elements of the type IfcStructuralLoadGroup.
  /// 
  /// Attributes inherited from IfcRelConnects: <see cref="IfcRelConnects"/> (GlobalId, OwnerHistory, Name, Description,)
  /// 
  ///HISTORY New entity in IFC Release 2.0
  ///
  /// </summary>
  /// <remarks>
  /// Relationship<ul>
  ///<li>IfcStructuralConnection.ConditionInverse: from Activity&#x00A;&#x00A;The actions imposed from the activity domain on a structural connection.&lt;br&gt;
  /// from Activity&#x00A;&#x00A;The actions exerted from the activity domain on a structural connection.&lt;br&gt;
  /// This inverse attribute defines the combined structural actions applied to the connection.</li>
  /// <li>IfcStructuralLoadGroup.IsSourceOfInverse: from Targets&#x00A;&#x00A;The originating activities.</li>
  /// <li>IfcStructuralLoadGroup.TargetsInverse: from Targets&#x00A;&#x00A;Target referenced by load group.</li>
  /// <li>IfcStructuralMember.ConditionInverse: from Activity&#x00A;&#x00A;The actions on the structural member.&lt;br&gt;
  /// from Activity&#x00A;&#x00A;Calculated from structural activation of boundary conditions.</li>
  /// <li>IfcStructuralSurface.ConditionInverse: from Activity&#x00A;&#x00A;The actions on the body of the structural surface.&lt;br&gt;
  /// from Activity&#x00A;&#x00A;Calculated from structural activation of boundary &lt;br&gt;
  /// conditions.</li>
  /// </ul>
  /// </remarks>
  public sealed class IfcRelConnectsStructuralActivity : IfcRelConnects {
    /// <summary>
    /// Relating side held as a select reference: parsed with TrySelectFromIfcString using the
    /// database and written with SelectToIfcString, unlike the related activity.
    /// </summary>
    public readonly Entry<IfcId> RelatingElement;
    /// <summary>
    /// The one related activity; an unset or null entry makes GetRelatedObjectIds empty and
    /// RespawnRelationship remove the relationship.
    /// </summary>
    public readonly Entry<IfcId> RelatedStructuralActivity;

    public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsStructuralActivity;

    /// <summary>
    /// Same order as the port relationship: hash of name, description and both links first, fields
    /// set next, registration last.
    /// </summary>
    public IfcRelConnectsStructuralActivity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedStructuralActivity_6))
    {
      AddToDatabase();
    }

    private IfcRelConnectsStructuralActivity(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      this.RelatingElement = relatingElement_5;
      this.RelatedStructuralActivity = relatedStructuralActivity_6;
    }

    public static IfcRelConnectsStructuralActivity Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6)
    {
      // Duplicate GlobalIds throw here, before any id is taken.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"IfcRelConnectsStructuralActivity.Spawn : database already contains guid {globalId_1.IfcGuid}");
      // The id is MaxIfcId() + 1, e.g. a maximum of 100 gives 101.
      return new IfcRelConnectsStructuralActivity(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6);
    }

    /// <summary>
    /// Index 4 is parsed as a select with the database, so a failure there is reported as
    /// Entry&lt;SELECT (IfcId)&gt;; other indices use the plain parser. Any failure still yields a
    /// registered object, with ok false.
    /// </summary>
    public static (bool success, IfcBase result) TryRelConnectsStructuralActivityFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string s;
      var ok = true;
      // Absent attributes are read as "$", so a short data list never indexes past its end.
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsStructuralActivity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsStructuralActivity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsStructuralActivity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> relatingElement_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsStructuralActivity {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}"); relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedStructuralActivity_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelConnectsStructuralActivity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); relatedStructuralActivity_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // Registered through the public constructor regardless of ok.
      return (ok, new IfcRelConnectsStructuralActivity(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedStructuralActivity_6));
    }

    /// <summary>
    /// The relating element goes through SelectToIfcString, mirroring the select parser used on
    /// import; the activity uses plain ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return $"{this.IfcId. ToIfcString()}= IFCRELCONNECTSSTRUCTURALACTIVITY({GlobalId. ToIfcString()},{OwnerHistory. ToIfcString ()},{Name. SelectToIfcString (Database)},{Description. SelectToIfcString (Database)},{RelatingElement. SelectToIfcString (Database)},{RelatedStructuralActivity. ToIfcString ()});";
}
    /// <summary>
    /// Returns the value without checking Data or IsNull.
    /// </summary>
    public override IfcId GetRelatingObjectId() => RelatingElement.Value;

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedStructuralActivity.Data == DataEntry.Value && !RelatedStructuralActivity.Value.IsNull) yield return RelatedStructuralActivity.Value;
    }

    /// <summary>
    /// Base references first, then the element and the activity when each holds a non-null value.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds()) yield return item;
      if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) yield return RelatingElement.Value;
      if (RelatedStructuralActivity.Data == DataEntry.Value && !RelatedStructuralActivity.Value.IsNull) yield return RelatedStructuralActivity.Value;
    }

    /// <summary>
    /// Same id translation as AddCopyTo above: this id and all links go through map, and the
    /// GlobalId is kept unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var mapIfcID = this.IfcId.IfcIdCopy(map);
      var mapOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var mapName = Name.IfcIdCopy(map);
      var mapDescription = Description.IfcIdCopy(map);
      var mapRelatingElement = RelatingElement.IfcIdCopy(map);
      var mapRelatedStructuralActivity = RelatedStructuralActivity.IfcIdCopy(map);
      new IfcRelConnectsStructuralActivity(other, mapIfcID, GlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingElement, mapRelatedStructuralActivity);
    }

    /// <summary>
    /// Spawns links into target, reuses the lowest-id deep-equal object matching the content probe,
    /// or else creates and registers a new one and spawns this id's add-ons hooked to it; an id
    /// already in map is skipped.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var mapOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapRelatingElement = RelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var mapRelatedStructuralActivity = RelatedStructuralActivity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The GlobalId is replaced only when target already contains it.
        var mapGlobalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        var hash = ComputeContentHash(mapName, mapDescription, mapRelatingElement, mapRelatedStructuralActivity);
        // Unregistered probe with a null database, used only for the content lookup in target.
        var candidates = target.ExistingIfcId(new IfcRelConnectsStructuralActivity(null!, IfcId.Null, mapGlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingElement, mapRelatedStructuralActivity, hash));
        if (candidates != null)
        {
          foreach (var candidate in candidates.OrderBy(x => x.Id))
          {
            // Deep equality also compares add-on lists, so a content-hash match alone is not
            // enough for reuse.
            if (DeepEquals(thisAddOns, (IfcRelConnectsStructuralActivity)target.GetObject(candidate)!, targetAddOns, false))
            {
              map.Add(this.IfcId, candidate);
              return;
            }
          }
        }
        // New id is target's maximum plus one; registration follows explicitly.
        var m = new IfcRelConnectsStructuralActivity(target, new IfcId(target.MaxIfcId() + 1), mapGlobalId, mapOwnerHistory, mapName, mapDescription, mapRelatingElement, mapRelatedStructuralActivity, hash);
        m.AddToDatabase();
        map.Add(this.IfcId, m.IfcId);
        // Source add-ons of this id are spawned next, each hooked to the new object's id.
        if(thisAddOns!.TryGetValue(this.IfcId, out var filling) && !(filling is null))
        {
          foreach (var fill in filling.Select(id=>Database.GetObject(id)).Where(x=>x is not null))
          {
            fill!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, m.IfcId);
          }
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>? thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>? targetAddOns, IfcId hookId)
    {
      // Nothing to be done here
    }

    /// <summary>
    /// The relating element is checked before the activity; a failure of either removes this
    /// relationship and returns IfcId.Null, while null means it was left unchanged.
    /// </summary>
    public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
    {
      var keep = false;
      if(RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if(RelatedStructuralActivity.Data != DataEntry.Value || RelatedStructuralActivity.Value.IsNull || deprecations.Contains(RelatedStructuralActivity.Value))
      {
        Database.RemoveObject(this.IfcId);
        return IfcId.Null;
      }
      if (!keep) return null;
      Database.RemoveObject(this.IfcId);
      return (new IfcRelConnectsStructuralActivity(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, RelatedStructuralActivity)).IfcId;
    }

    /// <summary>
    /// GlobalId and OwnerHistory must match first; the rest is SameContent.
    /// </summary>
    public override bool SameData(IIfcBase? item)
    {
      if (item == null) return false;
      if (!(item is IfcRelConnectsStructuralActivity other)) return false;
      if(GlobalId!=other.GlobalId) return false;
      if(OwnerHistory!=other.OwnerHistory) return false;
      return SameContent(other);
    }

    /// <summary>
    /// Equality of the four hashed entries only; GlobalId and OwnerHistory are ignored.
    /// </summary>
    public override bool SameContent(IIfcBase? item)
    {
      if (item == null) return false;
      if (!(item is IfcRelConnectsStructuralActivity other)) return false;
      if(Name!=other.Name) return false;
      if(Description!=other.Description) return false;
      if(RelatingElement!=other.RelatingElement) return false;
      if(RelatedStructuralActivity!=other.RelatedStructuralActivity) return false;
      return true;
    }

    /// <summary>
    /// Same field order as SameContent and the constructors, so equal content fields give equal
    /// input to the CRC.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedStructuralActivity_6)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingElement_5);
      crc.Add(relatedStructuralActivity_6);
      return crc.Inverse;
    }

    /// <summary>
    /// No add-on targets, matching the empty SpawnAddOnTo.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Fields are hashed in the same order as DeepEquals compares them, followed by the hash of
    /// this id's add-on list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var h = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, RelatingElement, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, RelatedStructuralActivity, addOns);
      var myAddOns = (addOns is not null && addOns.TryGetValue(this.IfcId, out var l)) ? l : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
      return h.Inverse;
    }

    /// <summary>
    /// Both objects may belong to different databases; the add-on lists are looked up under each
    /// object's own id before the final set comparison.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcRelConnectsStructuralActivity other)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, RelatingElement, thisAddOns, other.Database, other.RelatingElement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals (this.Database, RelatedStructuralActivity, thisAddOns, other.Database, other.RelatedStructuralActivity, itemAddOns)) return false;
      var myAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var l)) ? l : null;
      var itsAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var p)) ? p : null;
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, other.Database, itsAddOns, itemAddOns, true);
    }


  }
}
