/*
 * Wraps the arbitrary closed and open profile entities of three IFC schema versions in read-only
 * objects that do not depend on the schema, and creates new ones in a database. Reading goes
 * through one public constructor per schema. That constructor turns the profile type, the optional
 * name reference and the optional curve reference into plain values and hands them to a protected
 * constructor. Creating goes through Spawn, which picks the schema from the database version,
 * writes the string and profile entities there, and returns a wrapper carrying the new entity's
 * id. An absent name becomes null and an absent curve becomes IfcId.Null, and Spawn maps both back
 * to empty entries.
 */
using Obtevia.MicroIfc;
using NotIfc.IfcCommon;
using System;

namespace NotIfc.Geometry {
  /// <summary>
  /// Profile bounded by one closed curve. The curve is kept only as an id into the database, next
  /// to the type and name stored by ProfileDef.
  /// </summary>
  public class ArbitraryClosedProfileDef : ProfileDef {
    public override ProfileDefId ProfileDefId => ProfileDefId.ArbitraryClosedProfileDef;

    /// <summary>
    /// Id of the outer boundary curve, or IfcId.Null when the source entity has no value for it.
    /// </summary>
    public readonly IfcId OuterCurve;

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public ArbitraryClosedProfileDef(Ifc2x3.IfcArbitraryClosedProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4 ADD2 TC1
    /// </summary>
    public ArbitraryClosedProfileDef(Ifc4.IfcArbitraryClosedProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4X3 ADD2
    /// </summary>
    public ArbitraryClosedProfileDef(Ifc4x3Add2.IfcArbitraryClosedProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.OuterCurve.HasValue ? item.OuterCurve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// Shared by the three reading constructors and by Spawn. It is protected so that a subtype can
    /// pass its own version and id; ProfileType and ProfileName are stored by the base.
    /// </summary>
    protected ArbitraryClosedProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string? profileName, IfcId outerCurve)
      : base(version, ifcId, profileType, profileName) {
      OuterCurve = outerCurve;
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public static ArbitraryClosedProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string profileName, IfcId outerCurve) {
      // The version picked here decides which database view, entity class and enum conversion are
      // used. Each case writes to that one database only.
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
            var db2x3 = db.Database2x3;
            // Arguments are evaluated left to right, so the name string entity is spawned before
            // the profile entity that refers to it. A null name or a null curve id is written as a
            // DataEntry.Null entry instead of a value. Example: name "P1" with a null curve spawns
            // one string entity, uses its id as the name entry, and leaves the curve entry empty.
            var item2x3 = Ifc2x3.IfcArbitraryClosedProfileDef.Spawn(db2x3, profileType.ConvertTo2x3(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
              outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve));
            // The wrapper takes only the id from the new entity and keeps the caller's own values
            // rather than reading them back. Those values are the ones the reading constructor
            // would produce for the same entity.
            return new ArbitraryClosedProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, profileType, profileName, outerCurve);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
            var db4 = db.Database4;
            var item4 = Ifc4.IfcArbitraryClosedProfileDef.Spawn(db4, profileType.ConvertTo4(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
              outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve));
            return new ArbitraryClosedProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, profileType, profileName, outerCurve);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
            var db4x3Add2 = db.Database4x3Add2;
            var item4x3Add2 = Ifc4x3Add2.IfcArbitraryClosedProfileDef.Spawn(db4x3Add2, profileType.ConvertTo4x3Add2(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
              outerCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerCurve));
            return new ArbitraryClosedProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3Add2.IfcId, profileType, profileName, outerCurve);
          }
        // A version other than the three listed ends in NotImplementedException carrying the
        // version name, before anything is written.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }

  /// <summary>
  /// Profile that follows one open curve. It is read and spawned the same way as the closed profile
  /// above, with Curve in place of OuterCurve.
  /// </summary>
  public class ArbitraryOpenProfileDef : ProfileDef {
    public override ProfileDefId ProfileDefId => ProfileDefId.ArbitraryOpenProfileDef;

    /// <summary>
    /// Id of the curve, or IfcId.Null when the source entity has no value for it.
    /// </summary>
    public readonly IfcId Curve;

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public ArbitraryOpenProfileDef(Ifc2x3.IfcArbitraryOpenProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4 ADD2 TC1
    /// </summary>
    public ArbitraryOpenProfileDef(Ifc4.IfcArbitraryOpenProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC4X3 ADD2
    /// </summary>
    public ArbitraryOpenProfileDef(Ifc4x3Add2.IfcArbitraryOpenProfileDef item)
      : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ProfileType.Convert(), item.ProfileName.HasValue ? item.Database.GetString(item.ProfileName.Value) : null, item.Curve.HasValue ? item.Curve.Value : IfcId.Null) {
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// Same role as the closed profile's protected constructor: the single path that every reading
    /// constructor and Spawn goes through.
    /// </summary>
    protected ArbitraryOpenProfileDef(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcProfileTypeEnum profileType, string? profileName, IfcId curve)
      : base(version, ifcId, profileType, profileName) {
      Curve = curve;
      // next is maintained in SafeIfc code editor:
    }

    /// <summary>
    /// IFC2X3 TC1
    /// </summary>
    public static ArbitraryOpenProfileDef Spawn(Database db, IfcProfileTypeEnum profileType, string? profileName, IfcId curve) {
      // Same three-way dispatch as the closed profile. Here profileName is declared nullable, and
      // null is written as an empty name entry.
      switch (db.Version) {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
            var db2x3 = db.Database2x3;
            // The name string entity, when there is one, is created first; its id, or an empty
            // entry, then goes into the profile entity with the converted type and the curve
            // entry.
            var item2x3 = Ifc2x3.IfcArbitraryOpenProfileDef.Spawn(db2x3, profileType.ConvertTo2x3(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, profileName).IfcId),
              curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve));
            // The returned wrapper pairs the new entity id with the caller's arguments, so Curve
            // stays IfcId.Null when no curve was given.
            return new ArbitraryOpenProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, profileType, profileName, curve);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: {
            var db4 = db.Database4;
            var item4 = Ifc4.IfcArbitraryOpenProfileDef.Spawn(db4, profileType.ConvertTo4(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, profileName).IfcId),
              curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve));
            return new ArbitraryOpenProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, profileType, profileName, curve);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
            var db4x3Add2 = db.Database4x3Add2;
            var item4x3Add2 = Ifc4x3Add2.IfcArbitraryOpenProfileDef.Spawn(db4x3Add2, profileType.ConvertTo4x3Add2(),
              profileName == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, profileName).IfcId),
              curve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, curve));
            return new ArbitraryOpenProfileDef(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3Add2.IfcId, profileType, profileName, curve);
          }
        // Unlisted versions throw NotImplementedException with the version name, and nothing is
        // written.
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
}
