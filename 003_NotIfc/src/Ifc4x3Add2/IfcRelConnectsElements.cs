/*
 * Holds a relationship that links one relating element to one related element, with an optional
 * connection geometry, as entity references inside an IfcDatabase. Instances come from the public
 * constructor, which hashes the content and registers the object, from Spawn for a fresh GUID,
 * from parsing a list of STEP argument strings, or from copying into another database through an
 * id map. The three references drive serialization, relationship queries, enumeration of
 * referenced ids and rebuilding when referenced objects are deprecated. Equality comes in two
 * forms: a shallow one that compares the stored references, and a deep one that follows them
 * through the database and per-object add-on lists.
 */
using System.Collections.Generic;
using System.Linq;
using System;
namespace NotIfc.Ifc4x3Add2;

///<summary>
/// This concept describes a connection between two elements. This connection is further specified in the inheritances of this abstract concept.
/// 
/// 
/// NOTE In many cases, the connection relationship do not only reference the two elements to be connected, but also provide a connection geometry (IfcConnectionGeometry) that may define the connecting element, may specify addition properties of the connection or may provide further links to connection constraints (IfcConnectionConstraint). Access to the connection geometry is through the attribute ConnectionGeometry at the relationship object, or given the element through inverse relationships to objects placed into select.HistoryExtractChangesAs('RelAssociatesMaterial',14)/select.HistoryExtractChangesAs('RelAssociatesMaterial',14).
/// 
/// HISTORY New entity in IFC2x2
/// </summary>
#nullable disable
public class IfcRelConnectsElements : IfcRelConnects
{
    /// <summary>
    /// Each reference pairs a Data kind with an id; methods here treat it as usable only when Data
    /// is DataEntry.Value and the id is not null.
    /// </summary>
    public readonly Entry<IfcId> ConnectionGeometry;

    public readonly Entry<IfcId> RelatingElement;

