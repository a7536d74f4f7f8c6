/*
 * Static helpers that read and write game data on the game's storage device and build the chains
 * of views that carry play forward. Game parts are JSON files in a GameParts folder, loaded into a
 * dictionary keyed by ID and reloaded lazily once a directory watcher flags a change. Campaigns
 * and mission-view character animations come from .dat JSON files, which are rewritten from
 * defaults when they are missing or cannot be read. Progression works through completion
 * callbacks: each view adds the next views to Game.ActiveViews and then deactivates itself.
 * WithGame must run before any method that reads the Game property.
 */
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Animation;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Controls.Views;
using Sixx.Framework.GDK.Data;
using SpaceSomething.Constants;
using SpaceSomething.Game.GameParts;
using SpaceSomething.Views;
using System.Text.Json;

namespace SpaceSomething.Game
{
	public class MissionManager
	{
		/// <summary>
		/// Shared source for the random alien types in BuildZoneViewForCampaign; it is settable, so
		/// a seeded instance makes the picks repeatable.
		/// </summary>
		public static Random Random { get; set; } = new Random();

		#region Game Part Methods
		/// <summary>
		/// This has the framework to build a very basic open in a gamepart format.
		/// 
		/// 990 is the base part which has everthing for the swipe views to work.
		/// 
		/// 991 is the mission view that appears on top of everything.
		/// </summary>
		public static void CreateEmptyGameParts()
		{
			// Every template points NextGamePartId at 0, and the ZonePart's eight Enemies entries
			// are zero counts in the order the inline labels give.
			List<GamePart> parts =
			[
				new BasePart {
					ID = 990,
					Name = "EmptyBasePart",
					NextGamePartId = 0
				},
				 new MissionPart {
					ID = 991,
					Name = "EmptyMissionPart",
					BackgroundName = "MissionViewBackground",
					CharacterName = "images\\MissionViewCharacter",
					Text = "Empty",
					NextGamePartId = 0
				 },
				 new SetFlagPart
				 {
					ID = 992,
					Name = "EmptyFlagPart",
					FlagName = "Empty",
					FlagValue = "Empty",
					NextGamePartId = 0
				 },
				 new VideoPart
				 {
					ID = 993,
					Name = "TestVideo",
					VideoName = "Empty",
					NextGamePartId = 0
				 },
				 new ZonePart
				 {
					ID = 994,
					Name = "EmptyZonePart",
					IsEnemySelectionRandom = true,
					Enemies =
					[
						0, //Lurker
						0, //Seeker
						0, //Battle Knight
						0, //Hydra
						0, //Shooter
						0, //Dragon
						0, //Rocks
						0  //Drone
					],
					NextGamePartId = 0,
					NextPartIdForFailure = 0
				}
			];
			// The target folder is cleared first, so afterwards it holds only these five
			// templates.
			WriteGamePartsToDirectory(parts, "GameParts");
		}

		public static void WriteGamePartsToDirectory(List<GamePart> gameParts, string gamePartsDirectory)
		{
			var storage = Game.StorageDevice;
			// Create the directory
			storage.CreateFolder(gamePartsDirectory);
			// Clearing before writing means parts left out of the list do not remain as old files.
			storage.DeleteFilesInFolder(gamePartsDirectory, true);

			foreach(var part in gameParts)
			{
				// Files are named ID-Name.json, for example 991-EmptyMissionPart.json;
				// FileMode.Create overwrites a file that already has that name.
				var path = Path.Combine(gamePartsDirectory, $"{part.ID}-{part.Name}.json");
				using StreamWriter writer = new(storage.OpenFile(path, FileMode.Create, FileAccess.Write));
                writer.Write(part.ToJson());
            }
		}

		public static Dictionary<int, GamePart> LoadGameParts()
		{
			Dictionary<int, GamePart> parts = [];
			var path = "GameParts";
			var storage = Game.StorageDevice;
			var files = storage.GetFilesInFolder(path);
			if (files.Count > 0)
			{
				foreach (var file in files)
				{
					var json = string.Empty;
					using (StreamReader reader = new(storage.OpenFile(file, FileMode.Open, FileAccess.Read)))
					{
						json = reader.ReadToEnd();
					}
					var part = GamePart.FromJson(json);
					// Keys come from each part's ID and not from its file name, so two files with
					// the same ID make Dictionary.Add throw.
					parts.Add(part.ID, part);
				}
			}
			else
			{
				// With an empty folder the result is a single placeholder at ID 0 whose
				// NextGamePartId points back to itself.
				parts.Add(0, new MissionPart
				{
					ID = 0,
					Name = "There are no GameParts",
					BackgroundName = "MissionViewBackground",
					CharacterName = "images\\MissionViewCharacter",
					Text = "No GameParts exist!",
					NextGamePartId = 0
				});
			}

			return parts;
		}

