/*
 * Keeps the state that every screen reads and writes as static properties: the player's progress
 * (points, ships, flags, crystals, game state and campaign), tables of content that Game1 fills
 * once at load, and the campaign and game-part lists. ResetForNewGame swaps in fresh progress
 * collections, RemoveDeadShips keeps the hangar from ending empty, and the two default builders
 * supply campaign and character data.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Sixx.Framework.GDK.Animation;
using SpaceSomething.Common.Data;
using SpaceSomething.Game;
using SpaceSomething.Game.GameParts;

namespace SpaceSomething;

/// <summary>
/// What every screen shares: the player's progress, the loaded content, the campaigns and the
/// game parts.
/// </summary>
public static class GlobalObjects
{
    /// <summary>
    /// One shared random source; CrystalItem uses it for its start column and ShooterShip for its
    /// AI choice.
    /// </summary>
    public static Random Rand { get; set; } = new();
    public static int Points { get; set; }

    /// <summary>
    /// The player's ships; the first one flies.
    /// </summary>
    public static List<Ship> Hanger { get; set; } = new();

    public static SpaceSomethingSettings GameSettings { get; set; } = new();
    public static GameState GameState { get; set; }
    /// <summary>
    /// Each entry is a crystal type cast to int, added by CrystalItem when received.
    /// </summary>
    public static List<int> CollectedCrystals { get; set; } = new();
    public static List<int> LevelShipCounts { get; set; } = new();
    public static Campaign CurrentCampaign { get; set; }
    public static List<Campaign> Campaigns { get; set; } = new();
    public static Dictionary<int, GamePart> GameParts { get; set; } = new();
    public static bool GamePartsNeedRefresh { get; set; }
    /// <summary>
    /// Read through GetFlagValue, so a missing key never throws.
    /// </summary>
    public static Dictionary<string, string> Flags { get; set; } = new();

    public static SpriteFont DefaultMenuFont { get; set; }
    /// <summary>
    /// The content tables have no setter; Game1 fills them in place. MissionViewCharacters has a
    /// setter because Game1 replaces it whole.
    /// </summary>
    public static Dictionary<string, SpriteFont> Fonts { get; } = new();
    public static Dictionary<string, AnimatedImage> GUIImages { get; } = new();
    public static Dictionary<string, AnimatedImage> MissionViewCharacters { get; set; } = new();
    public static Dictionary<string, AnimatedImage> Videos { get; } = new();
    public static Dictionary<string, SoundEffect> Sounds { get; } = new();
    public static Dictionary<string, Song> Music { get; } = new();
    public static Dictionary<string, Texture2D> GameTextures { get; } = new();
    public static Dictionary<string, Texture2D> ShipTextures { get; } = new();
    public static Dictionary<string, Texture2D> MiscTextures { get; } = new();
    public static Dictionary<string, Texture2D> ItemTextures { get; } = new();

    /// <summary>
    /// An unset flag reads as an empty string.
    /// </summary>
    public static string GetFlagValue(string name) => Flags.GetValueOrDefault(name) ?? string.Empty;

    /// <summary>
    /// A new game starts with no points, flags or crystals, a starter ship and the first
    /// campaign, which the opening cinematic's last screen plays.
    /// </summary>
    public static void ResetForNewGame()
    {
        // New collections are assigned rather than cleared, so any code still holding the old
        // lists keeps the old contents.
        Points = 0;
        Flags = new Dictionary<string, string>();
        CollectedCrystals = new List<int>();
        LevelShipCounts = new List<int>();
        Hanger = new List<Ship> { new DragonShip() };
        GameState = GameState.BeforeStart;
        // Null when no campaigns have been loaded.
        CurrentCampaign = Campaigns.FirstOrDefault();
    }

    /// <summary>
    /// Drops destroyed ships; a player left with none gets a new starter ship.
    /// </summary>
    public static void RemoveDeadShips()
    {
        // A ship at exactly 0 life counts as destroyed. The refill below keeps at least one ship,
        // so Hanger[0] always exists after this call.
        Hanger.RemoveAll(ship => ship.Life <= 0);
        if (Hanger.Count == 0)
        {
            Hanger.Add(new DragonShip());
        }
    }

    /// <summary>
    /// The campaign played at that game state, or the first one when none is.
    /// </summary>
    public static Campaign GetCampaignForGameState(GameState state)
    {
        // Two passes: the first campaign whose milestone equals the state, else the first
        // campaign. With the defaults, CompletedFirstMission gives campaign 2, while
        // CompletedThirdMission matches none and falls back to campaign 1. The result is null only
        // when Campaigns is empty.
        return Campaigns.FirstOrDefault(campaign => campaign.GameStateMilestone == state) ?? Campaigns.FirstOrDefault();
    }

    public static List<Campaign> GetDefaultCampaigns() => new()
    {
        new Campaign
        {
            // Each call builds a new list. The campaigns chain: each SuccessGameState is the next
            // campaign's GameStateMilestone, and NextMissionId names the next ID. The third
            // campaign sets no NextMissionId.
            ID = 1,
            GameStateMilestone = GameState.BeforeStart,
            BeforeCharacter = "images\\MissionViewCharacter",
            BeforeText = "Rocks drift across the lane to the mining fields. Clear them and bring back the crystals they hold.",
            RockCount = 4,
            SuccessCharacter = "images\\MissionViewCharacter",
            SuccessText = "The lane is clear. The crystals will keep the shipyards busy.",
            SuccessGameState = GameState.CompletedFirstMission,
            NextMissionId = 2,
            FailureText = "Your ship was lost among the rocks. Try again."
        },
        new Campaign
        {
            ID = 2,
            GameStateMilestone = GameState.CompletedFirstMission,
            BeforeCharacter = "characters\\Intro1Character",
            BeforeText = "Pracht scouts have been seen near the mining fields. Drive them off before they report back.",
            RockCount = 2,
            AlienCount = 3,
            SuccessCharacter = "characters\\Intro1Character",
            SuccessText = "The scouts are gone. The Pracht will send more.",
            SuccessGameState = GameState.CompletedSecondMission,
            NextMissionId = 3,
            FailureText = "The scouts got away with your ship. Try again."
        },
        new Campaign
        {
            ID = 3,
            GameStateMilestone = GameState.CompletedSecondMission,
            BeforeCharacter = "images\\MissionViewCharacter",
            BeforeText = "A Pracht raiding party is on its way to Sinore. Stop it at the edge of the system.",
            AlienCount = 6,
            SuccessCharacter = "images\\MissionViewCharacter",
            SuccessText = "The raiders are beaten. Sinore has time to prepare.",
            SuccessGameState = GameState.CompletedThirdMission,
            FailureText = "The raiders broke through. Try again."
        }
    };

    /// <summary>
    /// The sprite sheet names match the campaigns' character names. FrameCount and FrameDelay keep
    /// their AnimatedImageData defaults of 1, so each character shows a single still frame.
    /// </summary>
    public static List<AnimatedImageData> GetDefaultMissionViewCharacterData() => new()
    {
        new AnimatedImageData { SpriteSheetTextureName = "images\\MissionViewCharacter", FrameWidth = 39, FrameHeight = 36 },
        new AnimatedImageData { SpriteSheetTextureName = "characters\\Intro1Character", FrameWidth = 39, FrameHeight = 36 }
    };
}
