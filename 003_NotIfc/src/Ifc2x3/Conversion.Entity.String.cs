/*
 * Converts IFC2x3 entities whose Ifc4 form differs in structure into Ifc4 entities in db4: task
 * assignments, sequence relations with a time lag, and several profile definitions. Each converter
 * builds the Ifc4 counterpart under the source entity's IfcId. Extra entities that need a number
 * are numbered from one above the highest id in either database, so they stay clear of ids already
 * in use there. The Ifc4 profile constructors called here have no argument for centre-of-gravity
 * values, so the profile converters move these into an IfcProfileProperties entity that points
 * back at the profile. Crane rail profiles are rebuilt as closed outlines from half-widths and
 * depths, mirrored about the y axis.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
  public static partial class Conversion
  {
    /// <summary>
    /// Sends each IfcTask in RelatedObjects to CustomConvertTask together with the TimeForTask
    /// entry. This happens only when both attributes are set and TimeForTask refers to an
    /// IfcScheduleTimeControl. The relationship itself is always converted afterwards by
    /// DefaultConvertRelAssignsToControl, even when the checks fail or warnings were issued.
    /// </summary>
    private static void CustomConvertRelAssignsTasks(Ifc4.IfcDatabase db4, IfcRelAssignsTasks entity2x3)
    {
      if (entity2x3.RelatedObjects.Data == DataEntry.Value && entity2x3.TimeForTask.Data == DataEntry.Value)
      {
        var relAssigns2x3timeForTask2x3 = entity2x3.TimeForTask;
        // The entry holds only an id, so its class is looked up in the source database.
        var relAssigns2x3timeForTask2x3ClassId = entity2x3.Database.GetClassId(relAssigns2x3timeForTask2x3.Value);
        if (IfcClassId.IfcScheduleTimeControl == relAssigns2x3timeForTask2x3ClassId)
        {
          foreach (var IfcId in entity2x3.RelatedObjects.Value)
          {
            var relatedObjectClassId = entity2x3.Database.GetClassId(IfcId);
            if (IfcClassId.IfcTask == relatedObjectClassId)
            {
              // The cast to IfcTask follows the class id check just above, so the object is known
              // to be a task.
              CustomConvertTask(db4, (IfcTask)entity2x3.Database.GetObject(IfcId), relAssigns2x3timeForTask2x3);
              continue;
            }
            else
            {
              // An object of any other class is reported and skipped on its own, and the remaining
              // entries are still processed.
              Obtevia.Messages.Handle(Messages.Type.Warning,
                $"Ifc2x3.IfcRelAssignsTasks {entity2x3.IfcId.ToIfcString()} attribute RelatedObjects contains entry {IfcId.ToIfcString()} which refers to {relatedObjectClassId.ToString()} : skipping conversion of entry.");
              continue;
            }
          }
        }
        else
        {
          // If TimeForTask has another class, no task is converted at all, but the relationship
          // below still is.
          Obtevia.Messages.Handle(Messages.Type.Warning,
            $"Ifc2x3.IfcRelAssignsTasks {entity2x3.IfcId.ToIfcString()} attribute TimeForTask {relAssigns2x3timeForTask2x3.ToIfcString()} refers to {relAssigns2x3timeForTask2x3ClassId.ToString()} : skipping conversion.");
        }
      }

      // This call sits outside both checks, so an unset RelatedObjects or TimeForTask only skips
      // the task conversion.
      DefaultConvertRelAssignsToControl(db4, entity2x3);
    }

    /// <summary>
    /// Rebuilds an IfcRelSequence in db4 under the source id. It copies the process references and
    /// metadata, converts SequenceType through ConvertSequenceEnum and turns a TimeLag into a new
    /// IfcLagTime entity. The trailing attribute is left null.
    /// </summary>
    private static void CustomConvertRelSequence(Ifc4.IfcDatabase db4, IfcRelSequence entity2x3)
    {
      // This stays null unless the lag converts to an IfcDuration value; a TimeLag that
      // ConvertTimeMeasure does not turn into a value is dropped.
      Entry<IfcId> timeLag = 
        new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      if (entity2x3.TimeLag.Data == DataEntry.Value)
      {
        Entry<IfcId> duration = ConvertTimeMeasure(db4, entity2x3.TimeLag, Ifc4.IfcClassId.IfcDuration);
        if (duration.Data == DataEntry.Value)
        {
          // Converted entities keep their source ids in db4, so a new entity is numbered above the
          // highest id in both databases; for example, maxima 120 and 95 give 121.
          int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
          // Only the lag value and its duration type are set: the value wraps the converted
          // duration in an IfcDuration, the type is NOTDEFINED, and the leading three attributes
          // are null.
          var ifcLagTime = new Ifc4.IfcLagTime(
            db4, new IfcId(nextIfcId++),
            new Entry<IfcId>(DataEntry.Null, IfcId.Null),
            new Entry<Ifc4.IfcDataOriginEnum>(DataEntry.Null, Ifc4.IfcDataOriginEnum.NULL),
            new Entry<IfcId>(DataEntry.Null, IfcId.Null),
            new Entry<IfcId>(DataEntry.Value,
              Ifc4.IfcDuration.Spawn(db4, duration.Value).IfcId),
            new Entry<Ifc4.IfcTaskDurationEnum>(DataEntry.Value, Ifc4.IfcTaskDurationEnum.NOTDEFINED));

          // The sequence refers to the new lag entity by its id.
          timeLag = new Entry<IfcId>(DataEntry.Value, ifcLagTime.IfcId);
        }
      }

      // The relationship is created under the source's IfcId, so its id is the same in both
      // databases.
      var ifcRelSequence = new Ifc4.IfcRelSequence(
        db4, entity2x3.IfcId,
        entity2x3.GlobalId,
        entity2x3.OwnerHistory,
        entity2x3.Name,
        entity2x3.Description,
        entity2x3.RelatingProcess,
        entity2x3.RelatedProcess,
        timeLag,
        ConvertSequenceEnum(entity2x3.SequenceType),
        new Entry<IfcId>(DataEntry.Null, IfcId.Null));
    }

    /// <summary>
    /// Converts the profile under its source id and leaves the four trailing Ifc4 attributes null.
    /// A CentreOfGravityInY value is kept by creating an IfcProfileProperties entity that holds it
    /// as a single property and refers to this profile's id.
    /// </summary>
    private static void CustomConvertAsymmetricIShapeProfileDef(Ifc4.IfcDatabase db4, IfcAsymmetricIShapeProfileDef entity2x3)
    {
      if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
      {
        int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
        var properties = new List<IfcId>();
        // properties is passed in and later becomes the property list; the returned number
        // replaces nextIfcId, which then numbers the properties entity.
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInY", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);

        // The last attribute refers to entity2x3.IfcId, the id the Ifc4 profile below is created
        // with, so the link matches although the profile is created afterwards.
        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      // Dimensions pass through unchanged from the source; only ProfileType goes through
      // ConvertProfileTypeEnum.
      var ifcAsymmetricIShapeProfileDef = new Ifc4.IfcAsymmetricIShapeProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        entity2x3.Position,
        entity2x3.OverallWidth,
        entity2x3.OverallDepth,
        entity2x3.WebThickness,
        entity2x3.FlangeThickness,
        entity2x3.FilletRadius,
        entity2x3.TopFlangeWidth,
        entity2x3.TopFlangeThickness,
        entity2x3.TopFlangeFilletRadius,
        new Entry<double>(DataEntry.Null, 0),
        new Entry<double>(DataEntry.Null, 0),
        new Entry<double>(DataEntry.Null, 0),
        new Entry<double>(DataEntry.Null, 0));
    }

    /// <summary>
    /// A set CentreOfGravityInX goes into an IfcProfileProperties entity that refers to this
    /// profile's id. The other attributes are copied into an Ifc4 IfcCShapeProfileDef under the
    /// source id.
    /// </summary>
    private static void CustomConvertCShapeProfileDef(Ifc4.IfcDatabase db4, IfcCShapeProfileDef entity2x3)
    {
      if (entity2x3.CentreOfGravityInX.Data == DataEntry.Value)
      {
        int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
        var properties = new List<IfcId>();
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInX", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInX.Value).IfcId, nextIfcId);

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      var ifcCShapeProfileDef = new Ifc4.IfcCShapeProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        entity2x3.Position,
        entity2x3.Depth,
        entity2x3.Width,
        entity2x3.WallThickness,
        entity2x3.Girth,
        entity2x3.InternalFilletRadius);
    }

    /// <summary>
    /// Either centre-of-gravity value creates the properties entity, which then holds one or two
    /// properties with X before Y; with only Y set, the set holds just CentreOfGravityInY.
    /// </summary>
    private static void CustomConvertLShapeProfileDef(Ifc4.IfcDatabase db4, IfcLShapeProfileDef entity2x3)
    {
      if (entity2x3.CentreOfGravityInX.Data == DataEntry.Value ||
        entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
      {
        int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
        var properties = new List<IfcId>();
        // Each coordinate is added only if set, and nextIfcId is passed through both calls in
        // turn.
        if (entity2x3.CentreOfGravityInX.Data == DataEntry.Value)
        {
          nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
            db4, properties, "CentreOfGravityInX", Ifc4.IfcLengthMeasure.Spawn(db4,
            entity2x3.CentreOfGravityInX.Value).IfcId, nextIfcId);
        }
        if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
        {
          nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
            db4, properties, "CentreOfGravityInY", Ifc4.IfcLengthMeasure.Spawn(db4,
            entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);
        }

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      var ifcLShapeProfileDef = new Ifc4.IfcLShapeProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        entity2x3.Position,
        entity2x3.Depth,
        entity2x3.Width,
        entity2x3.Thickness,
        entity2x3.FilletRadius,
        entity2x3.EdgeRadius,
        entity2x3.LegSlope);
    }

    /// <summary>
    /// A set CentreOfGravityInY goes into an IfcProfileProperties entity; the remaining attributes,
    /// slopes and edge radii included, are copied into the Ifc4 T-shape under the source id.
    /// </summary>
    private static void CustomConvertTShapeProfileDef(Ifc4.IfcDatabase db4, IfcTShapeProfileDef entity2x3)
    {
      if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
      {
        int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
        var properties = new List<IfcId>();
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInY", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      var ifcTShapeProfileDef = new Ifc4.IfcTShapeProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        entity2x3.Position,
        entity2x3.Depth,
        entity2x3.FlangeWidth,
        entity2x3.WebThickness,
        entity2x3.FlangeThickness,
        entity2x3.FilletRadius,
        entity2x3.FlangeEdgeRadius,
        entity2x3.WebEdgeRadius,
        entity2x3.WebSlope,
        entity2x3.FlangeSlope);
    }

    /// <summary>
    /// A set CentreOfGravityInX goes into an IfcProfileProperties entity; the remaining attributes
    /// are copied into the Ifc4 U-shape under the source id.
    /// </summary>
    private static void CustomConvertUShapeProfileDef(Ifc4.IfcDatabase db4, IfcUShapeProfileDef entity2x3)
    {
      if (entity2x3.CentreOfGravityInX.Data == DataEntry.Value)
      {
        int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
        var properties = new List<IfcId>();
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInX", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInX.Value).IfcId, nextIfcId);

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      var ifcUShapeProfileDef = new Ifc4.IfcUShapeProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        entity2x3.Position,
        entity2x3.Depth,
        entity2x3.FlangeWidth,
        entity2x3.WebThickness,
        entity2x3.FlangeThickness,
        entity2x3.FilletRadius,
        entity2x3.EdgeRadius,
        entity2x3.FlangeSlope);
    }

    /// <summary>
    /// Replaces the rail profile with an IfcArbitraryClosedProfileDef under the source id. Its
    /// outer boundary is an IfcIndexedPolyCurve built from the rail dimensions, and only profile
    /// type and name are carried over besides the outline. A centre of gravity, if set, goes into a
    /// properties entity as for the other profiles.
    /// </summary>
    private static void CustomConvertCraneRailAShapeProfileDef(Ifc4.IfcDatabase db4, IfcCraneRailAShapeProfileDef entity2x3)
    {
      // This is computed before the check because the point list and the curve always need ids,
      // even without a centre of gravity.
      int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

      if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
      {
        var properties = new List<IfcId>();
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInY", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      // Unset dimensions count as 0.0. Widths and height are halved because the outline is centred
      // on the origin: OverallHeight 150 gives heightHalf 75, so the base lies at y = -75 and the
      // head top at y = 75.
      double heightHalf = entity2x3.OverallHeight.Data == DataEntry.Value ? 0.5 * entity2x3.OverallHeight.Value : 0.0;
      double baseWidth2 = entity2x3.BaseWidth2.Data == DataEntry.Value ? 0.5 * entity2x3.BaseWidth2.Value : 0.0;
      double baseWidth4 = entity2x3.BaseWidth4.Data == DataEntry.Value ? 0.5 * entity2x3.BaseWidth4.Value : 0.0;
      double headWidthHalf = entity2x3.HeadWidth.Data == DataEntry.Value ? 0.5 * entity2x3.HeadWidth.Value : 0.0;
      double webWidthHalf = entity2x3.WebThickness.Data == DataEntry.Value ? 0.5 * entity2x3.WebThickness.Value : 0.0;
      double radius = entity2x3.Radius.Data == DataEntry.Value ? entity2x3.Radius.Value : 0.0;
      double headDepth2 = entity2x3.HeadDepth2.Data == DataEntry.Value ? entity2x3.HeadDepth2.Value : 0.0;
      double headDepth3 = entity2x3.HeadDepth3.Data == DataEntry.Value ? entity2x3.HeadDepth3.Value : 0.0;
      double baseDepth1 = entity2x3.BaseDepth1.Data == DataEntry.Value ? entity2x3.BaseDepth1.Value : 0.0;
      double baseDepth2 = entity2x3.BaseDepth2.Data == DataEntry.Value ? entity2x3.BaseDepth2.Value : 0.0;
      double baseDepth3 = entity2x3.BaseDepth3.Data == DataEntry.Value ? entity2x3.BaseDepth3.Value : 0.0;

      // pr00 to pr08 trace the right half from the bottom corner up to the head's top edge: base,
      // base step, web, head underside, then the rounded top corner. Base depths are measured up
      // from -heightHalf and head depths down from heightHalf.
      var pr00 = new ReadOnlyCollection<double>(new double[] { baseWidth2, -heightHalf });
      var pr01 = new ReadOnlyCollection<double>(new double[] { baseWidth2, -heightHalf + baseDepth1 });
      var pr02 = new ReadOnlyCollection<double>(new double[] { baseWidth4, -heightHalf + baseDepth3 });
      var pr03 = new ReadOnlyCollection<double>(new double[] { webWidthHalf, -heightHalf + baseDepth2 });
      var pr04 = new ReadOnlyCollection<double>(new double[] { webWidthHalf, heightHalf - headDepth2 });
      var pr05 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, heightHalf - headDepth3 });
      var pr06 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, heightHalf - radius });
      // This point lies between pr06 and pr08 and is the intermediate point of the arc joining
      // them; with radius 0 it coincides with the corner (headWidthHalf, heightHalf).
      var pr07 = new ReadOnlyCollection<double>(new double[] { headWidthHalf - 0.2928932188134524 * radius, heightHalf - 0.2928932188134524 * radius });
      var pr08 = new ReadOnlyCollection<double>(new double[] { headWidthHalf - radius, heightHalf });
      // pr09 to pr17 mirror pr08 back down to pr00 by negating x, so the 18 points run
      // anticlockwise around the whole outline.
      var pr09 = new ReadOnlyCollection<double>(new double[] { -pr08[0], pr08[1] });
      var pr10 = new ReadOnlyCollection<double>(new double[] { -pr07[0], pr07[1] });
      var pr11 = new ReadOnlyCollection<double>(new double[] { -pr06[0], pr06[1] });
      var pr12 = new ReadOnlyCollection<double>(new double[] { -pr05[0], pr05[1] });
      var pr13 = new ReadOnlyCollection<double>(new double[] { -pr04[0], pr04[1] });
      var pr14 = new ReadOnlyCollection<double>(new double[] { -pr03[0], pr03[1] });
      var pr15 = new ReadOnlyCollection<double>(new double[] { -pr02[0], pr02[1] });
      var pr16 = new ReadOnlyCollection<double>(new double[] { -pr01[0], pr01[1] });
      var pr17 = new ReadOnlyCollection<double>(new double[] { -pr00[0], pr00[1] });
      Ifc4.IfcIndexedPolyCurve outerCurve;
      // The comparison is exact, so any nonzero radius takes the arc branch. With radius 0, pr06
      // to pr08 all fall on the top right corner and pr09 to pr11 on the top left, so pr07, pr08,
      // pr10 and pr11 are left out.
      if (radius == 0.0)
      {
        // pr00 is repeated at the end to close the outline, giving 15 entries. Segments stays
        // null, so the curve joins the points in list order with straight lines.
        var p00 = new Ifc4.IfcCartesianPointList2D(db4, new IfcId(nextIfcId++), new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value,
            new ReadOnlyCollection<ReadOnlyCollection<double>>(new ReadOnlyCollection<double>[]
            {
              pr00, pr01, pr02, pr03, pr04, pr05, pr06, pr09, pr12, pr13, pr14, pr15, pr16, pr17, pr00
            })));
        outerCurve = new Ifc4.IfcIndexedPolyCurve(db4, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, p00.IfcId),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection), new Entry<bool>(DataEntry.Null, false));
      }
      else
      {
        // All 18 points are listed once; the segments close the outline by starting and ending at
        // the same point.
        var p00 = new Ifc4.IfcCartesianPointList2D(db4, new IfcId(nextIfcId++), new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value,
            new ReadOnlyCollection<ReadOnlyCollection<double>>(new ReadOnlyCollection<double>[]
            {
              pr00, pr01, pr02, pr03, pr04, pr05, pr06, pr07, pr08, pr09, pr10, pr11, pr12, pr13, pr14, pr15, pr16, pr17
            })));
        // Indices are 1-based into the point list, so 12 is pr11 and 1 is pr00. This line runs
        // from the left head point down the left side, across the base and up the right side to
        // pr06.
        var line0 = Ifc4.IfcLineIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 12, 13, 14, 15, 16, 17, 18, 1, 2, 3, 4, 5, 6, 7 })).IfcId;
        // Rounds the top right corner from pr06 through pr07 to pr08.
        var arc0 = Ifc4.IfcArcIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 7, 8, 9 })).IfcId;
        // Straight top edge from pr08 to pr09.
        var line1 = Ifc4.IfcLineIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 9, 10 })).IfcId;
        // Rounds the top left corner and ends at pr11, where line0 began, closing the loop.
        var arc1 = Ifc4.IfcArcIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 10, 11, 12 })).IfcId;
        var lineIds = new ReadOnlyCollection<IfcId>(new IfcId[] { line0, arc0, line1, arc1 });
        outerCurve = new Ifc4.IfcIndexedPolyCurve(db4, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, p00.IfcId),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, lineIds), new Entry<bool>(DataEntry.Null, false));
      }
      var ifcArbitraryClosedProfileDef = new Ifc4.IfcArbitraryClosedProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        new Entry<IfcId>(DataEntry.Value, outerCurve.IfcId));
    }

    /// <summary>
    /// Builds the F-shaped rail outline the same way as the A-shaped one but with 16 points. There
    /// is no separate base width, so the base corners use headWidthHalf.
    /// </summary>
    private static void CustomConvertCraneRailFShapeProfileDef(Ifc4.IfcDatabase db4, IfcCraneRailFShapeProfileDef entity2x3)
    {
      int nextIfcId = Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;

      if (entity2x3.CentreOfGravityInY.Data == DataEntry.Value)
      {
        var properties = new List<IfcId>();
        nextIfcId = Ifc4.Conversion.SpawnPropertySingleValue(
          db4, properties, "CentreOfGravityInY", Ifc4.IfcLengthMeasure.Spawn(db4,
          entity2x3.CentreOfGravityInY.Value).IfcId, nextIfcId);

        var profileProperties = new Ifc4.IfcProfileProperties(
          db4, new IfcId(nextIfcId++),
          new Entry<IfcId>(DataEntry.Value, IfcId.Null),
          new Entry<IfcId>(DataEntry.Null, IfcId.Null),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
          new Entry<IfcId>(DataEntry.Value, entity2x3.IfcId));
      }

      double heightHalf = entity2x3.OverallHeight.Data == DataEntry.Value ? 0.5 * entity2x3.OverallHeight.Value : 0.0;
      double headWidthHalf = entity2x3.HeadWidth.Data == DataEntry.Value ? 0.5 * entity2x3.HeadWidth.Value : 0.0;
      double webWidthHalf = entity2x3.WebThickness.Data == DataEntry.Value ? 0.5 * entity2x3.WebThickness.Value : 0.0;
      double radius = entity2x3.Radius.Data == DataEntry.Value ? entity2x3.Radius.Value : 0.0;
      double headDepth2 = entity2x3.HeadDepth2.Data == DataEntry.Value ? entity2x3.HeadDepth2.Value : 0.0;
      double headDepth3 = entity2x3.HeadDepth3.Data == DataEntry.Value ? entity2x3.HeadDepth3.Value : 0.0;
      double baseDepth1 = entity2x3.BaseDepth1.Data == DataEntry.Value ? entity2x3.BaseDepth1.Value : 0.0;
      double baseDepth2 = entity2x3.BaseDepth2.Data == DataEntry.Value ? entity2x3.BaseDepth2.Value : 0.0;

      // pr00 to pr07 trace the right half: base corner, base step, web, head, and the rounded top
      // corner with pr06 as the arc's intermediate point.
      var pr00 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, -heightHalf });
      var pr01 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, -heightHalf + baseDepth1 });
      var pr02 = new ReadOnlyCollection<double>(new double[] { webWidthHalf, -heightHalf + baseDepth2 });
      var pr03 = new ReadOnlyCollection<double>(new double[] { webWidthHalf, heightHalf - headDepth2 });
      var pr04 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, heightHalf - headDepth3 });
      var pr05 = new ReadOnlyCollection<double>(new double[] { headWidthHalf, heightHalf - radius });
      var pr06 = new ReadOnlyCollection<double>(new double[] { headWidthHalf - 0.2928932188134524 * radius, heightHalf - 0.2928932188134524 * radius });
      var pr07 = new ReadOnlyCollection<double>(new double[] { headWidthHalf - radius, heightHalf });
      // pr08 to pr15 mirror pr07 back to pr00 by negating x.
      var pr08 = new ReadOnlyCollection<double>(new double[] { -pr07[0], pr07[1] });
      var pr09 = new ReadOnlyCollection<double>(new double[] { -pr06[0], pr06[1] });
      var pr10 = new ReadOnlyCollection<double>(new double[] { -pr05[0], pr05[1] });
      var pr11 = new ReadOnlyCollection<double>(new double[] { -pr04[0], pr04[1] });
      var pr12 = new ReadOnlyCollection<double>(new double[] { -pr03[0], pr03[1] });
      var pr13 = new ReadOnlyCollection<double>(new double[] { -pr02[0], pr02[1] });
      var pr14 = new ReadOnlyCollection<double>(new double[] { -pr01[0], pr01[1] });
      var pr15 = new ReadOnlyCollection<double>(new double[] { -pr00[0], pr00[1] });
      Ifc4.IfcIndexedPolyCurve outerCurve;
      // With radius 0, pr05 and pr08 are the top corners and pr06, pr07, pr09 and pr10 coincide
      // with them and are left out; pr00 is repeated, giving 13 entries.
      if (radius == 0.0)
      {
        var p00 = new Ifc4.IfcCartesianPointList2D(db4, new IfcId(nextIfcId++), new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value,
            new ReadOnlyCollection<ReadOnlyCollection<double>>(new ReadOnlyCollection<double>[]
            {
              pr00, pr01, pr02, pr03, pr04, pr05, pr08, pr11, pr12, pr13, pr14, pr15, pr00
            })));
        outerCurve = new Ifc4.IfcIndexedPolyCurve(db4, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, p00.IfcId),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection), new Entry<bool>(DataEntry.Null, false));
      }
      else
      {
        var p00 = new Ifc4.IfcCartesianPointList2D(db4, new IfcId(nextIfcId++), new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Value,
            new ReadOnlyCollection<ReadOnlyCollection<double>>(new ReadOnlyCollection<double>[]
            {
              pr00, pr01, pr02, pr03, pr04, pr05, pr06, pr07, pr08, pr09, pr10, pr11, pr12, pr13, pr14, pr15
            })));
        // The indices are 1-based: 11 is pr10 and 1 is pr00, so this line covers the left side
        // from pr10 down, the base, and the right side up to pr05.
        var line0 = Ifc4.IfcLineIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 11, 12, 13, 14, 15, 16, 1, 2, 3, 4, 5, 6 })).IfcId;
        // Rounds the top right corner from pr05 through pr06 to pr07.
        var arc0 = Ifc4.IfcArcIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 6, 7, 8 })).IfcId;
        // Straight top edge from pr07 to pr08.
        var line1 = Ifc4.IfcLineIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 8, 9 })).IfcId;
        // Rounds the top left corner and ends at pr10, where line0 began.
        var arc1 = Ifc4.IfcArcIndex.Spawn(db4, new ReadOnlyCollection<int>(new int[] { 9, 10, 11 })).IfcId;
        var lineIds = new ReadOnlyCollection<IfcId>(new IfcId[] { line0, arc0, line1, arc1 });
        outerCurve = new Ifc4.IfcIndexedPolyCurve(db4, new IfcId(nextIfcId++), new Entry<IfcId>(DataEntry.Value, p00.IfcId),
          new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, lineIds), new Entry<bool>(DataEntry.Null, false));
      }
      var ifcArbitraryClosedProfileDef = new Ifc4.IfcArbitraryClosedProfileDef(
        db4, entity2x3.IfcId,
        ConvertProfileTypeEnum(entity2x3.ProfileType),
        entity2x3.ProfileName,
        new Entry<IfcId>(DataEntry.Value, outerCurve.IfcId));
    }

    /// <summary>
    /// Creates an Ifc4 IfcProfileProperties under the source's id and keeps the source's
    /// ProfileDefinition reference. It stores name as a string entity through db4.InsertString,
    /// leaves the second attribute null and holds the given property ids. The list is copied by
    /// ToArray, so later changes to properties do not reach the entity.
    /// </summary>
    private static void SpawnProfileProperties(IfcProfileProperties entity2x3, Ifc4.IfcDatabase db4, string name, List<IfcId> properties)
    {
      var ifcProfileProperties = new Ifc4.IfcProfileProperties(
        db4, entity2x3.IfcId,
        new Entry<IfcId>(DataEntry.Value, db4.InsertString(name)),
        new Entry<IfcId>(DataEntry.Null, IfcId.Null),
        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(properties.ToArray())),
        entity2x3.ProfileDefinition);
    }
  }
}