    public readonly Entry<IfcId> RelatedElement;

    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcRelConnectsElements;
    }
    /// <summary>
    /// Hashes only Name, Description and the three references, never GlobalId or OwnerHistory,
    /// which matches what SameContent compares. It then chains to the protected constructor and
    /// registers the result.
    /// </summary>
    public IfcRelConnectsElements(
        IfcDatabase database,
        IfcId id,
        Obtevia.QGuid globalId_1,
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> connectionGeometry_5,
        Entry<IfcId> relatingElement_6,
        Entry<IfcId> relatedElement_7)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7))
    {
        // Runs after the chained constructor has set every field, so the database receives a
        // complete object.
        AddToDatabase();
    }
    /// <summary>
    /// Stores the fields and the given hash but does not call AddToDatabase; only the public
    /// constructor registers.
    /// </summary>
    protected IfcRelConnectsElements(
        IfcDatabase database,
        IfcId id,
        Obtevia.QGuid globalId_1,
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> connectionGeometry_5,
        Entry<IfcId> relatingElement_6,
        Entry<IfcId> relatedElement_7,
        uint contentHash)
        :
        base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
        ConnectionGeometry = connectionGeometry_5;
        RelatingElement = relatingElement_6;
        RelatedElement = relatedElement_7;
    }
    public static IfcRelConnectsElements Spawn(
        IfcDatabase db,
        Obtevia.QGuid globalId_1,
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> connectionGeometry_5,
        Entry<IfcId> relatingElement_6,
        Entry<IfcId> relatedElement_7)
    {
        // The duplicate GUID check comes before any id is allocated, so a rejected call leaves the
        // database untouched.
        if (db.GetIfcIdForGuid(globalId_1).HasValue)
        {
            throw new Exception("IfcRelConnectsElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }

        // The new id is one above the current maximum, so a database whose highest id is 41 gets
        // 42. Registration happens inside the public constructor.
        return new IfcRelConnectsElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7);
    }
    /// <summary>
    /// Reads indices 1 to 6 as owner history, name, description, connection geometry, relating
    /// element and related element; index 0 is not read and the GUID arrives as a parameter. A
    /// failed argument is logged, replaced by a null entry and marks success false, but parsing
    /// carries on.
    /// </summary>
    public static (bool, IfcBase) TryRelConnectsElementsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
        var success = true;
        string arg;
        // Missing trailing arguments count as "$", so a list of 4 strings reads indices 4 to 6 as
        // "$".
        arg = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
        }
        arg = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            name_3 = new(DataEntry.Null, IfcId.Null);
        }
        arg = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            description_4 = new(DataEntry.Null, IfcId.Null);
        }
        arg = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> connectionGeometry_5))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            connectionGeometry_5 = new(DataEntry.Null, IfcId.Null);
        }
        arg = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> relatingElement_6))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            relatingElement_6 = new(DataEntry.Null, IfcId.Null);
        }
        arg = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> relatedElement_7))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            relatedElement_7 = new(DataEntry.Null, IfcId.Null);
        }
        // Goes through the public constructor, so the object is added to the database even when
        // success is false.
        return (success, new IfcRelConnectsElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7));
    }
    /// <summary>
    /// Writes the attributes in the same order the parser reads them. Name and Description are
    /// serialized through SelectToIfcString with the database, while the three references use plain
    /// ToIfcString.
    /// </summary>
    public override string ToString()
    {
        return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSELEMENTS(" +
          global::ImportIO.ToIfcString(GlobalId)
          + "," + ImportIO.ToIfcString(OwnerHistory)
          + "," + ImportIO.SelectToIfcString(Name, Database)
          + "," + ImportIO.SelectToIfcString(Description, Database)
          + "," + ImportIO.ToIfcString(ConnectionGeometry)
          + "," + ImportIO.ToIfcString(RelatingElement)
          + "," + ImportIO.ToIfcString(RelatedElement)
          + ");";
    }
    public override IfcId GetRelatingObjectId()
    {
        // Returns the stored id without checking Data or null, unlike GetRelatedObjectIds.
        return RelatingElement.Value;
    }
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
        // Yields zero or one id; an unset or null reference yields nothing.
        if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull)
        {
            yield return RelatedElement.Value;
        }

    }
    /// <summary>
    /// Yields the base class ids first, then up to three ids in attribute order, skipping unset or
    /// null references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (var id in base.ReferencedIfcIds())
        {
            yield return id;
        }
        if (ConnectionGeometry.Data == DataEntry.Value && !ConnectionGeometry.Value.IsNull)
        { yield return ConnectionGeometry.Value; }
        if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull)
        { yield return RelatingElement.Value; }
        if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull)
        { yield return RelatedElement.Value; }
    }
    /// <summary>
    /// Every reference is remapped through the map, while GlobalId is reused unchanged. The new
    /// object registers itself in the other database through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var newIfcId = IfcId.IfcIdCopy(map);
        var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        var name_3 = Name.IfcIdCopy(map);
        var description_4 = Description.IfcIdCopy(map);
        var connectionGeometry_5 = ConnectionGeometry.IfcIdCopy(map);
        var relatingElement_6 = RelatingElement.IfcIdCopy(map);
        var relatedElement_7 = RelatedElement.IfcIdCopy(map);
        new IfcRelConnectsElements(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7);
    }
    /// <summary>
    /// Returns null when nothing changes, IfcId.Null when the relationship is removed, and the new
    /// id when it is rebuilt.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
        var rebuild = false;
        var connectionGeometry_5 = ConnectionGeometry;
        if (ConnectionGeometry.Data == DataEntry.Value)
        {
            if (deprecations.Contains(ConnectionGeometry.Value))
            {
                rebuild = true;
                // A deprecated geometry becomes a null id that keeps DataEntry.Value, and it only
                // marks a rebuild; the element checks below can still remove the relationship.
                connectionGeometry_5 = new(DataEntry.Value, IfcId.Null);
            }
        }
        // Removal happens if either element is unset, null or deprecated. For example, a valid
        // relating element with a deprecated related element makes the second clause true, so the
        // object is removed whatever the geometry.
        if (!(RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull && !deprecations.Contains(RelatingElement.Value))
    || !(RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull && !deprecations.Contains(RelatedElement.Value)))
        {
            Database.RemoveObject(IfcId);
            return IfcId.Null;
        }
        if (!rebuild)
        {
            return null;
        }
        // The old object is removed before its replacement is created with the same GlobalId, the
        // same other references and a new id of maximum plus one.
        Database.RemoveObject(IfcId);
        return new IfcRelConnectsElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, connectionGeometry_5, RelatingElement, RelatedElement).IfcId;
    }
    /// <summary>
    /// Requires equal GlobalId and OwnerHistory on top of everything SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item is IfcRelConnectsElements other)
        {
            if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
        }
        return false;
    }
    /// <summary>
    /// Compares the stored reference entries with ==, not the objects they point to. The pattern
    /// match also accepts derived types, so the ClassId check limits a true result to objects whose
    /// ClassId is IfcRelConnectsElements.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcRelConnectsElements other)
        {
            if (IfcClassId.IfcRelConnectsElements == other.ClassId())
            {
                if (Name == other.Name)
                {
                    if (Description == other.Description)
                    {
                        if (ConnectionGeometry == other.ConnectionGeometry)
                        {
                            if (RelatingElement == other.RelatingElement)
                            {
                                if (RelatedElement == other.RelatedElement)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Feeds the five entries in a fixed order and returns the CRC's Inverse, so reordering the Add
    /// calls changes every stored hash.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7)
    {
        var crc = new Obtevia.Crc32();
        crc.Add(name_3);
        crc.Add(description_4);
        crc.Add(connectionGeometry_5);
        crc.Add(relatingElement_6);
        crc.Add(relatedElement_7);
        return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
        // No targets are reported as receiving this object as an add-on.
        return Enumerable.Empty<IfcId>();

    }
    /// <summary>
    /// Hashes the referenced content through the database rather than the raw ids. It then hashes
    /// the add-on list stored under this object's id, passing null when the map is null or has no
    /// entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
        var hash = new Obtevia.Crc32();
        hash.AddDeepHash(Database, Name, addOns);
        hash.AddDeepHash(Database, Description, addOns);
        hash.AddDeepHash(Database, ConnectionGeometry, addOns);
        hash.AddDeepHash(Database, RelatingElement, addOns);
        hash.AddDeepHash(Database, RelatedElement, addOns);
        var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var addOns1)) ? addOns1 : null;
        hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
        return hash.Inverse;
    }

    /// <summary>
    /// Checks attributes in the same order as DeepHash and stops at the first mismatch; each pair
    /// is resolved in its own object's database.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null)
        {
            return false;
        }
        var item_Cast = item as IfcRelConnectsElements;
        if (item_Cast == null)
        {
            return false;
        }

        if (IfcClassId.IfcRelConnectsElements != item_Cast.ClassId())
        {
            return false;
        }

        if (!ImportDeepComparison.DeepEquals(Database, (Name), thisAddOns, item_Cast.Database, (item_Cast.Name), itemAddOns))
        {
            return false;
        }
        if (!ImportDeepComparison.DeepEquals(Database, (Description), thisAddOns, item_Cast.Database, (item_Cast.Description), itemAddOns))
        {
            return false;
        }
        if (!ImportDeepComparison.DeepEquals(Database, (ConnectionGeometry), thisAddOns, item_Cast.Database, (item_Cast.ConnectionGeometry), itemAddOns))
        {
            return false;
        }
        if (!ImportDeepComparison.DeepEquals(Database, (RelatingElement), thisAddOns, item_Cast.Database, (item_Cast.RelatingElement), itemAddOns))
        {
            return false;
        }
        if (!ImportDeepComparison.DeepEquals(Database, (RelatedElement), thisAddOns, item_Cast.Database, (item_Cast.RelatedElement), itemAddOns))
        {
            return false;
        }
        // Each side looks up its add-on list by its own id in its own map, so objects with
        // different ids in different databases can still compare equal.
        var thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns2)) ? thisAddOns2 : null;
        var itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(item_Cast.IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns1, thisAddOns, item_Cast.Database, itemAddOns1, itemAddOns, true);
    }
}
