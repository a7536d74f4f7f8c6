/*
 * Sets up a 500 by 500 game that stores saves under a SpaceSomething folder in the user's local
 * application data. LoadContent fills the shared GlobalObjects tables with fonts, textures,
 * animations, sounds and music, then reads the mission characters and campaigns, reloads game
 * parts from that storage and opens the start menu. The start menu is added last, so every table
 * it reads is already filled.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Sixx.Framework.GDK.Animation;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Game;
using SpaceSomething.Views;

namespace SpaceSomething;

/// <summary>
/// The game: a 500x500 window that loads the content, the mission characters, the campaigns and
/// the game parts, then shows the start menu. Saves and game parts are kept in the user's local
/// application data folder.
/// </summary>
public class Game1 : Sixx.Framework.GDK.Architecture.Game
{
    public Game1()
        : base(500, 500)
    {
        Content.RootDirectory = "Content";
        Window.Title = "SpaceSomething";
        // SpecialFolderOption.Create makes the local application data folder if it is missing; the
        // SpaceSomething path under it is only combined here.
        StorageDevice = new FolderStorageDevice(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SpaceSomething"));
    }

    protected override void LoadContent()
    {
        base.LoadContent();
        MissionManager.WithGame(this);

        LoadInto(GlobalObjects.Fonts, "MenuFont", "SmallMenuFont", "HUDFont");
        LoadInto(GlobalObjects.GameTextures, "BaseViewBackground", "HandTexture", "LifeLeft", "LifeMiddle", "LifeRight", "EnergyLeft", "EnergyMiddle", "EnergyRight");
        LoadInto(GlobalObjects.ShipTextures, "Drone", "Rock", "Knight", "Dragon", "Seeker", "Hydra", "Lurker", "Shooter");
        LoadInto(GlobalObjects.MiscTextures, "Dot", "StatDot");
        LoadInto(GlobalObjects.ItemTextures, "Bullets", "Life", "Points", "Crystal");
        GlobalObjects.GUIImages["MissionViewBackground"] = LoadAnimation("MissionViewBackground", 1, 1);
        GlobalObjects.Videos["TestVideo"] = LoadAnimation("TestVideo", 4, 30);
        foreach (var name in new[] { "LetterSound", "MenuSelected", "MenuChange" })
        {
            // Sounds and music are read as plain files from the Content folder beside the
            // executable, not through the content pipeline, so those files must be copied with the
            // build.
            GlobalObjects.Sounds[name] = SoundEffect.FromFile(Path.Combine(AppContext.BaseDirectory, "Content", "Sounds", name + ".wav"));
        }

        GlobalObjects.Music["Intro1"] = Song.FromUri("Intro1", new Uri(Path.Combine(AppContext.BaseDirectory, "Content", "Music", "Intro1.ogg")));
        // Both lookups need SmallMenuFont, which LoadInto filled above; reading it earlier would
        // throw KeyNotFoundException.
        GlobalObjects.DefaultMenuFont = GlobalObjects.Fonts["SmallMenuFont"];
        AlertFont = GlobalObjects.Fonts["SmallMenuFont"];

        GlobalObjects.MissionViewCharacters = MissionManager.GetMissionViewCharactersFromFile();
        GlobalObjects.Campaigns = MissionManager.GetCampaignsFromFile();
        MissionManager.ReloadGameParts(StorageDevice);

        ActiveViews.Add(new StartMenuView());
    }

    /// <summary>
    /// Each name is both the content asset name and the dictionary key; a repeated name overwrites
    /// the earlier entry.
    /// </summary>
    private void LoadInto<T>(Dictionary<string, T> assets, params string[] names)
    {
        foreach (var name in names)
        {
            assets[name] = Content.Load<T>(name);
        }
    }

    /// <summary>
    /// A sprite sheet of frames side by side, each shown for the frame delay in ticks.
    /// </summary>
    private AnimatedImage LoadAnimation(string name, int frameCount, int frameDelay)
    {
        // Frame width is the sheet width divided by frameCount with integer division: a 403-pixel
        // sheet with 4 frames gives 100-pixel frames, and the last 3 columns are never shown.
        var sheet = Content.Load<Texture2D>(name);
        return new AnimatedImage(sheet, new AnimatedImageData
        {
            SpriteSheetTextureName = name,
            FrameWidth = sheet.Width / frameCount,
            FrameHeight = sheet.Height,
            FrameCount = frameCount,
            FrameDelay = frameDelay
        });
    }
}
