/*
 * Defines the Hydra ship: one middle laser, with empty cannons in the side slots. Like DragonShip,
 * this() fits cannons while IsPlayer is true, and the full constructor then sets the real side.
 * Default refits the middle laser so an enemy gets the Enemy offset. GetAIActions keeps its last
 * result in lastMove to decide whether to continue a sideways move. Draw re-links each cannon to
 * the ship before drawing it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpaceSomething;

public sealed class HydraShip : Ship
{
	#region Defaults
	private sealed class Defaults
	{
		public const int Life = 450;
		public const int MoveSpeed = 7;
		public const int Energy = 500;
		public const int EnergyRechargeRate = 35;
		public const int EnergyRechargeFrequency = 8;

		public sealed class LaserCannon
		{
			public const int Power = 65;
			public const int Speed = 45;
			public const int Cost = 50;
		}

		public sealed class GunCannon
		{
			public const int Power = 130;
			public const int Speed = 20;
			public const int Cost = 0;
		}

		public sealed class CannonOffsets
		{
			public sealed class Player
			{
				public static readonly Vector2 Left = new Vector2(0, 9);
				public static readonly Vector2 Middle = new Vector2(13, 0);
				public static readonly Vector2 Right = new Vector2(27, 9);
			}

			public sealed class Enemy
			{
				public static readonly Vector2 Left = new Vector2(0, 18);
				/// <summary>
				/// Enemy offsets differ from Player ones only in Y, in line with the vertical flip
				/// Draw gives enemy hulls.
				/// </summary>
				public static readonly Vector2 Middle = new Vector2(13, 26);
				public static readonly Vector2 Right = new Vector2(27, 18);
			}
		}
	}
	#endregion

	private ShipActions lastMove;

	public HydraShip()
	{
		IsPlayer = true;
		Projectiles = new List<Projectile>();
		Type = ShipType.Hydra;
		MoveSpeed = Defaults.MoveSpeed;
		MaxLife = Defaults.Life;
		Life = MaxLife;
		MaxEnergy = Defaults.Energy;
		Energy = MaxEnergy;
		EnergyRechargeRate = Defaults.EnergyRechargeRate;
		EnergyRechargeFrequency = Defaults.EnergyRechargeFrequency;
		lastMove = ShipActions.None;
		AddCannon(CannonType.None, CannonSlot.Left);
		AddCannon(CannonType.Laser, CannonSlot.Middle);
		AddCannon(CannonType.None, CannonSlot.Right);
		// Only the middle slot is flagged in CannonPositions, though all three slots are filled.
		CannonPositions = CannonSlot.Middle;
	}

	/// <summary>
	/// this() fits the cannons while IsPlayer is true, so they keep Player offsets until Default or
	/// a later AddCannon replaces them.
	/// </summary>
	public HydraShip(int startX, int startY, bool isPlayer) : this()
	{
		Position = new Point(startX, startY);
		IsPlayer = isPlayer;
	}

	public static Ship Default
	{
		get
		{
			// The refit comes after IsPlayer is false, so the new middle laser gets the Enemy
			// offset.
			var ship = new HydraShip(250, 0, false);
			// Default ship has just the middle cannon
			ship.AddCannon(CannonType.Laser, CannonSlot.Middle);
			return ship;
		}
	}

	public override bool IsEmpty => false;
	public override string ShipName => "Hydra";
	public override string ShipDescription => "This ship is the fastest of the bunch. Use it well.";

	public override ShipActions GetAIActions()
	{
		var actions = ShipActions.None;
		var rnd = GlobalObjects.Rand.Next(1, 100);

		if (lastMove.HasFlag(ShipActions.MoveLeft) || lastMove.HasFlag(ShipActions.MoveRight))
		{
			// Next(1, 3) gives 1 or 2: even odds of keeping the last left or right move. Otherwise
			// the result is None, which makes the next call roll again.
			if (GlobalObjects.Rand.Next(1, 3) == 1)
			{
				actions |= lastMove & (ShipActions.MoveLeft | ShipActions.MoveRight);
			}
		}
		else
		{
			// Bands of the 1-99 roll are 90-99 down, 60-89 left, 30-59 right and 1-29 middle shot;
			// for example, 12 shoots. No shot is taken while a sideways move continues.
			if (rnd >= 90)
				actions |= ShipActions.MoveDown;
			else if (rnd >= 60)
				actions |= ShipActions.MoveLeft;
			else if (rnd >= 30)
				actions |= ShipActions.MoveRight;
			else
				actions |= ShipActions.ShootMiddleCannon;
		}

		lastMove = actions;
		return actions;
	}

	protected override void UpdateAnimations()
	{
		// Do nothing
	}

	public override void Draw(SpriteBatch spriteBatch)
	{
		// Draw the ship
		spriteBatch.Draw(
				GlobalObjects.ShipTextures["Hydra"],
				HitBox,
				null,
				Color.White,
				0,
				new Vector2(0, 0),
				IsPlayer ? 0 : SpriteEffects.FlipVertically, // Flip if it's not the player
				1
			);

		// Draw the cannon
		if (LeftCannon != null)
		{
			// Each cannon is pointed back at this ship every frame before it draws.
			LeftCannon.AttachedTo = this;
			LeftCannon.Draw(spriteBatch);
		}
		if (MiddleCannon != null)
		{
			MiddleCannon.AttachedTo = this;
			MiddleCannon.Draw(spriteBatch);
		}
		if (RightCannon != null)
		{
			RightCannon.AttachedTo = this;
			RightCannon.Draw(spriteBatch);
		}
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

	public override void HandleKeyPress(Keys key)
	{
		if (!IsPlayer)
		{
			return; // Only handle keys for the player's ship
		}

		switch (key)
		{
			default:
				return;

			case Keys.Left:
				if (LeftCannon != null)
					ShootLeft();
				break;

			case Keys.Down:
				if (MiddleCannon != null)
					ShootMiddle();
				break;

			case Keys.Right:
				if (RightCannon != null)
					ShootRight();
				break;
		}
	}

	public override void AddCannon(CannonType type, CannonSlot slot)
	{
		Cannon newCannon = null;
		switch (type)
		{
			case CannonType.Gun:
				newCannon = new Cannon(this, CannonType.Gun, Defaults.GunCannon.Cost, Defaults.GunCannon.Power, Defaults.GunCannon.Speed, new Vector2(0, 0));
				break;
			case CannonType.Laser:
				newCannon = new Cannon(this, CannonType.Laser, Defaults.LaserCannon.Cost, Defaults.LaserCannon.Power, Defaults.LaserCannon.Speed, new Vector2(0, 0));
				break;
			case CannonType.None:
				newCannon = Cannon.Empty.WithShip(this);
				break;
		}
		AddCannon(newCannon, slot);
	}

	public override void AddCannon(Cannon newCannon, CannonSlot slot)
	{
		newCannon.AttachedTo = this;

		switch (slot)
		{
			case CannonSlot.Left:
				// Side slots keep whatever Offset the cannon already had; only the middle slot
				// gets a per-side offset.
				LeftCannon = newCannon;
				break;

			case CannonSlot.Middle:
				if (IsPlayer)
				{
					newCannon.Offset = Defaults.CannonOffsets.Player.Middle;
				}
				else
				{
					newCannon.Offset = Defaults.CannonOffsets.Enemy.Middle;
				}
				MiddleCannon = newCannon;
				break;

			case CannonSlot.Right:
				RightCannon = newCannon;
				break;

			default:
				return; // Invalid slot
		}
	}
}
