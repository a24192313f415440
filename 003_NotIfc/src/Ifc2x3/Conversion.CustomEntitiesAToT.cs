using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Ifc2x3 = NotIfc.Ifc2x3;
using Ifc4 = NotIfc.Ifc4;
namespace NotIfc.Ifc2x3
{
    public static partial class Conversion
    {
        static Entry<IfcId> NullId() => new Entry<IfcId>(DataEntry.Null, IfcId.Null);

        /// <summary>
        /// A single reference becomes a one-element list, keeping its unset or null state; the
        /// list holds the shared empty collection when there is no value.
        /// </summary>
        static Entry<ReadOnlyCollection<IfcId>> SingletonList(Entry<IfcId> original)
        {
            return new Entry<ReadOnlyCollection<IfcId>>(original.Data, original.Data == DataEntry.Value ? new ReadOnlyCollection<IfcId>(new IfcId[] { original.Value }) : ImportIO.EmptyIfcIdCollection);
        }

        /// <summary>
        /// The id of the first owner (a document or library information that lists a reference),
        /// or a null entry when there is none.
        /// </summary>
        static Entry<IfcId> FirstOwner<T>(IEnumerable<T> owners) where T : IfcBase
        {
            var owner = owners.FirstOrDefault();
            return owner != null ? new Entry<IfcId>(DataEntry.Value, owner.IfcId) : NullId();
        }

        static void CustomConvertAnnotationFillAreaOccurrence(Ifc4.IfcDatabase db4, IfcAnnotationFillAreaOccurrence entity2x3)
        {
            // The newer schema has no fill area occurrence; like the other annotation occurrences it
            // becomes a plain styled item. The fill style target point and the global or local
            // flag have no place there and are dropped.
            if (entity2x3.FillStyleTarget.Data == DataEntry.Value || entity2x3.GlobalOrLocal.Data == DataEntry.Value)
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcAnnotationFillAreaOccurrence " + ImportIO.ToIfcString(entity2x3.IfcId) + " attributes FillStyleTarget and GlobalOrLocal have no Ifc4 counterpart : dropped.");
            new Ifc4.IfcStyledItem(db4, entity2x3.IfcId, entity2x3.Item, entity2x3.Styles, entity2x3.Name);
        }

        static void CustomConvertApproval(Ifc4.IfcDatabase db4, IfcApproval entity2x3)
        {
            // The approval date-time select becomes a date-time text, and status, level and
            // qualifier keep their labels under the newer names. The requesting and giving actors
            // are filled in by the approval actor relationships, which are converted afterwards.
            new Ifc4.IfcApproval(db4, entity2x3.IfcId, entity2x3.Identifier, entity2x3.Name, entity2x3.Description, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ApprovalDateTime, Ifc4.IfcClassId.IfcDateTime), entity2x3.ApprovalStatus, entity2x3.ApprovalLevel, entity2x3.ApprovalQualifier, NullId(), NullId());
        }

