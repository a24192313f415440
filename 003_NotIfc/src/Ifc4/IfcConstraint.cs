using NotIfc;

using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  /// <remarks>
  /// <para><b>Definition according to IFC4 Addendum 2</b></para>
  /// <para><b>Entity:</b>         IfcConstraint</para>
  /// <para><b>Super Types:</b>    <see cref="IfcResourceObject">IfcResourceObject</see>, <see cref="IfcResourceObjectSelect">IfcResourceObjectSelect</see></para>
  /// <para><b>Informal Properties:</b></para>
  /// <list type="bullet"><item>Name<description>: optional label for the constraint.</description></item>
  /// <item>Description<description>: definition of the constraint.</description></item>
  /// <item>ConstraintGrade<description>: grade to which the constraint is relevant. This could be used to indicate a failure if the constraint will not be fulfilled, or the minimal performance level, or a goal to which to aspire.</description></item>
  /// <item>ConstraintSource<description>: nature of the constraint.</description></item>
  /// <item>CreatingActor<description>: person or organization that impose the constraint.</description></item>
  /// <item>CreationTime<description>: when the constraint has been imposed.</description></item>
  /// <item>UserDefinedGrade</item>
  /// </list>
  /// <para><b>Dependent Properties:</b></para>
  /// <list type="bullet"><item>UserDefinedGrade<description>additional grade if the value IfcConstraintEnum.USERDEFINED for the attribute ConstraintGrade has been asserted.</description></item>
  /// </list>
  /// <para><b>Informal Propositions:</b></para>
  /// <list type="number"><item>If the value IfcConstraintEnum.USERDEFINED for the attribute ConstraintGrade is asserted, then the value for the attribute UserDefinedGrade shall be asserted.</item>
  /// </list>
  /// </remarks>
  public abstract class IfcConstraint : IfcBase, IIfcResourceObjectSelect, IEquatable<IIfcBase> {
    /// <summary>
    /// Every attribute except ConstraintGrade is stored as an id reference. ConstraintGrade holds
    /// the enum value inline, which is why ReferencedIfcIds skips it.
    /// </summary>
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcConstraintEnum> ConstraintGrade;
    public readonly Entry<IfcId> ConstraintSource;
    public readonly Entry<IfcId> CreatingActor;
    public readonly Entry<IfcId> CreationTime;
    public readonly Entry<IfcId> UserDefinedGrade;

    /// <summary>
    /// Subclasses compute contentHash from their full field list and pass it in. Any change to
    /// these fields must be matched in their hash and equality code.
    /// </summary>
    protected IfcConstraint(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, uint contentHash) : base(database, id, contentHash) {
      Name = name_1;
      Description = description_2;
      ConstraintGrade = constraintGrade_3;
      ConstraintSource = constraintSource_4;
      CreatingActor = creatingActor_5;
      CreationTime = creationTime_6;
      UserDefinedGrade = userDefinedGrade_7;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (Name.Data == DataEntry.Value) { var id = Name.Value; if (!id.IsNull) yield return Name.Value; }
      if (Description.Data == DataEntry.Value) { var id = Description.Value; if (!id.IsNull) yield return Description.Value; }
      if (ConstraintSource.Data == DataEntry.Value) { var id = ConstraintSource.Value; if (!id.IsNull) yield return ConstraintSource.Value; }
      if (CreatingActor.Data == DataEntry.Value) { var id = CreatingActor.Value; if (!id.IsNull) yield return CreatingActor.Value; }
      if (CreationTime.Data == DataEntry.Value) { var id = CreationTime.Value; if (!id.IsNull) yield return CreationTime.Value; }
      if (UserDefinedGrade.Data == DataEntry.Value) { var id = UserDefinedGrade.Value; if (!id.IsNull) yield return UserDefinedGrade.Value; }
    }

    /// <summary>
    /// Inverse relation computed by scanning every IfcExternalReferenceRelationship in the database
    /// on each enumeration. It is not cached, so results follow later edits to the database and the
    /// cost grows with model size.
    /// </summary>
    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
    /// <summary>
    /// Inverse relation that scans all IfcResourceConstraintRelationship entities. It matches only
    /// those whose RelatingConstraint is set and equals this id, and unset entries are excluded.
    /// </summary>
    public IEnumerable<IfcResourceConstraintRelationship> PropertiesForConstraint => Database.GetAllEntitiesOfType(IfcClassId.IfcResourceConstraintRelationship).Select(x => (IfcResourceConstraintRelationship)x).Where(x => x.RelatingConstraint.Data == DataEntry.Value && x.RelatingConstraint.Value == IfcId);

  } // IfcConstraint
}