		#endregion

		#region Campaign Methods

		/// <summary>
		/// Null until WithGame is called; storage, screen bounds and content loading all go through
		/// it.
		/// </summary>
		private static Sixx.Framework.GDK.Architecture.Game Game { get; set; }

		public static void WithGame(Sixx.Framework.GDK.Architecture.Game game)
		{
			Game = game;
		}

		public static Campaign? GetNextMissionCampaign()
		{
			Campaign campaign = null;
			// With no campaign in progress, play starts at the first campaign in the list.
			if(GlobalObjects.CurrentCampaign == null)
			{
				campaign = GlobalObjects.Campaigns[0];
			}
			else
			{
				// The lifted int? comparison means a null NextMissionId matches nothing, and
				// FirstOrDefault then returns null, which the success handler treats as the last
				// level.
				campaign = GlobalObjects.Campaigns
								.Where(c => c.ID == GlobalObjects.CurrentCampaign.NextMissionId)
								.FirstOrDefault();
			}
			return campaign;
		}

		//Creates and adds all of the views to the global level stuff
		public static VideoView GetOpeningCinematic()
		{
			// Builds the opening sequence: the TestVideo cutscene, followed by five narration
			// screens. Each screen is only created inside the previous one's CompletedAction,
			// which adds it to ActiveViews and then deactivates the finished view.
			var firstMissionView = new MissionView
			{
				BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
				CharacterImage = GlobalObjects.MissionViewCharacters["images\\MissionViewCharacter"],
				Text = "Many years ago the people of the planet of Sinore were contacted by an alien " +
				"messenger with a warning. Before long an invasion would begin, the likes of which were " +
				"unthinkable to the relatively peaceful people of Sinore. An armada of spaceships escorting " +
				"a machine that consumes star systems had set its sights on their planet's star intent to destroy " +
				"it and anything that got in its way.",
				CompletedAction = (view) =>
				{
					var missionView = new MissionView
					{
						BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
						CharacterImage = GlobalObjects.MissionViewCharacters["characters\\Intro1Character"],
						Text = "The invading people are the Pracht. They travel from star system to star system consuming " +
						"them with their machine. The messanger's star system was the last one, just recently annihilated. Before this, " +
						"the messenger and their people had been peaceful. They dedicated their existance to mapping the universe " +
						"and spreading their knowledge to any civilization that would have it. Had the people of Sinore made peace with " +
						"themselves sooner, they would have been contacted by the messenger under more happy circumstances.",
						CompletedAction = (missionView) =>
						{
							var missionView1 = new MissionView
							{
								BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
								CharacterImage = GlobalObjects.MissionViewCharacters["images\\MissionViewCharacter"],
								Text = "But the messenger's escape will at least allow for a civilization to make a stand. The messenger and their people " +
								"were surprised by the Pracht's invasion and did not have the time to mount a successful defense. " +
								"They had many ships capable of fighting, but nothing was advanced enough to do much against " +
								"the Pracht's formidible fighters. That was until the very end when they discovered a method " +
								"of constructing cannons that could pierce the Pracht's shields.",
								CompletedAction = (missionView) =>
								{
									var missionView2 = new MissionView
									{
										BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
										CharacterImage = GlobalObjects.MissionViewCharacters["images\\MissionViewCharacter"],
										Text = "The messenger then started to send over everything that they could, starting with the plans for " +
										"the cannon and a ship that could serve as a platform for it. They also sent over a method " +
										"of processing asteroids into fuel and minerals that the people of Sinore could use in their " +
										"construction. The constant messages from the messenger stopped as abruptly as they started. " +
										"After four full days of messages, the messager was gone.",
										CompletedAction = (missionView) =>
										{
											var missionView3 = new MissionView
											{
												BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
												CharacterImage = GlobalObjects.MissionViewCharacters["images\\MissionViewCharacter"],
												Text = "In the years since the messenger's first message much has been accomplished on Sinore. Space travel has " +
												"been developed and spread to the point where most people on the planet are experienced pilots and travel at their leisure. The " +
												"only limit on what can be created is mineral resources. However, all of the progession has come at the expense of time. Time that " +
												"Sinoor doesn't have.",
												CompletedAction = (missionView) =>
												{
													// GlobalObjects.CurrentCampaign must already be set
													// by the time the last screen completes, because
													// GetNextLevelFromCampaign reads its fields.
													var level = GetNextLevelFromCampaign(GlobalObjects.CurrentCampaign);
													// Base, mission and cutscene are added in the same
													// order that Level.Views uses.
													missionView.Game.ActiveViews.Add(level.BaseView);
													missionView.Game.ActiveViews.Add(level.Mission);
													missionView.Game.ActiveViews.Add(level.Cutscene);
													missionView.Deactivate();
												}
											};
											missionView.Game.ActiveViews.Add(missionView3);
											missionView.Deactivate();
										}
									};
									missionView.Game.ActiveViews.Add(missionView2);
									missionView.Deactivate();
								}
							};
							missionView.Game.ActiveViews.Add(missionView1);
							missionView.Deactivate();
							
						}
					};
					view.Game.ActiveViews.Add(missionView);
					view.Deactivate();
				}
				
			};
			// The video's completion adds firstMissionView, which starts the narration chain.
			return GetCutscene(VideoNames.TestVideo, firstMissionView);
		}
		#endregion

