using Microsoft.Xna.Framework;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls.Views;
using Sixx.Framework.GDK.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpaceSomething.Tests;

/// <summary>
/// The real game, run frame by frame with the keys a test holds down, over a storage folder of
/// its own.
/// </summary>
public sealed class TestGame : Game1
{
    public TestGame(string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("spacesomething-").FullName;
        StorageDevice = new FolderStorageDevice(Folder);
        IsFixedTimeStep = false;
        Graphics.SynchronizeWithVerticalRetrace = false;
    }

    public string Folder { get; }

    public HashSet<Key> Held { get; } = new();

    public IView Front => ActiveViews.Items.Last(view => view.IsActive);

    public static TestGame Started(string folder = null)
    {
        var game = new TestGame(folder);
        game.Frames(2);
        return game;
    }

    protected override IEnumerable<Key> ReadHeldKeys() => Held;

    public void Frames(int count = 1)
    {
        for (var i = 0; i < count; i++)
        {
            RunOneFrame();
        }
    }

    public void Press(Key key)
    {
        Held.Add(key);
        Frames();
        Held.Remove(key);
        Frames();
    }

    public void RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (var i = 0; i < maxFrames && !done(); i++)
        {
            Frames();
        }

        Assert.True(done());
    }

    /// <summary>
    /// Moves down the front menu to the option and selects it.
    /// </summary>
    public void Choose(string text)
    {
        var menu = ((MenuView)Front).Menu;
        for (var i = 0; i < menu.Options.Count && menu.Options[menu.SelectedIndex].Text != text; i++)
        {
            Press(Key.Down);
        }

        Assert.Equal(text, menu.Options[menu.SelectedIndex].Text);
        Press(Key.Enter);
    }

    /// <summary>
    /// Presses Enter until the front view, a text screen, has turned all its pages and closed.
    /// </summary>
    public void ReadThrough()
    {
        var view = Front;
        for (var i = 0; i < 3000 && Front == view; i++)
        {
            Press(Key.Enter);
        }

        Assert.NotSame(view, Front);
    }

    /// <summary>
    /// Draws the views once and reads the area back from the screen.
    /// </summary>
    public Color[] Screen(Rectangle area)
    {
        Draw(new GameTime());
        var pixels = new Color[area.Width * area.Height];
        GraphicsDevice.GetBackBufferData(area, pixels, 0, pixels.Length);
        return pixels;
    }

    public string StoragePath(string path) => Path.Combine(Folder, path);
}
