using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.Booleans;
using OblaVio.BrepAnalysis;
using OblaVio.Creation;
using OblaVio.Sweeping;
using OblaVio.Tessellation;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// A replay recorded from a kernel boolean plays back to the same result.
/// </summary>
public class ReplayTests
{
    [Fact]
    public async Task RecordedBooleanPlaysBackToTheSameResult()
    {
        var blank = PrimitiveCreation.CreateBox(2, 2, 2);
        var tool = PrimitiveCreation.CreateBox(1, 1, 1);
        tool.Transform(new TransformSRT(new IwVector3d(1, 1, 1), IwVector3d.UnitX, IwVector3d.UnitY));

        // Replays are recorded only while a service logs them for the kernel's area and level.
        var service = new ReplayTestingLogService(QLogLevel.Debug, QLogArea.SolidsKernel);
        QLog.AddService(service);
        try
        {
            var result = BooleanOperations.DoNativeBoolean(blank, tool, IwBooleanOperationType.Difference);
            Assert.Equal(8 - 1.0 / 8, result.CalculateVolume(1e-6), 4);
        }
        finally
        {
            QLog.RemoveService(service);
        }

        // Nested operations log first, so the boolean called here is the last replay.
        var reader = ReplayFactory.MakeReplayReader(service.Replays.Last());
        Assert.IsType<BooleanReplayReader>(reader);
        Assert.True(reader.Parse());
        var player = reader.GetReplayPlayer(false);
        Assert.True(await player.RunReplay());
        Assert.True(player.ValidateResult());
    }

    /// <summary>
    /// A line swept 3 up along a vertical line (a 2 x 3 strip) plays back to the same surface.
    /// </summary>
    [Fact]
    public async Task RecordedCurveSweepPlaysBackToTheSameSurface()
    {
        var curve = IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(2, 0, 0));
        var path = (IwLine)IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(0, 0, 3));

        var service = new ReplayTestingLogService(QLogLevel.Debug, QLogArea.SolidsExtensions);
        QLog.AddService(service);
        try
        {
            Assert.NotNull(curve.SweepAlongLine(path, 1e-6));
        }
        finally
        {
            QLog.RemoveService(service);
        }

        var reader = Assert.IsType<LinearSweepCurveReplayReader>(ReplayFactory.MakeReplayReader(service.Replays.Last()));
        Assert.True(reader.Parse());
        var player = reader.GetReplayPlayer(false);
        Assert.True(await player.RunReplay());
        Assert.True(player.ValidateResult());
    }

    /// <summary>
    /// A box's tessellation (six meshes, all without a face index) plays back to the same meshes.
    /// </summary>
    [Fact]
    public async Task RecordedTessellationPlaysBackToTheSameMeshes()
    {
        var service = new ReplayTestingLogService(QLogLevel.Debug, QLogArea.SolidsKernel);
        QLog.AddService(service);
        try
        {
            Assert.Equal(6, new Tessellator(OblaVio.Boxes.At(0, 0, 0), 0.01).TrianglesPerMaterial().Count());
        }
        finally
        {
            QLog.RemoveService(service);
        }

        var reader = Assert.IsType<TessellationReplayReader>(ReplayFactory.MakeReplayReader(service.Replays.Single()));
        Assert.True(reader.Parse());
        var player = reader.GetReplayPlayer(false);
        Assert.True(await player.RunReplay());
        Assert.True(player.ValidateResult());
    }

    /// <summary>
    /// A face offset distance recorded under a comma-decimal culture reads back the same under a
    /// point-decimal one.
    /// </summary>
    [Fact]
    public void FaceOffsetDistancesReadBackUnderAnotherCulture()
    {
        var json = new JObject();
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            new FaceOffsetReplay(QLogLevel.Debug, QLogArea.SolidsKernel) { Distances = new List<double> { 0.5 } }.AddLocalOperationReplayDataImpl(json);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var reader = new FaceOffsetReplayReader(json);
            Assert.True(reader.ParseImpl());
            Assert.Equal(new[] { 0.5 }, ((FaceOffsetScenarioReplay)reader.GetReplayPlayer(false)).Distances);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