		public static VideoView? GetCutscene(string cutsceneName)
		{
			return GetCutscene(cutsceneName, null);
		}

		public static VideoView? GetCutscene(string cutsceneName, View afterView)
		{
			//if there's no cutscene then return null
			VideoView? cutscene = null;
			// A null or empty name returns null and makes no view; otherwise the video fills
			// Game.Bounds and plays the GlobalObjects.Videos entry stored under that name.
			if (!string.IsNullOrEmpty(cutsceneName))
			{
				cutscene = new VideoView
				{
					Bounds = Game.Bounds,
					Video = GlobalObjects.Videos[cutsceneName],
					CompletedAction = (VideoView videoView) =>
					{
						// With the single-argument overload there is no follow-up, so completion
						// only deactivates the video.
						if (afterView != null)
						{
							videoView.Game.ActiveViews.Add(afterView);
						}
						videoView.Deactivate();
					}
				};
			}
			return cutscene;
		}

		//This feels wrong, but don't know why it feels wrong. I just don't like passing Campaigns around
		//so this does stuff with them and doesn't give the campaigns to anything else.
		public static Level GetNextLevelFromCampaign(Campaign campaign)
		{
			// Both views are built first, because the BaseView constructor takes them.
			var missionView = BuildMissionViewFromCampaign(campaign);
			var zoneView = BuildZoneViewForCampaign(campaign);


			// Level.Mission comes from a second call to BuildMissionViewFromCampaign, so it is a
			// separate instance from the missionView held by BaseView; Cutscene is null when
			// BeforeCutscene is empty.
			var level = new Level
			{
				Cutscene = GetCutscene(campaign.BeforeCutscene),
				Mission = BuildMissionViewFromCampaign(campaign),
				BaseView = new SpaceSomething.Views.BaseView(missionView, zoneView)
			};

			return level;
		}

