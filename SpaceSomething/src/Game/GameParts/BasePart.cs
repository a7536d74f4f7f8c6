/*
 * A serialisable game part that builds a BaseView from two other parts, each looked up by ID
 * through MissionManager.GetGamePartForId.
 */
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Views;
using System.Text.Json;

namespace SpaceSomething.Game.GameParts
{
	public class BasePart : GamePart
	{
		public override GamePartType Type => GamePartType.BasePart;

		public int MissionPartId { get; set; }

		public int ZonePartId { get; set; }

		public override string ToJson()
		{
			return JsonSerializer.Serialize(this, 
				new JsonSerializerOptions { WriteIndented = true });
		}

		public override View GetViewForGamePart(IStorageDevice storage)
		{
			// The casts require MissionPartId to name a part whose view is a MissionView and
			// ZonePartId one whose view is a ZoneView; any other part throws InvalidCastException.
			var mView = (MissionView)MissionManager.GetGamePartForId(MissionPartId, storage).GetViewForGamePart(storage);
			var zView = (ZoneView)MissionManager.GetGamePartForId(ZonePartId, storage).GetViewForGamePart(storage);
			return new SpaceSomething.Views.BaseView(mView, zView);
		}
	}
}
