/*
 * Represents a rational B-spline surface record inside an IfcDatabase. It adds a two-level grid of
 * weights to the attributes held by IfcBSplineSurfaceWithKnots, and it parses, writes, copies,
 * hashes and compares all thirteen attributes. Objects enter a database in three ways: through the
 * public constructor, through Spawn (which reuses an existing match when the database reports
 * one), or through the string parser, which itself calls the public constructor. Every
 * construction path computes a CRC-based content hash over the same attributes, in the same order,
 * that SameContent compares. DeepHash and DeepEquals keep that order but follow control point
 * references through the database and also take in add-on sets.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots
  {
    /// <summary>
    /// Weight grid for the control points, held as nested read-only collections. It is the only
    /// attribute this class stores itself; every other attribute is passed to the base constructor.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> WeightsData;

    /// <summary>
    /// Returns the tag for this exact entity type, overriding the tag reported by the base class.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRationalBSplineSurfaceWithKnots;
    }

    /// <summary>
    /// Computes the content hash from the arguments, chains to the private constructor, then
    /// registers the object with AddToDatabase. The parser and AddCopyTo both go through here, so
    /// each object they build is registered in the database passed in, under the id given.
    /// </summary>
    public IfcRationalBSplineSurfaceWithKnots(IfcDatabase database, IfcId id,
      Entry<int> uDegree_1,
      Entry<int> vDegree_2,
      Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3,
      Entry<IfcBSplineSurfaceForm> surfaceForm_4,
      Entry<LOGICAL> uClosed_5,
      Entry<LOGICAL> vClosed_6,
      Entry<LOGICAL> selfIntersect_7,
      Entry<ReadOnlyCollection<int>> uMultiplicities_8,
      Entry<ReadOnlyCollection<int>> vMultiplicities_9,
      Entry<ReadOnlyCollection<double>> uKnots_10,
      Entry<ReadOnlyCollection<double>> vKnots_11,
      Entry<IfcKnotType> knotSpec_12,
      Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13) : this(database, id, uDegree_1,
      vDegree_2,
      controlPointsList_3,
      surfaceForm_4,
      uClosed_5,
      vClosed_6,
      selfIntersect_7,
      uMultiplicities_8,
      vMultiplicities_9,
      uKnots_10,
      vKnots_11,
      knotSpec_12,
      weightsData_13, ComputeContentHash(uDegree_1,
        vDegree_2,
        controlPointsList_3,
        surfaceForm_4,
        uClosed_5,
        vClosed_6,
        selfIntersect_7,
        uMultiplicities_8,
        vMultiplicities_9,
        uKnots_10,
        vKnots_11,
        knotSpec_12,
        weightsData_13))
    {
      // Registration runs only after the private constructor has stored WeightsData, so the object
      // is fully populated when it is added.
      AddToDatabase();
    }

    /// <summary>
    /// Stores the attributes and the precomputed hash but registers nothing. This lets Spawn build
    /// a probe with a null database and IfcId.Null without that probe entering any database.
    /// </summary>
    private IfcRationalBSplineSurfaceWithKnots(IfcDatabase database, IfcId id,
      Entry<int> uDegree_1,
      Entry<int> vDegree_2,
      Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3,
      Entry<IfcBSplineSurfaceForm> surfaceForm_4,
      Entry<LOGICAL> uClosed_5,
      Entry<LOGICAL> vClosed_6,
      Entry<LOGICAL> selfIntersect_7,
      Entry<ReadOnlyCollection<int>> uMultiplicities_8,
      Entry<ReadOnlyCollection<int>> vMultiplicities_9,
      Entry<ReadOnlyCollection<double>> uKnots_10,
      Entry<ReadOnlyCollection<double>> vKnots_11,
      Entry<IfcKnotType> knotSpec_12,
      Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13,
      uint contentHash) : base(database, id, uDegree_1,
      vDegree_2,
      controlPointsList_3,
      surfaceForm_4,
      uClosed_5,
      vClosed_6,
      selfIntersect_7,
      uMultiplicities_8,
      vMultiplicities_9,
      uKnots_10,
      vKnots_11,
      knotSpec_12,
      contentHash)
    {
      WeightsData = weightsData_13;
    }

    /// <summary>
    /// Returns an object with these attributes, creating and registering a new one only when the
    /// database reports no existing match.
    /// </summary>
    public static IfcRationalBSplineSurfaceWithKnots Spawn(
      IfcDatabase db,
      Entry<int> uDegree_1,
      Entry<int> vDegree_2,
      Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3,
      Entry<IfcBSplineSurfaceForm> surfaceForm_4,
      Entry<LOGICAL> uClosed_5,
      Entry<LOGICAL> vClosed_6,
      Entry<LOGICAL> selfIntersect_7,
      Entry<ReadOnlyCollection<int>> uMultiplicities_8,
      Entry<ReadOnlyCollection<int>> vMultiplicities_9,
      Entry<ReadOnlyCollection<double>> uKnots_10,
      Entry<ReadOnlyCollection<double>> vKnots_11,
      Entry<IfcKnotType> knotSpec_12,
      Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13)
    {
      // The hash is computed once and handed to both the probe and, if needed, the new object, so
      // the collections are walked a single time.
      var contentHash = ComputeContentHash(uDegree_1,
          vDegree_2,
          controlPointsList_3,
          surfaceForm_4,
          uClosed_5,
          vClosed_6,
          selfIntersect_7,
          uMultiplicities_8,
          vMultiplicities_9,
          uKnots_10,
          vKnots_11,
          knotSpec_12,
          weightsData_13);
      // The probe comes from the private constructor, so it never enters a database. ExistingIfcId
      // returns the ids it judges to match the probe, or null when there are none.
      var existingIds = db.ExistingIfcId(new IfcRationalBSplineSurfaceWithKnots(null, IfcId.Null,
          uDegree_1,
          vDegree_2,
          controlPointsList_3,
          surfaceForm_4,
          uClosed_5,
          vClosed_6,
          selfIntersect_7,
          uMultiplicities_8,
          vMultiplicities_9,
          uKnots_10,
          vKnots_11,
          knotSpec_12,
          weightsData_13,
          contentHash));
      if (existingIds != null)
      {
        // When several ids match, the smallest numeric Id is chosen. For example, matches 12 and 7
        // yield object 7, regardless of the order ExistingIfcId lists them.
        return (IfcRationalBSplineSurfaceWithKnots) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      }
      // A new object gets the next id above the current maximum, e.g. 41 when MaxIfcId returns 40.
      // It is registered explicitly because the private constructor does not do so.
      var result = new IfcRationalBSplineSurfaceWithKnots(db, new IfcId(db.MaxIfcId() + 1),
        uDegree_1,
        vDegree_2,
        controlPointsList_3,
        surfaceForm_4,
        uClosed_5,
        vClosed_6,
        selfIntersect_7,
        uMultiplicities_8,
        vMultiplicities_9,
        uKnots_10,
        vKnots_11,
        knotSpec_12,
        weightsData_13,
        contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses the thirteen attribute strings in schema order, from index 0 for UDegree to index 12
    /// for WeightsData. A value that fails to parse is logged as an error, sets success to false
    /// and is replaced by a Null entry holding a zero, NULL or empty default. An object is
    /// therefore always built, and registered through the public constructor, even when success is
    /// false.
    /// </summary>
    public static (bool Success, IfcBase Item) TryRationalBSplineSurfaceWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string param;
      bool success = true;

      // A position past the end of data is read as "$". For example, when data holds only 12
      // entries, index 12 becomes "$" and WeightsData is parsed from that rather than indexing out
      // of range.
      param = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<int> UDegree_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + param);
        // The fallback gives the variable a definite Null entry with value 0, so construction
        // below can proceed after a failed parse.
        UDegree_1 = new Entry<int>(DataEntry.Null, 0);
      }

      param = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<int> VDegree_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + param);
        VDegree_2 = new Entry<int>(DataEntry.Null, 0);
      }

      param = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> ControlPointsList_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> from " + param);
        // Collection fallbacks take a shared empty collection value from ImportIO rather than
        // building a new one for each failure.
        ControlPointsList_3 = new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null, ImportIO.EmptyIfcIdCollectionCollection);
      }

      param = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<IfcBSplineSurfaceForm> SurfaceForm_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBSplineSurfaceForm> from " + param);
        SurfaceForm_4 = new Entry<IfcBSplineSurfaceForm>(DataEntry.Null, IfcBSplineSurfaceForm.NULL);
      }

      param = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<LOGICAL> UClosed_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + param);
        UClosed_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }

      param = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<LOGICAL> VClosed_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + param);
        VClosed_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }

      param = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<LOGICAL> SelfIntersect_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + param);
        SelfIntersect_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }

      param = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<int>> UMultiplicities_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + param);
        UMultiplicities_8 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
      }

      param = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<int>> VMultiplicities_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + param);
        VMultiplicities_9 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
      }

      param = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<double>> UKnots_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + param);
        UKnots_10 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }

      param = 10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<double>> VKnots_11))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + param);
        VKnots_11 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }

      param = 11 < data.Count ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<IfcKnotType> KnotSpec_12))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcKnotType> from " + param);
        KnotSpec_12 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL);
      }

      param = 12 < data.Count ? data[12] : "$";
      if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> WeightsData_13))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcRationalBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + param);
        WeightsData_13 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
      }

      // success only reports whether every field parsed; the object is returned either way.
      return (success, new IfcRationalBSplineSurfaceWithKnots(database, id, UDegree_1,
        VDegree_2,
        ControlPointsList_3,
        SurfaceForm_4,
        UClosed_5,
        VClosed_6,
        SelfIntersect_7,
        UMultiplicities_8,
        VMultiplicities_9,
        UKnots_10,
        VKnots_11,
        KnotSpec_12,
        WeightsData_13));
    }

    /// <summary>
    /// Writes the entity as a single line: id, an equals sign, the upper-case entity name, then the
    /// thirteen attributes comma separated and closed with ");". The attributes appear in the same
    /// order as the parser's indices 0 to 12, so a line written here lines up with how
    /// TryRationalBSplineSurfaceWithKnotsFromIfcString reads its data list.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCRATIONALBSPLINESURFACEWITHKNOTS(" + 
        ImportIO.ToIfcString(this.UDegree) + "," +
        ImportIO.ToIfcString(this.VDegree) + "," +
        ImportIO.ToIfcString(this.ControlPointsList) + "," +
        ImportIO.ToIfcString(this.SurfaceForm) + "," +
        ImportIO.ToIfcString(this.UClosed) + "," +
        ImportIO.ToIfcString(this.VClosed) + "," +
        ImportIO.ToIfcString(this.SelfIntersect) + "," +
        ImportIO.ToIfcString(this.UMultiplicities) + "," +
        ImportIO.ToIfcString(this.VMultiplicities) + "," +
        ImportIO.ToIfcString(this.UKnots) + "," +
        ImportIO.ToIfcString(this.VKnots) + "," +
        ImportIO.ToIfcString(this.KnotSpec) + "," +
        ImportIO.ToIfcString(this.WeightsData) + ");";
    }

    /// <summary>
    /// The weights hold no ids, so nothing is added to what the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Copies this object into another database. Its own id and the control point ids are
    /// translated through map with IfcIdCopy; every other attribute holds plain values and is
    /// passed across unchanged. The public constructor registers the copy in other, so no reference
    /// to it is kept here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId copyId = this.IfcId.IfcIdCopy(map);
      Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> ControlPointsList_3 = ControlPointsList.IfcIdCopy(map);
      new IfcRationalBSplineSurfaceWithKnots(other,
        copyId,
        UDegree,
        VDegree,
        ControlPointsList_3,
        SurfaceForm,
        UClosed,
        VClosed,
        SelfIntersect,
        UMultiplicities,
        VMultiplicities,
        UKnots,
        VKnots,
        KnotSpec,
        WeightsData);
    }

    /// <summary>
    /// For this entity, data equality is the same check as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Returns false for null and for any other type, including a plain
      // IfcBSplineSurfaceWithKnots.
      if (item != null && item is IfcRationalBSplineSurfaceWithKnots)
      {
        IfcRationalBSplineSurfaceWithKnots other = (IfcRationalBSplineSurfaceWithKnots) item;
        // Scalars and enums are compared with ==, and collections with ContentEquals. Control
        // points are compared as ids, not by the points they refer to; DeepEquals compares the
        // referenced points instead.
        return true && (UDegree == other.UDegree) && (VDegree == other.VDegree) && (ControlPointsList.ContentEquals(other.ControlPointsList)) && (SurfaceForm == other.SurfaceForm) && (UClosed == other.UClosed) && (VClosed == other.VClosed) && (SelfIntersect == other.SelfIntersect) && (UMultiplicities.ContentEquals(other.UMultiplicities)) && (VMultiplicities.ContentEquals(other.VMultiplicities)) && (UKnots.ContentEquals(other.UKnots)) && (VKnots.ContentEquals(other.VKnots)) && (KnotSpec == other.KnotSpec) && (WeightsData.ContentEquals(other.WeightsData));
      }
      return false;
    }


    /// <summary>
    /// Builds a CRC-32 over the attributes in declaration order. It covers the same attributes
    /// SameContent compares, so objects with equal content produce equal hashes.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<int> uDegree_1,
      Entry<int> vDegree_2,
      Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3,
      Entry<IfcBSplineSurfaceForm> surfaceForm_4,
      Entry<LOGICAL> uClosed_5,
      Entry<LOGICAL> vClosed_6,
      Entry<LOGICAL> selfIntersect_7,
      Entry<ReadOnlyCollection<int>> uMultiplicities_8,
      Entry<ReadOnlyCollection<int>> vMultiplicities_9,
      Entry<ReadOnlyCollection<double>> uKnots_10,
      Entry<ReadOnlyCollection<double>> vKnots_11,
      Entry<IfcKnotType> knotSpec_12,
      Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, uDegree_1);
      ImportIO.Add(crc, vDegree_2);
      crc.Add(controlPointsList_3);
      // An enum entry contributes its Data state byte, and adds its value byte only when that
      // state is Value. Two Null entries therefore hash alike whatever placeholder value they
      // hold.
      crc.Add((byte) surfaceForm_4.Data);
			if (surfaceForm_4.Data == DataEntry.Value)
			{
				crc.Add((byte) surfaceForm_4.Value);
			}
      ImportIO.Add(crc, uClosed_5);
      ImportIO.Add(crc, vClosed_6);
      ImportIO.Add(crc, selfIntersect_7);
      crc.Add(uMultiplicities_8);
      crc.Add(vMultiplicities_9);
      crc.Add(uKnots_10);
      crc.Add(vKnots_11);
      // KnotSpec follows the same state-then-value pattern as SurfaceForm above.
      crc.Add((byte) knotSpec_12.Data);
			if (knotSpec_12.Data == DataEntry.Value)
			{
				crc.Add((byte) knotSpec_12.Value);
			}
      crc.Add(weightsData_13);
      // Returns the CRC's Inverse, the same final form DeepHash uses.
      return crc.Inverse;
    }

    /// <summary>
    /// This entity reports no ids through AddOnTo.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes in the same order as ComputeContentHash, except that control points go through
    /// ImportDeepComparison.AddDeepHash with the database and add-on map instead of being hashed as
    /// raw ids.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, UDegree);
      ImportIO.Add(crc, VDegree);
      ImportDeepComparison.AddDeepHash(crc, Database, ControlPointsList, addOns);
      crc.Add((byte) SurfaceForm.Data);
      if (SurfaceForm.Data == DataEntry.Value)
      {
        crc.Add((byte) SurfaceForm.Value);
      }
      ImportIO.Add(crc, UClosed);
      ImportIO.Add(crc, VClosed);
      ImportIO.Add(crc, SelfIntersect);
      crc.Add(UMultiplicities);
      crc.Add(VMultiplicities);
      crc.Add(UKnots);
      crc.Add(VKnots);
      crc.Add((byte) KnotSpec.Data);
      if (KnotSpec.Data == DataEntry.Value)
      {
        crc.Add((byte) KnotSpec.Value);
      }
      crc.Add(WeightsData);
      List<IfcId> eAddOn;
      // Add-ons are looked up under this object's own id; a null map or a missing key gives null.
      // That null is still passed to DeepHashExpressSet, so its result is mixed into the hash in
      // every case.
      List<IfcId> addOn = addOns != null && addOns.TryGetValue(IfcId, out eAddOn) ? eAddOn : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares attributes in the same order DeepHash hashes them and returns false at the first
    /// mismatch. Control points are compared across both databases by
    /// ImportDeepComparison.DeepEquals; the remaining attributes are compared the same way
    /// SameContent compares them.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcRationalBSplineSurfaceWithKnots))
      {
        return false;
      }
      IfcRationalBSplineSurfaceWithKnots other = (IfcRationalBSplineSurfaceWithKnots) item;
      if (UDegree != other.UDegree)
      {
        return false;
      }
      if (VDegree != other.VDegree)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, ControlPointsList, thisAddOns, other.Database, other.ControlPointsList, itemAddOns))
      {
        return false;
      }
      if (SurfaceForm != other.SurfaceForm)
      {
        return false;
      }
      if (UClosed != other.UClosed)
      {
        return false;
      }
      if (VClosed != other.VClosed)
      {
        return false;
      }
      if (SelfIntersect != other.SelfIntersect)
      {
        return false;
      }
      if (!UMultiplicities.ContentEquals(other.UMultiplicities))
      {
        return false;
      }
      if (!VMultiplicities.ContentEquals(other.VMultiplicities))
      {
        return false;
      }
      if (!UKnots.ContentEquals(other.UKnots))
      {
        return false;
      }
      if (!VKnots.ContentEquals(other.VKnots))
      {
        return false;
      }
      if (KnotSpec != other.KnotSpec)
      {
        return false;
      }
      if (!WeightsData.ContentEquals(other.WeightsData))
      {
        return false;
      }
      List<IfcId> eThisAddOn;
      // Each side's add-ons come from its own map under its own id, with null for a missing map or
      // key. The two add-on sets are compared last.
      List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out eThisAddOn) ? eThisAddOn : null;
      List<IfcId> eItemAddOn;
      List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out eItemAddOn) ? eItemAddOn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
    }
  }
}