		private static ZoneView BuildZoneViewForCampaign(Campaign campaign)
		{
			// Every enemy type starts at zero except rocks, which take RockCount directly.
			var enemyAmounts = new Dictionary<Ship.ShipType, int>()
			{
				{ Ship.ShipType.Lurker, 0 },
				{ Ship.ShipType.Seeker, 0 },
				{ Ship.ShipType.Knight, 0 },
				{ Ship.ShipType.Hydra, 0 },
				{ Ship.ShipType.Shooter, 0 },
				{ Ship.ShipType.Dragon, 0 },
				{ Ship.ShipType.Rock, campaign.RockCount },
				{ Ship.ShipType.Drone, 0 }
			};
			//have to start at 1 to skip None
			for (int i = 0; i < campaign.AlienCount; i++)
			{
				// Random.Next(1, 6) excludes 6, so each alien becomes one of the ShipType values 1
				// through 5; for example, an AlienCount of 3 might add 2 to one type and 1 to
				// another.
				var randomEnemyType = (Ship.ShipType)Random.Next(1, 6);
				enemyAmounts[randomEnemyType]++;
			}

			// The zone fights with the first ship in GlobalObjects.Hanger and gets one callback
			// for success and one for failure.
			var zoneView = new ZoneView(GlobalObjects.Hanger[0], enemyAmounts, 0,false, 5,
			  //onSuccessAction
			  (zoneView) =>
			  {
				  // A character image is looked up only when a name is set; otherwise the screen
				  // shows none.
				  var character = !string.IsNullOrEmpty(campaign.SuccessCharacter)
					  ? GlobalObjects.MissionViewCharacters[campaign.SuccessCharacter] : null;

				  zoneView.Game.ActiveViews.Add(new MissionView
				  {
					  BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
					  CharacterImage = character,
					  Text = campaign.SuccessText,
					  CompletedAction = (missionView) =>
					  {
						  // A state is applied only when the campaign sets one.
						  if (campaign.SuccessGameState != GameState.None)
						  {
							  GlobalObjects.GameState = campaign.SuccessGameState;
						  }					  
						  // Advancing here means the level built next, and any later retry after a
						  // failure, both use the new campaign.
						  GlobalObjects.CurrentCampaign = GetNextMissionCampaign();
						  if (GlobalObjects.CurrentCampaign != null)
						  {
							  var level = GetNextLevelFromCampaign(GlobalObjects.CurrentCampaign);
							  missionView.Game.ActiveViews.Add(level.BaseView);
							  missionView.Game.ActiveViews.Add(level.Mission);
							  missionView.Game.ActiveViews.Add(level.Cutscene);
							  missionView.Deactivate();
						  }
						  else
						  {
							  // With no campaign left, the alert's callback returns the player to
							  // the start menu.
							  missionView.Game.ShowAlert("You have completed all of the levels. ", () =>
							  {
								  missionView.Game.ActiveViews.Add(new StartMenuView());
								  missionView.Deactivate();
							  });
						  }
					  }
				  });

				// The success cutscene is added after the result screen, so it comes later in
				// ActiveViews.
				if (!string.IsNullOrEmpty(campaign.SuccessCutscene))
				{
					zoneView.Game.ActiveViews.Add(GetCutscene(campaign.SuccessCutscene));
				}

				// The zone removes itself once its follow-up views are queued.
				zoneView.Deactivate();
			},
			 //onFailureAction
			 (zoneView) =>
			  {
				  var character = !string.IsNullOrEmpty(campaign.FailureCharacter)
					  ? GlobalObjects.MissionViewCharacters[campaign.FailureCharacter] : null;

				  zoneView.Game.ActiveViews.Add(new MissionView
				  {
					  BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
					  CharacterImage = character,
					  Text = campaign.FailureText,
					  CompletedAction = (missionView) =>
					  {
						  if (campaign.FailureGameState != GameState.None)
						  {
							  GlobalObjects.GameState = campaign.FailureGameState;
						  }
						  // Dead ships are cleared from the hangar before the retry is built.
						  GlobalObjects.RemoveDeadShips();
						  // CurrentCampaign is not advanced on failure, so the same campaign is
						  // rebuilt as a retry; only the base and mission views are added, so its
						  // BeforeCutscene does not play again.
						  var level = GetNextLevelFromCampaign(GlobalObjects.CurrentCampaign);
						  missionView.Game.ActiveViews.Add(level.BaseView);
						  missionView.Game.ActiveViews.Add(level.Mission);
						  missionView.Deactivate();
					  }
				  });

				  if (!string.IsNullOrEmpty(campaign.FailureCutscene))
				  {
					  zoneView.Game.ActiveViews.Add(GetCutscene(campaign.FailureCutscene));
				  }

				  zoneView.Deactivate();
			  }
			);
			return zoneView;
		}

		public static MissionView BuildMissionViewFromCampaign(Campaign campaign)
		{
			// Same lookup rule as the success and failure screens: with no character name the
			// image is null.
			var character = !string.IsNullOrEmpty(campaign.BeforeCharacter)
			? GlobalObjects.MissionViewCharacters[campaign.BeforeCharacter] : null;

			// The briefing's completion only deactivates itself; the level's base view is already
			// queued beneath it.
			var missionView = new MissionView()
			{
				BackgroundImage = GlobalObjects.GUIImages[GUIImageNames.MissionViewBackground],
				CharacterImage = character,
				Text = campaign.BeforeText,
				CompletedAction = (view) =>
				{
					view.Deactivate();
				}
			};
			return missionView;
		}

