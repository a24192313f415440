/*
 * Holds an IFC2X3 linear force load in an IfcDatabase: a Name reference plus three force and three
 * moment components, with no global id or owner history. Unlike IfcStructuralLoadGroup.Spawn,
 * which rejects a duplicate guid, Spawn here deduplicates by content. It hashes the values and
 * probes the database with an unregistered object, then returns the matching entity with the
 * smallest id, creating and registering a new one only when nothing matches. The parser, AddCopyTo
 * and the public constructor register directly. The equality methods and the deep hash use the
 * same fields as the shallow content hash.
 */
using System;
using System.Linq;
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
  // IFC data type IfcStructuralLoadLinearForce from schema IFC2X3
  // IFC data type: ENTITY
  public sealed class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
  {
    /// <summary>
    /// IFC name : 'LinearForceX'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearForceX;
    /// <summary>
    /// IFC name : 'LinearForceY'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearForceY;
    /// <summary>
    /// IFC name : 'LinearForceZ'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearForceZ;
    /// <summary>
    /// IFC name : 'LinearMomentX'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearMomentX;
    /// <summary>
    /// IFC name : 'LinearMomentY'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearMomentY;
    /// <summary>
    /// IFC name : 'LinearMomentZ'. IFC type : REAL.
    /// </summary>
    public readonly Entry<double> LinearMomentZ;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcStructuralLoadLinearForce;
    }

    /* Constructor */
    public IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7)
      : this(database, id, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, 
        ComputeContentHash(name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7))
    {
      // Registration happens only after the private constructor has set all six components and the
      // base has the hash; the private constructor never registers by itself, and Spawn relies on
      // that.
      AddToDatabase();
    }

    // Constructor with known hash 
    private IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7, uint contentHash)
        : base(database, id, name_1, contentHash)
    {
      // The base keeps Name and the content hash; the six readonly components are stored here and
      // stay fixed, so they keep matching the hash passed in.
      LinearForceX = linearForceX_2 ;
      LinearForceY = linearForceY_3 ;
      LinearForceZ = linearForceZ_4 ;
      LinearMomentX = linearMomentX_5 ;
      LinearMomentY = linearMomentY_6 ;
      LinearMomentZ = linearMomentZ_7 ;
    }

    /// <summary>
    /// Create or reference a IfcStructuralLoadLinearForce in the database.
    /// </summary>
    public static IfcStructuralLoadLinearForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7)
    {
      // Calculate hash code 
      uint contentHash =
        ComputeContentHash(name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7);

      // Find existing 
      IEnumerable<IfcId> ids = db.ExistingIfcId(
        new IfcStructuralLoadLinearForce(null, IfcId.Null, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, contentHash));
      // A null result means no entity with matching content exists; otherwise the lowest id among
      // the matches is chosen, e.g. matches #15 and #9 give #9, so repeated calls with the same
      // values return the same object while it remains the lowest match.
      if (ids != null)
        return (IfcStructuralLoadLinearForce) db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));

      // Create new 
      IfcStructuralLoadLinearForce item = new IfcStructuralLoadLinearForce(db, new IfcId(db.MaxIfcId() + 1),
          name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, contentHash);

      // The private constructor used just above does not register, so this explicit call adds the
      // new item; the probe object built earlier with a null database is never registered
      // anywhere.
      item.AddToDatabase();
      return item ;
    }

    // Parse from Ifc string 
    public static (bool, IfcBase) TryStructuralLoadLinearForceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string tmp;
      // Cleared by any attribute that fails to parse; parsing continues so every bad attribute is
      // reported.
      bool noError = true;
      // Here index 0 is the Name, and indexes 1 to 6 are the three forces followed by the three
      // moments; any index past the end of data is read as "$", the Part 21 unset token.
      tmp = (0 < data.Count ? data[0] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> name_1))
      {
        noError = false;
        // The error text carries the record id and the raw token that could not be parsed.
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      tmp = (1 < data.Count ? data[1] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearForceX_2))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        // A component that fails to parse becomes 0 inside a Null entry, so the number is paired
        // with a non-Value state.
        linearForceX_2 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (2 < data.Count ? data[2] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearForceY_3))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        linearForceY_3 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (3 < data.Count ? data[3] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearForceZ_4))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        linearForceZ_4 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (4 < data.Count ? data[4] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearMomentX_5))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        linearMomentX_5 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (5 < data.Count ? data[5] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearMomentY_6))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        linearMomentY_6 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (6 < data.Count ? data[6] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> linearMomentZ_7))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        linearMomentZ_7 = new Entry<double>(DataEntry.Null, 0); ;
      }
      // Built through the public constructor, so the item is hashed and registered even when some
      // attributes failed; noError tells the caller whether that happened.
      IfcBase item = new IfcStructuralLoadLinearForce(database, id, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7);
      return (noError, item);
    }


    /* Part 21 string representation */
    public override string ToString()
    {
      // Writes the attributes in the order the parser reads them: Name through SelectToIfcString
      // with the database, then the six components.
      return ImportIO.ToIfcString(IfcId) + "= "
          + "IFCSTRUCTURALLOADLINEARFORCE(" + ImportIO.SelectToIfcString(Name, Database) + ","
          + ImportIO.ToIfcString(LinearForceX) + "," + ImportIO.ToIfcString(LinearForceY) + ","
          + ImportIO.ToIfcString(LinearForceZ) + "," + ImportIO.ToIfcString(LinearMomentX) + ","
          + ImportIO.ToIfcString(LinearMomentY) + "," + ImportIO.ToIfcString(LinearMomentZ) + ");";
    }

    /// <summary>
    /// Element with IFC express type 'set' that contains ids to all other referenced data.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Adds nothing to the inherited references because the six components are plain numbers.
      return base.ReferencedIfcIds();
    }

    // Create a copy of the data in this object. 
    /// <summary>
    /// Add a copy of the data in this object to the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Only ids are translated through map, namely the record's own id and Name; the numeric
      // components are copied as they are, and the public constructor rehashes the values and
      // registers the copy in other.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> name_1 = Name.IfcIdCopy(map);
      new IfcStructuralLoadLinearForce(other, id, name_1, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ);
    }

    // Object equality 

    public override bool SameData(IIfcBase item)
    {
      // With no global id or owner history to compare, data equality is the same as content
      // equality.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Compares the same seven attributes that ComputeContentHash feeds into the CRC; keep both
      // in step.
      return item is IfcStructuralLoadLinearForce x
        && Name == x.Name
        && LinearForceX == x.LinearForceX
        && LinearForceY == x.LinearForceY
        && LinearForceZ == x.LinearForceZ
        && LinearMomentX == x.LinearMomentX
        && LinearMomentY == x.LinearMomentY
         && LinearMomentZ == x.LinearMomentZ;
    }

    // Object identity

    // Content based hash (ignoring globalId, ownerHistory and guid)
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7)
    {
      // Bytes are added in attribute order and the CRC depends on that order, so reordering these
      // calls changes the hashes that Spawn compares when it looks for existing entities.
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, name_1);
      ImportIO.Add(crc, linearForceX_2);
      ImportIO.Add(crc, linearForceY_3);
      ImportIO.Add(crc, linearForceZ_4);
      ImportIO.Add(crc, linearMomentX_5);
      ImportIO.Add(crc, linearMomentY_6);
      ImportIO.Add(crc, linearMomentZ_7);
      // The inverted CRC is the content hash given to the base and used for Spawn's lookup.
      return crc.Inverse;
    }

    // Object deep identity 

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    // Deep recursive content based hash 
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Assemble crc for content of the constructor declaration 
      Crc32 crc = new Crc32();
      // Name goes through AddDeepHash with the add-on map, while the six components add the same
      // bytes as in ComputeContentHash.
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportIO.Add(crc, LinearForceX);
      ImportIO.Add(crc, LinearForceY);
      ImportIO.Add(crc, LinearForceZ);
      ImportIO.Add(crc, LinearMomentX);
      ImportIO.Add(crc, LinearMomentY);
      ImportIO.Add(crc, LinearMomentZ);
      // Is this remnant of a deep hash synthesis ? 
      List<IfcId> addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnTmp) ? addOnTmp : null);
      // Include the AddOn's in the deep hash 
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true) );
      // The add-on list for this id, null when absent, was hashed in just before, so the returned
      // value covers both the fields and the add-ons.
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any other type, and null, is not deep-equal.
      if (!(item is IfcStructuralLoadLinearForce x))
        return false;
      // Is this remnant of a deep hash synthesis ? 
      List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnTmp) ? addOnTmp : null);
      // Each object finds its add-on list in its own map under its own id.
      List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemAddOnTmp) ? itemAddOnTmp : null);
      // Checks run in the same order as DeepHash: Name deeply, the six components directly, then
      // the add-on sets; keep both methods in step.
      return ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)
        && LinearForceX == x.LinearForceX
        && LinearForceY == x.LinearForceY
        && LinearForceZ == x.LinearForceZ
        && LinearMomentX == x.LinearMomentX
        && LinearMomentY == x.LinearMomentY
        && LinearMomentZ == x.LinearMomentZ
        && SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true) ;
    }
    
  } // class
} // namespace