        static void CustomConvertApprovalActorRelationship(Ifc4.IfcDatabase db4, IfcApprovalActorRelationship entity2x3)
        {
            // The relationship itself is gone in the newer schema: the actor is written into the
            // converted approval, which is rebuilt under its own id. The first actor gives the
            // approval, a second one requests it, and the actor's role has no place and is dropped.
            if (entity2x3.Approval.Data != DataEntry.Value || entity2x3.Actor.Data != DataEntry.Value || Ifc4.IfcClassId.IfcApproval != db4.GetClassId(entity2x3.Approval.Value))
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcApprovalActorRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " does not connect an actor to a converted approval : skipping conversion.");
                return;
            }
            var approval = (Ifc4.IfcApproval)db4.GetObject(entity2x3.Approval.Value);
            if (approval.GivingApproval.Data != DataEntry.Value)
                new Ifc4.IfcApproval(db4, approval.IfcId, approval.Identifier, approval.Name, approval.Description, approval.TimeOfApproval, approval.Status, approval.Level, approval.Qualifier, approval.RequestingApproval, entity2x3.Actor);
            else if (approval.RequestingApproval.Data != DataEntry.Value)
                new Ifc4.IfcApproval(db4, approval.IfcId, approval.Identifier, approval.Name, approval.Description, approval.TimeOfApproval, approval.Status, approval.Level, approval.Qualifier, entity2x3.Actor, approval.GivingApproval);
            else
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcApprovalActorRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " : approval " + ImportIO.ToIfcString(approval.IfcId) + " already has a giving and a requesting actor : skipping conversion.");
        }

        static void CustomConvertApprovalRelationship(Ifc4.IfcDatabase db4, IfcApprovalRelationship entity2x3)
        {
            // Name and description move to the front, and the single related approval becomes a
            // list.
            new Ifc4.IfcApprovalRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.RelatingApproval, SingletonList(entity2x3.RelatedApproval));
        }

        static void CustomConvertAsset(Ifc4.IfcDatabase db4, IfcAsset entity2x3)
        {
            // The asset id is the newer Identification; the cost, actor and date references keep
            // their places.
            new Ifc4.IfcAsset(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.AssetID, entity2x3.OriginalValue, entity2x3.CurrentValue, entity2x3.TotalReplacementCost, entity2x3.Owner, entity2x3.User, entity2x3.ResponsiblePerson, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.IncorporationDate, Ifc4.IfcClassId.IfcDate), entity2x3.DepreciatedValue);
        }

        static void CustomConvertConstraintAggregationRelationship(Ifc4.IfcDatabase db4, IfcConstraintAggregationRelationship entity2x3)
        {
            // Constraints that constrain other constraints become a resource constraint
            // relationship. When the relating constraint is an objective, its benchmark values and
            // logical aggregator take the aggregated constraints, as the newer objective holds
            // them itself; the objective was converted earlier and is rebuilt under its id.
            new Ifc4.IfcResourceConstraintRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.RelatingConstraint, entity2x3.RelatedConstraints);
            if (entity2x3.RelatingConstraint.Data == DataEntry.Value && Ifc4.IfcClassId.IfcObjective == db4.GetClassId(entity2x3.RelatingConstraint.Value))
            {
                var objective = (Ifc4.IfcObjective)db4.GetObject(entity2x3.RelatingConstraint.Value);
                new Ifc4.IfcObjective(db4, objective.IfcId, objective.Name, objective.Description, objective.ConstraintGrade, objective.ConstraintSource, objective.CreatingActor, objective.CreationTime, objective.UserDefinedGrade, entity2x3.RelatedConstraints, ConvertLogicalOperatorEnum(entity2x3.LogicalAggregator), objective.ObjectiveQualifier, objective.UserDefinedQualifier);
            }
        }

        static void CustomConvertConstraintClassificationRelationship(Ifc4.IfcDatabase db4, IfcConstraintClassificationRelationship entity2x3)
        {
            // The newer schema classifies a constraint through an external reference relationship,
            // one per classification reference. Only references convert directly; other
            // classification selects are dropped with a warning. The first relationship keeps the
            // original id, further ones get ids above the highest id in either database.
            if (entity2x3.RelatedClassifications.Data != DataEntry.Value || entity2x3.ClassifiedConstraint.Data != DataEntry.Value)
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcConstraintClassificationRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " has no classifications or no constraint : skipping conversion.");
                return;
            }
            var constraint = SingletonList(entity2x3.ClassifiedConstraint);
            int nextId = System.Math.Max(db4.MaxIfcId(), entity2x3.Database.MaxIfcId()) + 1;
            bool first = true;
            foreach (IfcId classification in entity2x3.RelatedClassifications.Value)
            {
                IfcClassId classId = entity2x3.Database.GetClassId(classification);
                if (classId != IfcClassId.IfcClassificationReference)
                {
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcConstraintClassificationRelationship " + ImportIO.ToIfcString(entity2x3.IfcId) + " entry " + ImportIO.ToIfcString(classification) + " refers to " + classId.ToString() + " : skipping entry conversion.");
                    continue;
                }
                new Ifc4.IfcExternalReferenceRelationship(db4, first ? entity2x3.IfcId : new IfcId(nextId++), NullId(), NullId(), new Entry<IfcId>(DataEntry.Value, classification), constraint);
                first = false;
            }
        }

        static void CustomConvertConstraintRelationship(Ifc4.IfcDatabase db4, IfcConstraintRelationship entity2x3)
        {
            // Constraints are among the resource objects a resource constraint relationship can
            // relate, so the related constraints fill that position.
            new Ifc4.IfcResourceConstraintRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.RelatingConstraint, entity2x3.RelatedConstraints);
        }

        static void CustomConvertCostSchedule(Ifc4.IfcDatabase db4, IfcCostSchedule entity2x3)
        {
            // ID becomes Identification and the two date selects become date-time texts. The
            // submitting, preparing and target actors have no attribute in the newer schema.
            if (entity2x3.SubmittedBy.Data == DataEntry.Value || entity2x3.PreparedBy.Data == DataEntry.Value || entity2x3.TargetUsers.Data == DataEntry.Value)
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcCostSchedule " + ImportIO.ToIfcString(entity2x3.IfcId) + " attributes SubmittedBy, PreparedBy and TargetUsers have no Ifc4 counterpart : dropped.");
            new Ifc4.IfcCostSchedule(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ID, ConvertCostScheduleTypeEnum(entity2x3.PredefinedType), entity2x3.Status, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.SubmittedOn, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.UpdateDate, Ifc4.IfcClassId.IfcDateTime));
        }

        static void CustomConvertCostValue(Ifc4.IfcDatabase db4, IfcCostValue entity2x3)
        {
            // The two date selects become dates and CostType becomes Category. The arithmetic
            // operator and components were held by applied value relationships, which have no
            // conversion, so they are written as null.
            new Ifc4.IfcCostValue(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.AppliedValue, entity2x3.UnitBasis, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ApplicableDate, Ifc4.IfcClassId.IfcDate), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.FixedUntilDate, Ifc4.IfcClassId.IfcDate), entity2x3.CostType, entity2x3.Condition, new Entry<Ifc4.IfcArithmeticOperatorEnum>(DataEntry.Null, Ifc4.IfcArithmeticOperatorEnum.NULL), new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection));
        }

        static void CustomConvertCurrencyRelationship(Ifc4.IfcDatabase db4, IfcCurrencyRelationship entity2x3)
        {
            // The newer relationship starts with a name and a description, which the old one does
            // not have; the rate time becomes a date-time text.
            new Ifc4.IfcCurrencyRelationship(db4, entity2x3.IfcId, NullId(), NullId(), entity2x3.RelatingMonetaryUnit, entity2x3.RelatedMonetaryUnit, entity2x3.ExchangeRate, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.RateDateTime, Ifc4.IfcClassId.IfcDateTime), entity2x3.RateSource);
        }

        static void CustomConvertDistributionControlElement(Ifc4.IfcDatabase db4, IfcDistributionControlElement entity2x3)
        {
            // ControlElementId was removed from the newer schema.
            if (entity2x3.ControlElementId.Data == DataEntry.Value)
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcDistributionControlElement " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute ControlElementId has no Ifc4 counterpart : dropped.");
            new Ifc4.IfcDistributionControlElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag);
        }

        static void CustomConvertDocumentInformation(Ifc4.IfcDatabase db4, IfcDocumentInformation entity2x3)
        {
            // DocumentId becomes Identification, and the dates become date-time and date texts.
            // The electronic format entity becomes its MIME type text, or the file extension when
            // no MIME type is given. DocumentReferences is an inverse in the newer schema: each
            // converted document reference points back here through ReferencedDocument.
            Entry<IfcId> electronicFormat = NullId();
            if (entity2x3.ElectronicFormat.Data == DataEntry.Value && IfcClassId.IfcDocumentElectronicFormat == entity2x3.Database.GetClassId(entity2x3.ElectronicFormat.Value))
            {
                var format = (IfcDocumentElectronicFormat)entity2x3.Database.GetObject(entity2x3.ElectronicFormat.Value);
                string text = null;
                if (format.MimeContentType.Data == DataEntry.Value && entity2x3.Database.ContainsString(format.MimeContentType.Value))
                {
                    text = entity2x3.Database.GetString(format.MimeContentType.Value);
                    if (format.MimeSubtype.Data == DataEntry.Value && entity2x3.Database.ContainsString(format.MimeSubtype.Value))
                        text += "/" + entity2x3.Database.GetString(format.MimeSubtype.Value);
                }
                else if (format.FileExtension.Data == DataEntry.Value && entity2x3.Database.ContainsString(format.FileExtension.Value))
                    text = entity2x3.Database.GetString(format.FileExtension.Value);
                if (text != null)
                    electronicFormat = new Entry<IfcId>(DataEntry.Value, db4.InsertString(text));
            }
            new Ifc4.IfcDocumentInformation(db4, entity2x3.IfcId, entity2x3.DocumentId, entity2x3.Name, entity2x3.Description, NullId(), entity2x3.Purpose, entity2x3.IntendedUse, entity2x3.Scope, entity2x3.Revision, entity2x3.DocumentOwner, entity2x3.Editors, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.CreationTime, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.LastRevisionTime, Ifc4.IfcClassId.IfcDateTime), electronicFormat, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ValidFrom, Ifc4.IfcClassId.IfcDate), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.ValidUntil, Ifc4.IfcClassId.IfcDate), ConvertDocumentConfidentialityEnum(entity2x3.Confidentiality), ConvertDocumentStatusEnum(entity2x3.Status));
        }

        static void CustomConvertDocumentInformationRelationship(Ifc4.IfcDatabase db4, IfcDocumentInformationRelationship entity2x3)
        {
            // The newer relationship adds a name and a description in front.
            new Ifc4.IfcDocumentInformationRelationship(db4, entity2x3.IfcId, NullId(), NullId(), entity2x3.RelatingDocument, entity2x3.RelatedDocuments, entity2x3.RelationshipType);
        }

        static void CustomConvertElectricalCircuit(Ifc4.IfcDatabase db4, IfcElectricalCircuit entity2x3)
        {
            // The electrical circuit became a distribution circuit of the electrical kind.
            new Ifc4.IfcDistributionCircuit(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, NullId(), new Entry<Ifc4.IfcDistributionSystemEnum>(DataEntry.Value, Ifc4.IfcDistributionSystemEnum.ELECTRICAL));
        }

        static void CustomConvertElectricalElement(Ifc4.IfcDatabase db4, IfcElectricalElement entity2x3)
        {
            // The generic electrical element is gone from the newer schema; it is kept as a
            // generic distribution element with the same attributes.
            new Ifc4.IfcDistributionElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, entity2x3.ObjectPlacement, entity2x3.Representation, entity2x3.Tag);
        }

        static void CustomConvertFillAreaStyleHatching(Ifc4.IfcDatabase db4, IfcFillAreaStyleHatching entity2x3)
        {
            // The distance to the next hatch line may be a one-direction repeat factor, which the
            // newer schema replaced by the repeat factor's vector itself.
            Entry<IfcId> startOfNextHatchLine = entity2x3.StartOfNextHatchLine;
            if (startOfNextHatchLine.Data == DataEntry.Value && IfcClassId.IfcOneDirectionRepeatFactor == entity2x3.Database.GetClassId(startOfNextHatchLine.Value))
                startOfNextHatchLine = ((IfcOneDirectionRepeatFactor)entity2x3.Database.GetObject(startOfNextHatchLine.Value)).RepeatFactor;
            new Ifc4.IfcFillAreaStyleHatching(db4, entity2x3.IfcId, entity2x3.HatchLineAppearance, startOfNextHatchLine, entity2x3.PointOfReferenceHatchLine, entity2x3.PatternStart, entity2x3.HatchLineAngle);
        }

        static void CustomConvertFillAreaStyleTiles(Ifc4.IfcDatabase db4, IfcFillAreaStyleTiles entity2x3)
        {
            // The two-direction repeat factor becomes its two vectors, and each tile symbol with
            // style becomes its symbol, an annotation symbol occurrence that converts to a styled
            // item.
            Entry<ReadOnlyCollection<IfcId>> tilingPattern = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            if (entity2x3.TilingPattern.Data == DataEntry.Value && IfcClassId.IfcTwoDirectionRepeatFactor == entity2x3.Database.GetClassId(entity2x3.TilingPattern.Value))
            {
                var factor = (IfcTwoDirectionRepeatFactor)entity2x3.Database.GetObject(entity2x3.TilingPattern.Value);
                if (factor.RepeatFactor.Data == DataEntry.Value && factor.SecondRepeatFactor.Data == DataEntry.Value)
                    tilingPattern = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { factor.RepeatFactor.Value, factor.SecondRepeatFactor.Value }));
            }
            var tiles = new List<IfcId>();
            if (entity2x3.Tiles.Data == DataEntry.Value)
            {
                foreach (IfcId tile in entity2x3.Tiles.Value)
                {
                    if (IfcClassId.IfcFillAreaStyleTileSymbolWithStyle == entity2x3.Database.GetClassId(tile))
                    {
                        var symbol = ((IfcFillAreaStyleTileSymbolWithStyle)entity2x3.Database.GetObject(tile)).Symbol;
                        if (symbol.Data == DataEntry.Value)
                            tiles.Add(symbol.Value);
                    }
                    else
                        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcFillAreaStyleTiles " + ImportIO.ToIfcString(entity2x3.IfcId) + " tile " + ImportIO.ToIfcString(tile) + " has no Ifc4 counterpart : skipping entry conversion.");
                }
            }
            new Ifc4.IfcFillAreaStyleTiles(db4, entity2x3.IfcId, tilingPattern, new Entry<ReadOnlyCollection<IfcId>>(tiles.Count != 0 ? DataEntry.Value : DataEntry.Null, tiles.Count != 0 ? new ReadOnlyCollection<IfcId>(tiles) : ImportIO.EmptyIfcIdCollection), entity2x3.TilingScale);
        }

        static void CustomConvertInventory(Ifc4.IfcDatabase db4, IfcInventory entity2x3)
        {
            // The inventory type is the newer PredefinedType, and the last update becomes a date.
            new Ifc4.IfcInventory(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, ConvertInventoryTypeEnum(entity2x3.InventoryType), entity2x3.Jurisdiction, entity2x3.ResponsiblePersons, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.LastUpdateDate, Ifc4.IfcClassId.IfcDate), entity2x3.CurrentValue, entity2x3.OriginalValue);
        }

        static void CustomConvertIrregularTimeSeries(Ifc4.IfcDatabase db4, IfcIrregularTimeSeries entity2x3)
        {
            // Start and end become date-time texts; the values keep their ids.
            new Ifc4.IfcIrregularTimeSeries(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.StartTime, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.EndTime, Ifc4.IfcClassId.IfcDateTime), ConvertTimeSeriesDataTypeEnum(entity2x3.TimeSeriesDataType), ConvertDataOriginEnum(entity2x3.DataOrigin), entity2x3.UserDefinedDataOrigin, entity2x3.Unit, entity2x3.Values);
        }

        static void CustomConvertIrregularTimeSeriesValue(Ifc4.IfcDatabase db4, IfcIrregularTimeSeriesValue entity2x3)
        {
            new Ifc4.IfcIrregularTimeSeriesValue(db4, entity2x3.IfcId, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.TimeStamp, Ifc4.IfcClassId.IfcDateTime), entity2x3.ListValues);
        }

        static void CustomConvertLibraryInformation(Ifc4.IfcDatabase db4, IfcLibraryInformation entity2x3)
        {
            // The version date becomes a date-time text; location and description are new and
            // null. LibraryReference is an inverse in the newer schema: each converted library
            // reference points back here through ReferencedLibrary.
            new Ifc4.IfcLibraryInformation(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Version, entity2x3.Publisher, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.VersionDate, Ifc4.IfcClassId.IfcDateTime), NullId(), NullId());
        }

        static void CustomConvertPerformanceHistory(Ifc4.IfcDatabase db4, IfcPerformanceHistory entity2x3)
        {
            // Identification and PredefinedType are new in the newer schema and written as null.
            new Ifc4.IfcPerformanceHistory(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.ObjectType, NullId(), entity2x3.LifeCyclePhase, new Entry<Ifc4.IfcPerformanceHistoryTypeEnum>(DataEntry.Null, Ifc4.IfcPerformanceHistoryTypeEnum.NULL));
        }

        static void CustomConvertProductRepresentation(Ifc4.IfcDatabase db4, IfcProductRepresentation entity2x3)
        {
            // The product representation is abstract in the newer schema; a plain one becomes the
            // product definition shape, its subtype for the shape of a product.
            new Ifc4.IfcProductDefinitionShape(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.Representations);
        }

        static void CustomConvertPropertyDependencyRelationship(Ifc4.IfcDatabase db4, IfcPropertyDependencyRelationship entity2x3)
        {
            // Name and description move to the front.
            new Ifc4.IfcPropertyDependencyRelationship(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, entity2x3.DependingProperty, entity2x3.DependantProperty, entity2x3.Expression);
        }

        static void CustomConvertRegularTimeSeries(Ifc4.IfcDatabase db4, IfcRegularTimeSeries entity2x3)
        {
            // As for the irregular series, start and end become date-time texts.
            new Ifc4.IfcRegularTimeSeries(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.Description, ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.StartTime, Ifc4.IfcClassId.IfcDateTime), ConvertDateTimeSelect(entity2x3.Database, db4, entity2x3.EndTime, Ifc4.IfcClassId.IfcDateTime), ConvertTimeSeriesDataTypeEnum(entity2x3.TimeSeriesDataType), ConvertDataOriginEnum(entity2x3.DataOrigin), entity2x3.UserDefinedDataOrigin, entity2x3.Unit, entity2x3.TimeStep, entity2x3.Values);
        }

        static void CustomConvertRelConnectsPortToElement(Ifc4.IfcDatabase db4, IfcRelConnectsPortToElement entity2x3)
        {
            // The relationship keeps its guid and both ends; the MicroIfc import reads it as the
            // element containing the port.
            new Ifc4.IfcRelConnectsPortToElement(db4, entity2x3.IfcId, entity2x3.GlobalId, entity2x3.OwnerHistory, entity2x3.Name, entity2x3.Description, entity2x3.RelatingPort, entity2x3.RelatedElement);
        }

        static void CustomConvertTextStyle(Ifc4.IfcDatabase db4, IfcTextStyle entity2x3)
        {
            // The newer text style only takes a text model; a text style with box
            // characteristics has no counterpart and is dropped. ModelOrDraughting is new and null.
            Entry<IfcId> textStyle = entity2x3.TextStyle;
            if (textStyle.Data == DataEntry.Value && IfcClassId.IfcTextStyleTextModel != entity2x3.Database.GetClassId(textStyle.Value))
            {
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "Ifc2x3.IfcTextStyle " + ImportIO.ToIfcString(entity2x3.IfcId) + " attribute TextStyle refers to " + entity2x3.Database.GetClassId(textStyle.Value).ToString() + " : dropped.");
                textStyle = NullId();
            }
            new Ifc4.IfcTextStyle(db4, entity2x3.IfcId, entity2x3.Name, entity2x3.TextCharacterAppearance, textStyle, entity2x3.TextFontStyle, new Entry<bool>(DataEntry.Null, false));
        }
    }
}
