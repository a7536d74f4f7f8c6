/*
 * Branches the mission script on a global flag. The part compares the flag's stored value with
 * ValueToTest and continues at NextGamePartId on a match, or at FailureGamePartId otherwise. The
 * test runs inside an ActionView, so it sees the flag as it is at that moment, not when the part
 * was loaded.
 */
#region

using System.Text.Json;
using System.Text.Json.Serialization;
using Sixx.Common.Adapters;
using Sixx.Common.Constants;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Game.Views;

#endregion

namespace SpaceSomething.Game.GameParts;

public class StringFlagConditionPart : GamePart
{
    public override GamePartType Type => GamePartType.StringFlagConditionPart;

    /// <summary>
    /// Derived from ConditionString and kept out of the JSON. Only "=" and "!=" are recognised, and
    /// any other string yields the enum's default value.
    /// </summary>
    [JsonIgnore]
    private EqualityType EqualityType
    {
        get
        {
            EqualityType equalityType = default;
            switch (ConditionString)
            {
                case "=":
                    equalityType = EqualityType.Equal;
                    break;
                case "!=":
                    equalityType = EqualityType.NotEqual;
                    break;
            }

            return equalityType;
        }
    }

    public string FlagName { get; set; }
    public string ConditionString { get; set; }
    public string ValueToTest { get; set; }
    public string FailureGamePartId { get; set; }

    public override string ToJson()
    {
        return JsonSerializer.Serialize(this, new JsonSerializerOptions {WriteIndented = true});
    }

    public override View GetViewForGamePart(IStorageDevice storage)
    {
        return new ActionView(actionView =>
        {
            // Both sides are lowercased, which makes the comparison case-insensitive. For example,
            // a stored "Yes" with ValueToTest "yes" and "=" is a match.
            var storedFlagValue = GlobalObjects.GetFlagValue(FlagName).ToLowerInvariant();
            var conditionTest = false;
            if (EqualityType == EqualityType.Equal)
            {
                conditionTest = string.Compare(storedFlagValue, ValueToTest.ToLowerInvariant()) == 0;
            }
            else if (EqualityType == EqualityType.NotEqual)
            {
                conditionTest = string.Compare(storedFlagValue, ValueToTest.ToLowerInvariant()) != 0;
            }

            // If the derived type is neither Equal nor NotEqual, conditionTest stays false and
            // control goes to the failure branch. FailureGamePartId is stored as a string, so it
            // is converted to an int here.
            var nextGamePartId = conditionTest ? NextGamePartId : StringAdapter.ToInt(FailureGamePartId);
            actionView.Game.ActiveViews.Add(MissionManager
                .GetGamePartForId(nextGamePartId, storage).GetViewForGamePart(storage));
        });
    }
}
