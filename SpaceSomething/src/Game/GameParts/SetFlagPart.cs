/*
 * Writes a string value into the global flag table and then moves straight on to the next part. It
 * shows no screen of its own, because it runs as an ActionView.
 */
#region

using System.Text.Json;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Game.Views;

#endregion

namespace SpaceSomething.Game.GameParts;

public class SetFlagPart : GamePart
{
    public override GamePartType Type => GamePartType.SetFlagPart;

    public string FlagName { get; set; }
    public string FlagValue { get; set; }

    public override string ToJson()
    {
        return JsonSerializer.Serialize(this, new JsonSerializerOptions {WriteIndented = true});
    }

    public override View GetViewForGamePart(IStorageDevice storage)
    {
        return new ActionView(actionView =>
        {
            // The flag is written before the next part is loaded. Because of this order, a
            // StringFlagConditionPart that follows it reads the new value.
            GlobalObjects.Flags[FlagName] = FlagValue;
            actionView.Game.ActiveViews.Add(MissionManager
                .GetGamePartForId(NextGamePartId, storage).GetViewForGamePart(storage));
        });
    }
}
