/*
 * Shows a dialogue screen with a background, a character and text. When it is dismissed, the
 * screen hands over to the next part in the chain.
 */
#region

using System.Text.Json;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Views;

#endregion

namespace SpaceSomething.Game.GameParts;

public class MissionPart : GamePart
{
    public override GamePartType Type => GamePartType.MissionPart;

    public string BackgroundName { get; set; }
    public string CharacterName { get; set; }
    public string Text { get; set; }

    public override string ToJson()
    {
        return JsonSerializer.Serialize(this, new JsonSerializerOptions {WriteIndented = true});
    }

    public override View GetViewForGamePart(IStorageDevice storage)
    {
        // Both names are keys into global lookup tables. They must match loaded assets exactly.
        var background = GlobalObjects.GUIImages[BackgroundName];
        var character = GlobalObjects.MissionViewCharacters[CharacterName];

        return new MissionView(background, character, Text, (missionView) =>
        {
            // The next part's view is resolved and added only when the callback runs. It is added
            // before this view deactivates, so there is always an active view.
            missionView.Game.ActiveViews.Add(MissionManager
                .GetGamePartForId(NextGamePartId, storage).GetViewForGamePart(storage));
            missionView.Deactivate();
        });
    }
}
