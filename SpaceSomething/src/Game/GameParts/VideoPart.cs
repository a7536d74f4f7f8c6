/*
 * Plays a named cutscene, then continues the mission chain.
 */
#region

using System.Text.Json;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;

#endregion

namespace SpaceSomething.Game.GameParts;

public class VideoPart : GamePart
{
    public override GamePartType Type => GamePartType.VideoPart;
    public string VideoName { get; set; }

    public override string ToJson()
    {
        return JsonSerializer.Serialize(this, new JsonSerializerOptions {WriteIndented = true});
    }

    public override View GetViewForGamePart(IStorageDevice storage)
    {
        // The following part's view is built now, before the cutscene exists. It is handed to
        // GetCutscene as the view to use after the video.
        var postCutsceneView = MissionManager.GetGamePartForId(NextGamePartId, storage).GetViewForGamePart(storage);
        
        return MissionManager.GetCutscene(VideoName, postCutsceneView);
    }
}
