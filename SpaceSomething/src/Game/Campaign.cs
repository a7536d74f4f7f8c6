/*
 * Holds one campaign step as plain data read from CampaignList.dat: the briefing, success and
 * failure text, characters and cutscenes, the rock and alien counts for the zone, and the settings
 * that drive progression.
 */
using SpaceSomething.Constants;

namespace SpaceSomething.Game
{
	public class Campaign
	{
		public int ID { get; set; }
		
		public GameState GameStateMilestone { get; set; }

		//before mission
		public string? BeforeCutscene { get; set; }
		public string? BeforeCharacter { get; set; }
		public string? BeforeText { get; set; }

		public bool HasBaseViewBefore { get; set; } = false;
		
		//mission
		public int RockCount { get; set; }
		public int AlienCount { get; set; }

		//mission succeeded
		public string? SuccessCutscene { get; set; }
		public string? SuccessCharacter { get; set; }
		public string? SuccessText { get; set; }
		/// <summary>
		/// None leaves GlobalObjects.GameState unchanged after a win; FailureGameState works the
		/// same way after a loss.
		/// </summary>
		public GameState SuccessGameState { get; set; } = GameState.None;
		/// <summary>
		/// GetNextMissionCampaign looks for the campaign whose ID equals this; null equals no ID,
		/// so a win here ends the campaign.
		/// </summary>
		public int? NextMissionId { get; set; } = null;
		
		//mission failed
		public string? FailureCutscene { get; set; }
		public string? FailureText { get; set; }
		public string? FailureCharacter { get; set; }
		public GameState FailureGameState { get; set; } = GameState.None;
	}
}
