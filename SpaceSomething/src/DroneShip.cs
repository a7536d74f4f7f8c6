/*
 * Defines the Drone ship: a light ship with a single middle laser that fires on every AI turn. Its
 * full constructor sets IsPlayer before fitting cannons, so the middle cannon gets the offset for
 * its own side. The cannon-fitting overload stores only the middle slot. Draw adds a blue shield
 * overlay while shielding with energy left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething;

public sealed class DroneShip : Ship
{
	#region Defaults
	private sealed class Defaults
	{
		public const int Life = 50;
		public const int MoveSpeed = 5;
		public const int Energy = 50;
		public const int EnergyRechargeRate = 20;
		public const int EnergyRechargeFrequency = 8;

		public sealed class LaserCannon
		{
			public const int Power = 15;
			public const int Speed = 25;
			public const int Cost = 10;
		}

		public sealed class GunCannon
		{
			public const int Power = 20;
			public const int Speed = 200;
			public const int Cost = 0;
		}

		public sealed class CannonOffsets
		{
			public sealed class Player
			{
				public static readonly Vector2 Left = new Vector2(0, 9);
				public static readonly Vector2 Middle = new Vector2(9, -2);
				public static readonly Vector2 Right = new Vector2(27, 9);
			}

			public sealed class Enemy
			{
				public static readonly Vector2 Left = new Vector2(0, 18);
				public static readonly Vector2 Middle = new Vector2(9, 16);
				public static readonly Vector2 Right = new Vector2(27, 18);
			}
		}
	}
	#endregion

	private int currentRotation { get; set; }

	/// <summary>
	/// A bare DroneShip is an enemy at the origin.
	/// </summary>
	public DroneShip() : this(0, 0, false)
	{
	}

	public DroneShip(int startX, int startY, bool isPlayer)
	{
		Position = new Point(startX, startY);
		IsPlayer = isPlayer;
		Type = ShipType.Drone;
		MoveSpeed = Defaults.MoveSpeed;
		MaxLife = Defaults.Life;
		Life = MaxLife;
		MaxEnergy = Defaults.Energy;
		Energy = MaxEnergy;
		EnergyRechargeRate = Defaults.EnergyRechargeRate;
		EnergyRechargeFrequency = Defaults.EnergyRechargeFrequency;
		Projectiles = new List<Projectile>();
		// The side-slot calls build empty cannons that the slot overload then discards, so
		// LeftCannon and RightCannon are not set here.
		AddCannon(CannonType.None, CannonSlot.Left);
		AddCannon(CannonType.Laser, CannonSlot.Middle);
		AddCannon(CannonType.None, CannonSlot.Right);
		CannonPositions = CannonSlot.None;
		lastMove = ShipActions.None;
	}

	public static Ship Default => new DroneShip(250, 0, false);
	public override string ShipName => "Drone";
	public override string ShipDescription => "";
	public override bool IsEmpty => false;

	/// <summary>
	/// Starts as None from the constructor, so the first AI call rolls on the table.
	/// </summary>
	private ShipActions lastMove { get; set; }

	public override ShipActions GetAIActions()
	{
		var actions = ShipActions.None;
		var rnd = GlobalObjects.Rand.Next(1, 100);

		if (lastMove.HasFlag(ShipActions.MoveLeft) || lastMove.HasFlag(ShipActions.MoveRight))
		{
			// Even odds of continuing the last sideways move; otherwise no move this turn.
			if (GlobalObjects.Rand.Next(1, 3) == 1)
			{
				actions |= lastMove & (ShipActions.MoveLeft | ShipActions.MoveRight);
			}
		}
		else
		{
			// A roll of 60-99 moves left, 20-59 moves right and 1-19 moves down; for example, 45
			// moves right.
			if (rnd >= 60)
				actions |= ShipActions.MoveLeft;
			else if (rnd >= 20)
				actions |= ShipActions.MoveRight;
			else
				actions |= ShipActions.MoveDown;
		}

		// Added whichever branch ran, so every call fires, including sideways continuations.
		actions |= ShipActions.ShootMiddleCannon;

		lastMove = actions;
		return actions;
	}

	protected override void UpdateAnimations()
	{
	}

	public override void Draw(SpriteBatch spriteBatch)
	{
		// Draw the ship
		spriteBatch.Draw(
				GlobalObjects.ShipTextures["Drone"],
				HitBox,
				null,
				Color.White,
				0,
				new Vector2(0, 0),
				IsPlayer ? 0 : SpriteEffects.FlipVertically, // Flip if it's not the player
				1
			);

		// Draw the cannon
		if (MiddleCannon != null)
		{
			MiddleCannon.Draw(spriteBatch);
		}

		// Shield
		if (IsShielding && Energy > 0)
		{
			// The Dot texture is stretched over HitBox and tinted blue; at zero Energy no shield
			// shows, even while IsShielding.
			spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], HitBox, null, Color.Blue);
		}
		// Projectiles
		foreach (var projectile in Projectiles)
		{
			projectile.Draw(spriteBatch);
		}

		// Health
		if (!IsPlayer)
		{
			DrawHealthBar(spriteBatch);
		}
	}

	/// <summary>
	/// Key presses are ignored for player and enemy drones alike.
	/// </summary>
	public override void HandleKeyPress(Keys key)
	{
	}

	public override void AddCannon(CannonType type, CannonSlot slot)
	{
		Cannon newCannon = null;
		switch (type)
		{
			case CannonType.Gun:
				newCannon = new Cannon(this, CannonType.Gun, Defaults.GunCannon.Cost, Defaults.GunCannon.Power, Defaults.GunCannon.Speed);
				break;
			case CannonType.Laser:
				newCannon = new Cannon(this, CannonType.Laser, Defaults.LaserCannon.Cost, Defaults.LaserCannon.Power, Defaults.LaserCannon.Speed);
				break;
			case CannonType.None:
				// The None type builds a zero-cost, zero-power cannon directly rather than using
				// Cannon.Empty.
				newCannon = new Cannon(this, CannonType.None, 0, 0, 0);
				break;
		}
		AddCannon(newCannon, slot);
	}

	public override void AddCannon(Cannon newCannon, CannonSlot slot)
	{
		newCannon.AttachedTo = this;

		// Any slot other than Middle does nothing beyond the AttachedTo assignment above.
		if (slot == CannonSlot.Middle)
		{
			if (IsPlayer)
			{
				newCannon.Offset = Defaults.CannonOffsets.Player.Middle;
			}
			else
			{
				newCannon.Offset = Defaults.CannonOffsets.Enemy.Middle;
			}
			MiddleCannon = newCannon;
		}
	}
}