		public static List<Campaign> GetCampaignsFromFile()
		{
			List<Campaign> campaigns = null;
			try
			{
				var file = "CampaignList.dat";
				// The file sits at the root of the storage device, the empty folder argument.
				if(Game.StorageDevice.FileExists("", file))
				{
					var json = string.Empty;
					using (StreamReader reader = new(Game.StorageDevice.OpenFile(file, FileMode.Open, FileAccess.Read)))
					{
						json = reader.ReadToEnd();
					}

					campaigns = JsonSerializer.Deserialize<List<Campaign>>(json);
				}
				else
				{
					// A missing file is replaced by the defaults, and the recursive call then
					// reads them back.
					WriteDefaultCampaignFile();
					campaigns = GetCampaignsFromFile();
				}
			}
			catch (Exception)
			{
				// Any read or parse failure also rewrites the defaults and retries, discarding the
				// unreadable file.
				WriteDefaultCampaignFile();
				campaigns = GetCampaignsFromFile();
			}


			// A file whose JSON is the literal null deserialises to null and comes back as an
			// empty list.
			return campaigns ?? [];
		}

		private static void WriteDefaultCampaignFile()
		{
			var json = JsonSerializer.Serialize(GlobalObjects.GetDefaultCampaigns(),
				new JsonSerializerOptions
				{
					AllowTrailingCommas = false,
					WriteIndented = true
				});
			using StreamWriter writer = new(Game.StorageDevice.OpenFile("CampaignList.dat", FileMode.Create, FileAccess.ReadWrite));
			writer.Write(json);
		}

		//Janky animated images loading from a file.
		public static Dictionary<string, AnimatedImage> GetMissionViewCharactersFromFile()
		{			
			Dictionary<string, AnimatedImage> characters = [];
			try
			{
				var file = "MissionViewCharacters.dat";
				if (Game.StorageDevice.FileExists("", file))
				{
					var json = string.Empty;
					using (StreamReader reader = new(Game.StorageDevice.OpenFile(file, FileMode.Open, FileAccess.Read)))
					{
						json = reader.ReadToEnd();
					}

					var imageData = JsonSerializer.Deserialize<List<AnimatedImageData>>(json);
					foreach (var data in imageData)
					{
						// Each entry is keyed by its SpriteSheetTextureName, and the same name
						// loads the texture through the content manager; for example,
						// images\MissionViewCharacter is the key the opening narration uses.
						characters.Add(data.SpriteSheetTextureName, 
							new AnimatedImage(
								Game.Content.Load<Texture2D>(data.SpriteSheetTextureName), data));
					}
					
				}
				else
				{
					WriteDefaultMissionViewCharactersFile();
					characters = GetMissionViewCharactersFromFile();
				}
			}
			catch
			{
				
				// Bad JSON, a null list, a duplicate texture name or a failed texture load all
				// land here, rewrite the defaults and retry.
				WriteDefaultMissionViewCharactersFile();
				characters = GetMissionViewCharactersFromFile();
			}


			return characters;
		}

		private static void WriteDefaultMissionViewCharactersFile()
		{
			var json = JsonSerializer.Serialize(GlobalObjects.GetDefaultMissionViewCharacterData(),
				new JsonSerializerOptions
				{
					AllowTrailingCommas = false,
					WriteIndented = true
				});
			using StreamWriter writer = new(Game.StorageDevice.OpenFile("MissionViewCharacters.dat", FileMode.Create, FileAccess.ReadWrite));
			writer.Write(json);
		}


		public static GamePart GetGamePartForId(int id, IStorageDevice storage)
		{
			// A pending change flag reloads every part before the lookup, so edited files take
			// effect on the next request.
			if(GlobalObjects.GamePartsNeedRefresh)
			{
				ReloadGameParts(storage);
			}
			

			// Non-negative IDs index the loaded parts; any negative ID gives a RestartGame action,
			// so NextGamePartId -1 leads back to the start menu.
			if (id >= 0)
			{
				return GlobalObjects.GameParts[id];
			}
			else
			{
				return new GameActionPart
				{
					ActionType = GameActionPart.GameActionTypes.RestartGame
				};
			}
		}

		public static void WatchForGamePartChanges(IStorageDevice storage)
		{
			storage.CreateFolder("GameParts");
			// The callback sets the refresh flag and stops watching, so a burst of changes leads
			// to one reload; ReloadGameParts starts the watch again.
			storage.WatchDirectoryForChanges("GameParts", (file) =>
			{
				GlobalObjects.GamePartsNeedRefresh = true;
				storage.StopWatchingDirectory("GameParts");
			});
		}

		public static void ReloadGameParts(IStorageDevice storage)
		{
			// The flag is cleared before loading, and the watcher is re-armed after loading
			// because its own callback stopped it.
			GlobalObjects.GamePartsNeedRefresh = false;
			GlobalObjects.GameParts = LoadGameParts();
			WatchForGamePartChanges(storage);
		}
	}	
}
