/*
 * Defines the base type for the steps that make up a mission script, each stored as JSON and
 * turned into a View. FromJson reads the numeric "Type" field and picks the concrete subclass, and
 * each subclass builds its view in GetViewForGamePart. Parts link into a chain through
 * NextGamePartId, which MissionManager resolves when a view finishes.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using Sixx.Framework.GDK.Animation;

namespace SpaceSomething.Game.GameParts;

public abstract class GamePart
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int NextGamePartId { get; set; }

    /// <summary>
    /// A JSON object without a "Type" property makes GetProperty throw a KeyNotFoundException. A
    /// Type of None, or any value not listed in the switch, returns null.
    /// </summary>
    public static GamePart FromJson(string json)
    {
        GamePart gamePart = null;
        
        using var document = JsonDocument.Parse(json);
        
        // The document is parsed only to read the discriminator. The full string is then
        // deserialized again as the chosen subclass.
        GamePartType type = (GamePartType)document.RootElement.GetProperty("Type").GetInt32();
        switch (type)
        {
            case GamePartType.BasePart:
                gamePart = JsonSerializer.Deserialize<BasePart>(json);
                break;
            case GamePartType.MissionPart:
                gamePart = JsonSerializer.Deserialize<MissionPart>(json);
                break;
            case GamePartType.SetFlagPart:
                gamePart = JsonSerializer.Deserialize<SetFlagPart>(json);
                break;
            case GamePartType.VideoPart:
                gamePart = JsonSerializer.Deserialize<VideoPart>(json);
                break;
            case GamePartType.ZonePart:
                gamePart = JsonSerializer.Deserialize<ZonePart>(json);
                break;
            case GamePartType.GameActionPart:
                gamePart = JsonSerializer.Deserialize<GameActionPart>(json);
                break;
            case GamePartType.StringFlagConditionPart:
                gamePart = JsonSerializer.Deserialize<StringFlagConditionPart>(json);
                break;
        }
        
        return gamePart;
    }

    /// <summary>
    /// This is get-only, so the serializer writes it into the JSON but never reads it back. Each
    /// subclass returns a fixed constant.
    /// </summary>
    public abstract GamePartType Type { get; }

    public abstract string ToJson();
    public abstract View GetViewForGamePart(IStorageDevice storage);
}

public enum GamePartType
{
    None = 0,
    VideoPart = 1,
    MissionPart = 2,
    SetFlagPart = 3,
    BasePart = 4,
    ZonePart = 5,
    GameActionPart = 6,
    StringFlagConditionPart = 7
}
