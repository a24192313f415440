/*
 * Holds one IFC2x3 rational Bezier curve record in an IfcDatabase, adding a list of double weights
 * to the attributes kept by IfcBezierCurve. The record has no GlobalId, so Spawn reuses content
 * instead: it builds an unregistered probe with the content hash, asks the database for matching
 * ids and returns the lowest one, creating and registering a new record only when none match. The
 * string parser reads fields from data[0] and registers its result through the public constructor
 * without that reuse check. Equality and hashing treat Degree, CurveForm, the LOGICAL flags and
 * the weights as plain values and follow ControlPointsList through the database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using static ImportIO;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcRationalBezierCurve: IfcBezierCurve
  {
    /// <summary>
    /// Plain numbers with no ids, so copying keeps the list unchanged and comparisons use
    /// ContentEquals.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<double>> WeightsData;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRationalBezierCurve;
    }

    /// <summary>
    /// Hashes all six attributes, then registers the record.
    /// </summary>
    public IfcRationalBezierCurve(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<double>> weightsData_6): this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, weightsData_6, ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, weightsData_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the record, which lets Spawn build a throwaway probe with a null database.
    /// </summary>
    private IfcRationalBezierCurve(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<double>> weightsData_6, uint contentHash) : base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, contentHash)
    {
      WeightsData = weightsData_6;
    }

    public static IfcRationalBezierCurve Spawn(IfcDatabase db, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<double>> weightsData_6)
    {
      // The hash is computed once and shared by the probe and any new entity.
      var contentHash = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, weightsData_6);
      // The probe has a null database and IfcId.Null and is never registered; it only serves as
      // the search key.
      var matchingId = db.ExistingIfcId(new IfcRationalBezierCurve(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, weightsData_6, contentHash));
      if(matchingId != null)
        return (IfcRationalBezierCurve)db.GetObject(new IfcId(matchingId.Select(x => x.Id).Min()));
      // The private constructor does not register, hence the explicit AddToDatabase on the next
      // line.
      var entity = new IfcRationalBezierCurve(db, new IfcId(db.MaxIfcId() + 1), degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, weightsData_6,contentHash);
      entity.AddToDatabase();
      return entity;
    }

    /// <summary>
    /// The record carries no GlobalId, so fields start at data[0]; on a parse failure the field is
    /// logged, replaced by a null entry and result becomes false, yet the entity is still created.
    /// </summary>
    public static (bool, IfcBase) TryRationalBezierCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var result = true;
      string s;
      s = (0 < data.Count) ? data[0] : "$";
      Entry<int> degreeParsed;
      if(!ImportIO.TryFromIfcString(s, out degreeParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
        // Degree falls back to 0 with a Null data flag.
        degreeParsed = new Entry<int>(DataEntry.Null, 0);
      }
      s = (1 < data.Count) ? data[1] : "$";
      Entry<ReadOnlyCollection<IfcId>> controlPointsListParsed;
      if(!ImportIO.TryFromIfcString(s, out controlPointsListParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        controlPointsListParsed = new Entry<ReadOnlyCollection<IfcId>> (DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (2 < data.Count) ? data[2] : "$";
      Entry<IfcBSplineCurveForm> curveFormParsed;
      if(!ImportIO.TryFromIfcString(s, out curveFormParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcBSplineCurveForm> from " + s);
        curveFormParsed = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
      }
      s = (3 < data.Count) ? data[3] : "$";
      Entry<LOGICAL> closedCurveParsed;
      if(!ImportIO.TryFromIfcString(s, out closedCurveParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
        closedCurveParsed = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      s = (4 < data.Count) ? data[4] : "$";
      Entry<LOGICAL> selfIntersectParsed;
      if(!ImportIO.TryFromIfcString(s, out selfIntersectParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
        selfIntersectParsed = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      s = (5 < data.Count) ? data[5] : "$";
      Entry<ReadOnlyCollection<double>> weightsDataParsed;
      if(!ImportIO.TryFromIfcString(s, out weightsDataParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRationalBezierCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
        weightsDataParsed = new Entry<ReadOnlyCollection<double>> (DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      // Registers under the given id even if an identical curve already exists, unlike Spawn.
      var entityParsed = new IfcRationalBezierCurve(database, id, degreeParsed, controlPointsListParsed, curveFormParsed, closedCurveParsed, selfIntersectParsed, weightsDataParsed);
      return (result, entityParsed);
    }

    /// <summary>
    /// Field order must match the parser's indexes 0 to 5.
    /// </summary>
    public override string ToString()
    {
      return
        ImportIO.ToIfcString(IfcId) + "= IFCRATIONALBEZIERCURVE(" +
        ImportIO.ToIfcString(Degree) + "," +                                         // Degree
        ImportIO.ToIfcString(ControlPointsList) + "," +                              // ControlPointsList
        ImportIO.ToIfcString(CurveForm) + "," +                                      // CurveForm
        ImportIO.ToIfcString(ClosedCurve) + "," +                                    // ClosedCurve
        ImportIO.ToIfcString(SelfIntersect) + "," +                                  // SelfIntersect
        ImportIO.ToIfcString(WeightsData) +                                          // WeightsData
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }


    /// <summary>
    /// Only ControlPointsList holds ids and is remapped; the other attributes are copied as they
    /// are into other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newId = IfcId.IfcIdCopy(map);
      var newControlPointsList = ControlPointsList.IfcIdCopy(map);
      new IfcRationalBezierCurve(other, newId, Degree, newControlPointsList, CurveForm, ClosedCurve, SelfIntersect, WeightsData);
    }

    /// <summary>
    /// Without GlobalId or OwnerHistory, content equality is the whole test.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if(item != null)
      {
        var x = item as IfcRationalBezierCurve;
        if(x != null)
          if(Degree == x.Degree)
            if(ControlPointsList.ContentEquals(x.ControlPointsList))
              if(CurveForm == x.CurveForm)
                if(ClosedCurve == x.ClosedCurve)
                  if(SelfIntersect == x.SelfIntersect)
                    return WeightsData.ContentEquals(x.WeightsData);
      }
      return false;
    }


    // 32 bit checksum of the content.
    new private static uint ComputeContentHash(Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<double>> weightsData_6)
    {
      var Hash = new Obtevia.Crc32();

      Hash.Add(degree_1);
      Hash.Add(controlPointsList_2);
      // The enum adds its data flag byte and, only when it holds a value, the value byte.
      Hash.Add((byte)(curveForm_3.Data));
      if (curveForm_3.Data == DataEntry.Value) Hash.Add((byte)curveForm_3.Value);
      Hash.Add(closedCurve_4);
      Hash.Add(selfIntersect_5);
      Hash.Add(weightsData_6);
            
      return Hash.Inverse;
    }

    /// <summary>
    /// An empty result means the curve is never attached as an add-on to another record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Control points are hashed through the database, so identical point records under different
    /// ids give the same result; the plain-valued fields are hashed directly.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var Hash = new Obtevia.Crc32();

      Hash.Add(Degree);
      Hash.AddDeepHash((IfcDataStorage)Database, ControlPointsList, addOns);
      Hash.Add((byte)(CurveForm.Data));
      if (CurveForm.Data == DataEntry.Value) Hash.Add((byte)CurveForm.Value);
      Hash.Add(ClosedCurve);
      Hash.Add(SelfIntersect);
      Hash.Add(WeightsData);

      List<IfcId> l;
      var addOnsHere = (addOns != null) && addOns.TryGetValue(this.IfcId, out l) ? l : null;
      // Add-ons found under this record's id are hashed as an express set; none gives a null list.
      Hash.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));

      return Hash.Inverse;
    }

    /// <summary>
    /// Compares plain values first and follows control points across both databases before
    /// comparing add-on lists.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(!(item is IfcRationalBezierCurve)) return false;
      var x = (IfcRationalBezierCurve)item;
      if(Degree != x.Degree) return false;
      if(!((IfcDataStorage)Database).DeepEquals(ControlPointsList, thisAddOns, (IfcDataStorage)x.Database, x.ControlPointsList, itemAddOns)) return false;
      if(CurveForm != x.CurveForm) return false;
      if(ClosedCurve != x.ClosedCurve) return false;
      if(SelfIntersect != x.SelfIntersect) return false;
      // Weights are compared element by element without any database lookup.
      if(!WeightsData.ContentEquals(x.WeightsData)) return false;

      List<IfcId> l;
      var addOnsHere = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out l) ? l : null;
      List<IfcId> l1;
      var itemAddOnsHere = (itemAddOns != null) && itemAddOns.TryGetValue(x.IfcId, out l1)? l1 : null;
      // Each side's add-ons come from its own dictionary under its own id.
      return Database.DeepEqualsExpressSet(addOnsHere, thisAddOns, x.Database, itemAddOnsHere, itemAddOns, true);
    }
  } // IfcRationalBezierCurve
} // Ifc2x3
