/*
 * Models a rational B-spline curve entity that adds a weights list to the knot-based curve fields
 * it inherits. It can be read from a list of STEP attribute strings, written back as one entity
 * line, hashed, compared, and copied into another database. The public constructor computes a
 * content hash and registers the object at once. Spawn first looks for a stored object with the
 * same content and reuses it before creating a new one. The deep copy maps the control points into
 * the target first, so hashing and matching there use target ids. Only after that does it compare
 * candidates, create a new object if none matches, and carry over add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
public sealed class IfcRationalBSplineCurveWithKnots : IfcBSplineCurveWithKnots
{
   /// <summary>
   /// The only attribute added to the inherited ones. It is stored as given and is part of every
   /// hash and equality check below; its length is not checked against the control points here.
   /// </summary>
   public readonly Entry<ReadOnlyCollection<Double>> WeightsData;
   public override IfcClassId ClassId()
   {
      return IfcClassId.IfcRationalBSplineCurveWithKnots;
   }
   /// <summary>
   /// The content hash is computed before chaining, so the private constructor receives a finished
   /// value. Unlike Spawn, this constructor never looks for an existing duplicate: it always
   /// registers a new object under the given id.
   /// </summary>
   public IfcRationalBSplineCurveWithKnots(IfcDatabase database, IfcId id, Entry<Int32> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<Int32>> knotMultiplicities_6, Entry<ReadOnlyCollection<Double>> knots_7, Entry<IfcKnotType> knotSpec_8, Entry<ReadOnlyCollection<Double>> weightsData_9) :this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9))
   {
      AddToDatabase();
   }
   /// <summary>
   /// This constructor does not register the object. Spawn and SpawnDeepCopyTo use it with a null
   /// database and IfcId.Null to build probe objects that are only passed to ExistingIfcId.
   /// </summary>
   IfcRationalBSplineCurveWithKnots(IfcDatabase database, IfcId id, Entry<Int32> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<Int32>> knotMultiplicities_6, Entry<ReadOnlyCollection<Double>> knots_7, Entry<IfcKnotType> knotSpec_8, Entry<ReadOnlyCollection<Double>> weightsData_9, UInt32 contentHash) : base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, contentHash)
   {
      WeightsData = weightsData_9;
   }
   public static IfcRationalBSplineCurveWithKnots Spawn(IfcDatabase db, Entry<Int32> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<Int32>> knotMultiplicities_6, Entry<ReadOnlyCollection<Double>> knots_7, Entry<IfcKnotType> knotSpec_8, Entry<ReadOnlyCollection<Double>> weightsData_9)
   {
      var contentHash = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9);
      // The probe carries the same hash and attributes as the object that would be created, so the
      // lookup can match on content without touching the database.
      var existing = db.ExistingIfcId(new IfcRationalBSplineCurveWithKnots(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, contentHash) );
      // When several stored objects match, the lowest id wins, so repeated calls give the same
      // result; for example, matches with ids 12 and 7 return object 7.
      if(existing != null) return (IfcRationalBSplineCurveWithKnots )db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new id is one past the current maximum; if MaxIfcId returns 40, the curve gets id 41.
      var result = new IfcRationalBSplineCurveWithKnots(db, new IfcId(db.MaxIfcId() + 1) , degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9, contentHash);
      result.AddToDatabase();
      return result;
   }
   /// <summary>
   /// Attributes are read by position 0 to 8, in the same order that ToString writes them. When a
   /// value fails to parse, an error is logged, success is set to false and a Null entry with an
   /// empty or default value is used in its place. Parsing then goes on, so every bad attribute is
   /// reported in one pass.
   /// </summary>
   public static (bool,IfcBase) TryRationalBSplineCurveWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data)
   {
      var success = true;
      String b;
      Entry<Int32> degree_1;
      // An index past the end of data is read as "$", so a list of only 7 strings leaves positions
      // 7 and 8 as null entries instead of throwing.
      b = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(b, out degree_1))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + b);
         // The fallback marks the entry as Null, so the 0 stored here is not treated as a real
         // degree by the hash or by the comparisons that check Data.
         degree_1 = new Entry<Int32>(DataEntry.Null, 0);
      }
      Entry<ReadOnlyCollection<IfcId>> controlPointsList_2;
      b = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(b, out controlPointsList_2))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + b);
         controlPointsList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      Entry<IfcBSplineCurveForm> curveForm_3;
      b = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(b, out curveForm_3))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBSplineCurveForm> from " + b);
         curveForm_3 = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
      }
      Entry<LOGICAL> closedCurve_4;
      b = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(b, out closedCurve_4))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + b);
         closedCurve_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      Entry<LOGICAL> selfIntersect_5;
      b = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(b, out selfIntersect_5))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + b);
         selfIntersect_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }
      Entry<ReadOnlyCollection<Int32>> knotMultiplicities_6;
      b = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(b, out knotMultiplicities_6))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + b);
         knotMultiplicities_6 = new Entry<ReadOnlyCollection<Int32>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
      }
      Entry<ReadOnlyCollection<Double>> knots_7;
      b = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(b, out knots_7))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + b);
         knots_7 = new Entry<ReadOnlyCollection<Double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      Entry<IfcKnotType> knotSpec_8;
      b = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(b, out knotSpec_8))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcKnotType> from " + b);
         knotSpec_8 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL);
      }
      Entry<ReadOnlyCollection<Double>> weightsData_9;
      b = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(b, out weightsData_9))
      {
         success = false;
         Messages.Handle(Messages.Type.Error, "IfcRationalBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + b);
         weightsData_9 = new Entry<ReadOnlyCollection<Double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }
      // The public constructor is used, so the object is added to the database even when success
      // is false; callers must check the flag.
      return (success, new IfcRationalBSplineCurveWithKnots(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, weightsData_9));
   }
   /// <summary>
   /// Writes the id text, then the entity name and the nine attributes comma-separated in the order
   /// the parser reads them, ending with ");".
   /// </summary>
   public override String ToString()
   {
      return ImportIO.ToIfcString(IfcId) + "= IFCRATIONALBSPLINECURVEWITHKNOTS(" + 
      ImportIO.ToIfcString(Degree) + ","+
      ImportIO.ToIfcString(ControlPointsList) + ","+
      ImportIO.ToIfcString(CurveForm) + ","+
      ImportIO.ToIfcString(ClosedCurve) + ","+
      ImportIO.ToIfcString(SelfIntersect) + ","+
      ImportIO.ToIfcString(KnotMultiplicities) + ","+
      ImportIO.ToIfcString(Knots) + ","+
      ImportIO.ToIfcString(KnotSpec) + ","+
      ImportIO.ToIfcString(WeightsData) + ");";
   }
   /// <summary>
   /// Control points are the only references to other entities, and the base class already covers
   /// them; weights, knots and enums are plain values.
   /// </summary>
   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
      return base.ReferencedIfcIds();
   }
   /// <summary>
   /// Only the object's own id and the control-point ids are translated through map; every other
   /// attribute is copied as is, and the constructor registers the copy in other.
   /// </summary>
   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      var p0 = IfcId.IfcIdCopy(map);
      var p2 = ControlPointsList.IfcIdCopy(map);
      new IfcRationalBSplineCurveWithKnots(other, p0, Degree, p2, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, WeightsData);
   }
   public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
   {
      // If this object is already mapped, it was copied earlier through another reference, so
      // nothing is done and no duplicate is made.
      if(!map.ContainsKey(this.IfcId)){
         // Control points are spawned into the target first, so c2 holds target ids. The hash
         // below is then computed over those ids, which lets it match curves already stored in the
         // target.
         var c2 = ControlPointsList.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var contentHash = ComputeContentHash(Degree, c2, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, WeightsData);
         var existing = target.ExistingIfcId(new IfcRationalBSplineCurveWithKnots(null, IfcId.Null, Degree, c2, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, WeightsData, contentHash) );
         if(existing != null)
         foreach(var id in existing.OrderBy(x => x.Id)){ // ordered by id to ensure identical output
            var obj = (IfcRationalBSplineCurveWithKnots)target.GetObject(id);
            // Equal hashes are not enough on their own. DeepEquals also compares the control
            // points structurally and the attached add-ons, so only a true match is reused.
            if(DeepEquals(thisAddOns, obj, targetAddOns, false)){
               map.Add(this.IfcId, id);
               return;
            }
         }
         var result = new IfcRationalBSplineCurveWithKnots(target, new IfcId(target.MaxIfcId() + 1), Degree, c2, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, WeightsData, contentHash);
         result.AddToDatabase();
         // The mapping is recorded before the add-ons are spawned, so add-ons that hook onto this
         // curve can resolve its new id.
         map.Add(IfcId, result.IfcId);
         if(thisAddOns.TryGetValue(this.IfcId, out var thisList) && thisList != null){
            // Add-on ids that no longer resolve to an object in this database are skipped.
            foreach(var x in from id in thisList select Database.GetObject(id) into x where x != null select x)
               x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
         }
      }
   }
   /// <summary>
   /// AddOnTo returns no hooks for this entity, so there is nothing to attach when it is asked to
   /// act as an add-on.
   /// </summary>
   public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
   {
   }
   public override bool SameData(IIfcBase item)
   {
      return SameContent(item);
   }
   /// <summary>
   /// Collections are compared element by element. Control points are compared as raw ids, not by
   /// what they point to, so two equal curves in different databases can fail this test.
   /// </summary>
   public override bool SameContent(IIfcBase item)
   {
      if(item is IfcRationalBSplineCurveWithKnots ifcObject)
      if(Degree == ifcObject.Degree)
      if(ControlPointsList.ContentEquals(ifcObject.ControlPointsList))
      if(CurveForm == ifcObject.CurveForm)
      if(ClosedCurve == ifcObject.ClosedCurve)
      if(SelfIntersect == ifcObject.SelfIntersect)
      if(KnotMultiplicities.ContentEquals(ifcObject.KnotMultiplicities))
      if(Knots.ContentEquals(ifcObject.Knots))
      if(KnotSpec == ifcObject.KnotSpec)
      if(WeightsData.ContentEquals(ifcObject.WeightsData))
         return true;
      return false;
   }
   /// <summary>
   /// For the enum attributes, the Data state is hashed first and the value only when Data is
   /// Value. That way two Null entries hash alike whatever value they store. Spawn and
   /// SpawnDeepCopyTo both build lookup hashes here, so the order of the Add calls has to stay the
   /// same for both.
   /// </summary>
   static UInt32 ComputeContentHash(Entry<Int32> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<Int32>> knotMultiplicities_6, Entry<ReadOnlyCollection<Double>> knots_7, Entry<IfcKnotType> knotSpec_8, Entry<ReadOnlyCollection<Double>> weightsData_9)
   {
      var crc = new Crc32();
      crc.Add(degree_1);
      crc.Add(controlPointsList_2);
      crc.Add((Byte)(curveForm_3.Data));
      if(curveForm_3.Data == DataEntry.Value) crc.Add((byte)curveForm_3.Value);
      crc.Add(closedCurve_4);
      crc.Add(selfIntersect_5);
      crc.Add(knotMultiplicities_6);
      crc.Add(knots_7);
      crc.Add((Byte)(knotSpec_8.Data));
      if(knotSpec_8.Data == DataEntry.Value) crc.Add((byte)knotSpec_8.Value);
      crc.Add(weightsData_9);
      return crc.Inverse;
   }
   public override IEnumerable<IfcId> AddOnTo()
   {
      return Enumerable.Empty<IfcId>();
   }
   /// <summary>
   /// This follows the same order as ComputeContentHash, except that control points are hashed by
   /// their deep content rather than by id. The set of attached add-ons is also hashed. As a
   /// result, the value does not depend on the ids a database gave out.
   /// </summary>
   public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
   {
      var crc = new Crc32();
      crc.Add(Degree);
      crc.AddDeepHash(Database, ControlPointsList, addOns);
      crc.Add((Byte)(CurveForm.Data));
      if(CurveForm.Data == DataEntry.Value) crc.Add((byte)CurveForm.Value);
      crc.Add(ClosedCurve);
      crc.Add(SelfIntersect);
      crc.Add(KnotMultiplicities);
      crc.Add(Knots);
      crc.Add((Byte)(KnotSpec.Data));
      if(KnotSpec.Data == DataEntry.Value) crc.Add((byte)KnotSpec.Value);
      crc.Add(WeightsData);
      List<IfcId> thisList;
      // If there is no add-on dictionary, or no entry for this id, null is passed in and stands
      // for "no add-ons".
      var thisListTemp = addOns != null && addOns.TryGetValue(IfcId, out thisList) ? thisList : null;
      crc.Add(Database.DeepHashExpressSet(thisListTemp, addOns, true));
      return crc.Inverse;
   }
   /// <summary>
   /// Cheap value comparisons return false as soon as one fails. Control points are compared
   /// structurally across the two databases, which may differ, and the add-on sets of both objects
   /// are compared last.
   /// </summary>
   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      if(item == null) return false;
      if(!(item is IfcRationalBSplineCurveWithKnots ifcObject)) return false;
      if(Degree != ifcObject.Degree) return false;
      if(!Database.DeepEquals(ControlPointsList, thisAddOns, ifcObject.Database, ifcObject.ControlPointsList, itemAddOns)) return false;
      if(CurveForm != ifcObject.CurveForm) return false;
      if(ClosedCurve != ifcObject.ClosedCurve) return false;
      if(SelfIntersect != ifcObject.SelfIntersect) return false;
      if(!KnotMultiplicities.ContentEquals(ifcObject.KnotMultiplicities)) return false;
      if(!Knots.ContentEquals(ifcObject.Knots)) return false;
      if(KnotSpec != ifcObject.KnotSpec) return false;
      if(!WeightsData.ContentEquals(ifcObject.WeightsData)) return false;
      List<IfcId> thisList;
      var thisListTemp = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisList) ? thisList : null;
      List<IfcId> itemList;
      var itemListTemp = itemAddOns != null && itemAddOns.TryGetValue(ifcObject.IfcId, out itemList) ? itemList : null;
      // Each side looks up its add-on list in its own dictionary under its own id, because the two
      // objects may live in different databases with unrelated ids.
      return Database.DeepEqualsExpressSet(thisListTemp, thisAddOns, ifcObject.Database, itemListTemp, itemAddOns, true);
   }
}
}
