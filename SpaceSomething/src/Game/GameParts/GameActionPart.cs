/*
 * A game part that acts at once instead of showing a screen. Its view is an ActionView whose
 * callback either heals the first hangar ship or resets to the start menu, and in every case but
 * the reset it then queues the view of NextGamePartId. The action type is stored in JSON as a
 * string and parsed into the enum on first read.
 */
using Sixx.Common.Adapters;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Game.Views;
using SpaceSomething.Views;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SpaceSomething.Game.GameParts
{
	public class GameActionPart : GamePart
	{
		public enum GameActionTypes
		{
			None,
			HealShip,
			RestartGame
		}
		public override GamePartType Type => GamePartType.GameActionPart;

		[JsonIgnore]
		private GameActionTypes? _actionType;
		[JsonIgnore]
		public GameActionTypes ActionType
		{
			get
			{
				if (_actionType == null)
				{
					// Parsed once from the serialised string and cached; later reads skip the
					// parse.
					_actionType = StringAdapter.ToEnum<GameActionTypes>(GameActionType);
				}
				return _actionType.Value;
			}
			set 
			{
				_actionType = value;
				GameActionType = value.ToString();
			}
		}

		/// <summary>
		/// JsonInclude lets the serializer read and write this private string, which carries the
		/// enum's value in the JSON.
		/// </summary>
		[JsonInclude]
		private string GameActionType { get; set; }

		public string? ActionParameter1 { get; set; } = null;
		
		public string? ActionParameter2 { get; set; } = null;
		
		public string? ActionParameter3 { get; set; } = null;

		public string? ActionParameter4 { get; set; } = null;

		public override string ToJson()
		{
			return JsonSerializer.Serialize(this,
				new JsonSerializerOptions { WriteIndented = true });
		}

		public override View GetViewForGamePart(IStorageDevice storage)
		{
			return new ActionView((actionView) =>
			{
				switch (ActionType)
				{
					case GameActionTypes.HealShip:
						GlobalObjects.Hanger[0].Life = GlobalObjects.Hanger[0].MaxLife;
						GlobalObjects.Hanger[0].Energy = GlobalObjects.Hanger[0].MaxEnergy;
						break;
					case GameActionTypes.RestartGame:
						// ToList copies the active views, and each is then deactivated before the
						// start menu is added; the return skips the next-part step.
						actionView.Game.ActiveViews.ToList().ForEach(view => view.Deactivate());
						actionView.Game.ActiveViews.Add(new StartMenuView());
						return;

				}
				// HealShip and None both reach here; a negative NextGamePartId gives a RestartGame
				// part from GetGamePartForId.
				actionView.Game.ActiveViews.Add(MissionManager.GetGamePartForId(NextGamePartId, storage).GetViewForGamePart(storage));
			});
		}
	}
}
