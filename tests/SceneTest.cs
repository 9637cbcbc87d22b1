using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new scene, built as the example builds it; the engine's state is static,
/// so tests run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected readonly Global g;
    protected readonly UIManager ui;

    protected SceneTest()
    {
        Program.BuildScene();
        Program.Run(0.0625f);
        g = Global.Instance;
        ui = Program.Ui;
    }
}
