/*
 * Represents a composite-curve segment that adds an optional parameter length to the transition,
 * same-sense flag and parent curve held by the base class. It has no global id, so Spawn
 * deduplicates by content: it builds an unregistered probe object, asks the database for existing
 * matches and returns the lowest matching id, or else creates and registers a new object. The STEP
 * parser and AddCopyTo go through the public constructor, which hashes and registers. Only the
 * parent curve is an id reference, and it is the only field that is id-mapped on copy or followed
 * in deep hashing and equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcReparametrisedCompositeCurveSegment : IfcCompositeCurveSegment {
    /// <summary>
    /// When it is unset or fails to parse, the parser stores a Null entry with value 0.
    /// </summary>
    public readonly Entry<double> ParamLength; // Optional.
    public override IfcClassId ClassId() {
      return IfcClassId.IfcReparametrisedCompositeCurveSegment;
    } // ClassId
    /// <summary>
    /// Computes the content hash, then registers the object in database.
    /// </summary>
    public IfcReparametrisedCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4)
      : this(database, id, transition_1, sameSense_2, parentCurve_3, paramLength_4, ComputeContentHash(transition_1, sameSense_2, parentCurve_3, paramLength_4)) {
      AddToDatabase();
    }// IfcReparametrisedCompositeCurveSegment
    /// <summary>
    /// Does not register. Spawn uses it both for the throwaway probe and for the new item, which
    /// Spawn registers itself.
    /// </summary>
    private IfcReparametrisedCompositeCurveSegment(IfcDatabase database, IfcId id, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4, uint contentHash)
      : base(database, id, transition_1, sameSense_2, parentCurve_3, contentHash) {
      ParamLength = paramLength_4;
    }// IfcReparametrisedCompositeCurveSegment
    /// <summary> Spawn is a factory method to create an entity of this class with computed content hash, where you must not pass an id. </summary>
    public static IfcReparametrisedCompositeCurveSegment Spawn(IfcDatabase db, Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4) {
      uint contentHash = ComputeContentHash(transition_1, sameSense_2, parentCurve_3, paramLength_4);
      // The probe has a null database and IfcId.Null and is never added; it only carries the
      // fields and hash for the lookup.
      IEnumerable<IfcId> potentialMatchIds = db.ExistingIfcId(new IfcReparametrisedCompositeCurveSegment(null, IfcId.Null, transition_1, sameSense_2, parentCurve_3, paramLength_4, contentHash));
      // A non-null result returns an existing object instead of creating one, e.g. matches #12 and
      // #7 return #7.
      if (potentialMatchIds != null) {
        {
          return (IfcReparametrisedCompositeCurveSegment)db.GetObject(new IfcId(potentialMatchIds.Select(x => x.Id).Min()));
        }
      }
      // Built through the private constructor, so AddToDatabase is called exactly once,
      // explicitly, on the following line.
      IfcReparametrisedCompositeCurveSegment item = new IfcReparametrisedCompositeCurveSegment(db, new IfcId(db.MaxIfcId() + 1), transition_1, sameSense_2, parentCurve_3, paramLength_4, contentHash);
      item.AddToDatabase();
      return item;
    }// Spawn
    /// <summary>
    /// Parsing starts at index 0 because this entity has no global id attribute, and globalId_1 is
    /// not used. A missing attribute is read as "$".
    /// </summary>
    public static (bool, IfcBase) TryReparametrisedCompositeCurveSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      {
        string text_0 = 0 < data.Count ? data[0] : "$";
        // A failed attribute is logged, success becomes false, and a Null entry is stored, with
        // IfcTransitionCode.NULL for the transition.
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcTransitionCode> eTransition)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTransitionCode> from " + text_0); eTransition = new Entry<IfcTransitionCode>(DataEntry.Null, IfcTransitionCode.NULL); }
        text_0 = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<bool> eSameSense)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + text_0); eSameSense = new Entry<bool>(DataEntry.Null, false); }
        text_0 = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> eParentCurve)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); eParentCurve = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        text_0 = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<double> eParamLength)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReparametrisedCompositeCurveSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text_0); eParamLength = new Entry<double>(DataEntry.Null, 0); }
        return (success, new IfcReparametrisedCompositeCurveSegment(database, id, eTransition, eSameSense, eParentCurve, eParamLength));
      };
    } // TryReparametrisedCompositeCurveSegmentFromIfcString
    /// <summary> Returns the STEP string for this instance. </summary>
    public override string ToString() {
      // Attributes are written in the same order in which the parser reads them.
      return ImportIO.ToIfcString(IfcId) + "= IFCREPARAMETRISEDCOMPOSITECURVESEGMENT(" + ImportIO.ToIfcString(Transition) + "," + ImportIO.ToIfcString(SameSense) + "," + ImportIO.ToIfcString(ParentCurve) + "," + ImportIO.ToIfcString(ParamLength) + ");";
    }// ToString
    /// <summary>
    /// ParamLength is a number, not a reference, so no ids are added to those from the base.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    } // ReferencedIfcIds
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> parent_curve_3 = ParentCurve.IfcIdCopy(map);
      // Only ParentCurve is an id reference and needs mapping; transition, sense and parameter
      // length are copied as they are.
      _ = new IfcReparametrisedCompositeCurveSegment(other, id, Transition, SameSense, parent_curve_3, ParamLength);
    } // AddCopyTo
    /// <summary>
    /// With no global id or owner history, data equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    } // SameData
    /// <summary>
    /// Parameter lengths are compared as stored entries, so they must match exactly, with no
    /// tolerance.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcReparametrisedCompositeCurveSegment o) {
        if (Transition == o.Transition) {
          if (SameSense == o.SameSense) {
            if (ParentCurve == o.ParentCurve) {
              if (ParamLength == o.ParamLength) {
                return true;
              }
            }
          }
        }
      }
      return false;
    } // SameContent
    /// <summary>
    /// The transition adds its Data byte and, only when it is set, its value byte, so an unset
    /// transition hashes the same whatever value it holds, e.g. Null adds one byte and a set value
    /// adds two.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcTransitionCode> transition_1, Entry<bool> sameSense_2, Entry<IfcId> parentCurve_3, Entry<double> paramLength_4) {
      Crc32 crc32 = new Crc32();
      crc32.Add((byte)transition_1.Data);
      if (transition_1.Data == DataEntry.Value) {
        crc32.Add((byte)transition_1.Value);
      }
      crc32.Add(sameSense_2);
      crc32.Add(parentCurve_3);
      crc32.Add(paramLength_4);
      return crc32.Inverse;
    } // ComputeContentHash
    #region Deep Hash and Equality
    /// <summary>
    /// This segment is not an add-on of any entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    } // AddOnTo
    /// <summary>
    /// Only ParentCurve is hashed through its referenced entity; the other fields are hashed by
    /// value, and callAsAddOn has no effect.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      crc32.Add((byte)Transition.Data);
      if (Transition.Data == DataEntry.Value) {
        crc32.Add((byte)Transition.Value);
      }
      crc32.Add(SameSense);
      crc32.AddDeepHash(Database, ParentCurve, addOns);
      crc32.Add(ParamLength);
      List<IfcId> addIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ofId) ? ofId : null;
      // Make order of the added thingies irrelevant.
      crc32.Add(Database.DeepHashExpressSet(addIds, addOns, true));
      return crc32.Inverse;
    } // DeepHash
    /// <summary>
    /// Transition, sense and parameter length are compared directly, the parent curve across both
    /// databases, and the add-on lists as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcReparametrisedCompositeCurveSegment o)) { return false; }
      if (Transition != o.Transition) { return false; }
      if (SameSense != o.SameSense) { return false; }
      if (!Database.DeepEquals(ParentCurve, thisAddOns, o.Database, o.ParentCurve, itemAddOns)) { return false; }
      if (ParamLength != o.ParamLength) { return false; }
      {
        List<IfcId> addIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ofId) ? ofId : null;
        List<IfcId> otherAddIds = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tofId) ? tofId : null;
        if (!Database.DeepEqualsExpressSet(addIds, thisAddOns, o.Database, otherAddIds, itemAddOns, true)) { return false; }
      }
      return true;
    } // DeepEquals
    #endregion
  } // IfcReparametrisedCompositeCurveSegment
} // NotIfc.Ifc4x3Add2
