/*
 * Builds a declaration table holding a wall and a storey and a relation table linking the storey
 * to the wall, stages both to a disk storage under one version, then loads them back through a
 * provider for that version and compares them with the originals. A second test checks which
 * schema versions two fitting types are declared in.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia.Tests.Model;

/// <summary>
/// A model's tables staged to a disk storage load back equal.
/// </summary>
public class TablesOnDiskTests
{
    [Fact]
    public async Task DeclarationsAndRelationsStagedToDiskLoadBackEqual()
    {
        // A fresh GUID in the folder name keeps each run's files apart from any other run's.
        var folder = Path.Combine(Path.GetTempPath(), "obtevia-tables-" + Guid.NewGuid().ToString("N"));
        try
        {
            var storage = new DiskDataStorage(folder);
            // Initialization must succeed before anything is staged to the storage.
            Assert.True(await storage.Initialize());

            var wall = new QGuid(Guid.NewGuid());
            var storey = new QGuid(Guid.NewGuid());

            var declarations = new DeclarationTableState();
            // Changes are collected in a modifications object first and only take effect when
            // applied to the state.
            var declarationChanges = DeclarationTableModifications.Empty();
            declarationChanges.IncludeAddition(wall, new ObjectId(IfcObjectDefinitionEnum.IfcWall));
            declarationChanges.IncludeAddition(storey, new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey));
            declarations.ApplyModifications(declarationChanges);

            var relations = new RelationTableState();
            var relationChanges = RelationTableModifications.Empty();
            relationChanges.SetAddition(new RelationKey(GuidRelationEnum.SpatialStructureToProduct, storey, wall));
            relations.ApplyModifications(relationChanges);

            const string version = "version-1";
            declarations.StageSave(storage, version);
            relations.StageSave(storage, version);
            // Loading reads from disk, so every staged write has to finish first.
            await storage.AwaitAllStagedWrites();

            // The provider reads the same folder and version path that the tables were staged to.
            var provider = new ModelDataProvider(new DiskDataProvider(folder), new RelativePaths(version));
            var loadedDeclarations = await DeclarationTableState.Load(provider);
            var loadedRelations = await RelationTableState.Load(provider);

            Assert.True(declarations.Equals(loadedDeclarations));
            Assert.True(relations.Equals(loadedRelations));
            // Beyond whole-table equality, this checks that a lookup by GUID returns the wall's
            // declared type.
            Assert.Equal(new ObjectId(IfcObjectDefinitionEnum.IfcWall), loadedDeclarations.Get(wall));
        }
        finally
        {
            // The recursive delete runs whether the test passes or fails.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// The fitting types' declarations name the schema versions each type exists in: the cable
    /// fitting type from Ifc4 on, the duct fitting type in all three.
    /// </summary>
    [Fact]
    public void FittingTypeDeclarationsNameTheVersionsTheTypeExistsIn()
    {
        Assert.Equal(new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), ObjectInfo.GetObjectDefInfo(IfcObjectDefinitionEnum.IfcCableFittingType).Presence);
        Assert.Equal(IfcVersionTag.All, ObjectInfo.GetObjectDefInfo(IfcObjectDefinitionEnum.IfcDuctFittingType).Presence);
    }
}
