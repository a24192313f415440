using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using SkiaSharp;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// CPURendering.GenerateThumbnails renders PNGs of a model that show its box.
/// </summary>
public class ThumbnailTests
{
    [Fact]
    public async Task ThumbnailsShowTheBox()
    {
        var builder = new BoxModelBuilder();
        await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var model = builder.Build();
        using var folder = new TempFolder();
        var storage = new DiskDataStorage(folder.Path);
        const string version = "version-1";

        await CPURendering.GenerateThumbnails(storage, model, version);
        await storage.AwaitAllStagedWrites();

        var path = storage.GetFullPath(StoragePaths.Thumbnail(version, 0));
        Assert.True(File.Exists(path));
        using var bitmap = SKBitmap.Decode(path);
        Assert.NotNull(bitmap);
        // The box is framed in the middle of the image; the corner shows the background.
        var background = bitmap.GetPixel(0, 0);
        var covered = 0;
        for (var y = 0; y < bitmap.Height; y++)
            for (var x = 0; x < bitmap.Width; x++)
                if (bitmap.GetPixel(x, y) != background)
                    covered++;
        Assert.True(covered > bitmap.Width * bitmap.Height / 20, $"only {covered} pixels differ from the background");
        Assert.NotEqual(background, bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2));
    }

    /// <summary>
    /// The same wall in a model in feet and in one in millimetres covers as many pixels as in
    /// metres (the meshes are in global metres, their bounds must be too).
    /// </summary>
    [Fact]
    public async Task ModelsInFeetAndMillimetresFrameLikeMetres()
    {
        async Task<int> Covered(double oneMeter)
        {
            var builder = new BoxModelBuilder(oneMeter);
            await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
            using var folder = new TempFolder();
            var storage = new DiskDataStorage(folder.Path);
            await CPURendering.GenerateThumbnails(storage, builder.Build(), "v");
            await storage.AwaitAllStagedWrites();
            using var bitmap = SKBitmap.Decode(storage.GetFullPath(StoragePaths.Thumbnail("v", 0)));
            var background = bitmap.GetPixel(0, 0);
            return Enumerable.Range(0, bitmap.Width * bitmap.Height).Count(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width) != background);
        }

        var metres = await Covered(1);
        Assert.Equal(metres, await Covered(1 / 0.3048), metres / 100.0);
        Assert.Equal(metres, await Covered(1000), metres / 100.0);
    }
}
