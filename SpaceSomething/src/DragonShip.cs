/*
 * Defines the Dragon ship: three laser cannons, stats taken from nested constant tables, and AI
 * movement, keyboard firing, drawing and cannon fitting built on Ship. The constructors copy the
 * stats into base properties and fit cannons through AddCannon. The Cannon overload of AddCannon
 * picks each slot's offset from IsPlayer as it stands at that moment. GetAIActions stores its
 * result in lastMove, so each call depends on the one before it. Draw renders the hull, then the
 * cannons and projectiles, and a health bar for enemies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething;

public sealed class DragonShip : Ship
{
	#region Defaults
	private sealed class Defaults
	{
		public const int Life = 300;
		public const int MoveSpeed = 6;
		public const int Energy = 500;
		public const int EnergyRechargeRate = 45;
		public const int EnergyRechargeFrequency = 10;

		public sealed class LaserCannon
		{
			public const int Power = 70;
			public const int Speed = 35;
			public const int Cost = 50;
		}

		public sealed class GunCannon
		{
			public const int Power = 200;
			public const int Speed = 20;
			public const int Cost = 0;
		}

		public sealed class CannonOffsets
		{
			public sealed class Player
			{
				public static readonly Vector2 Left = new Vector2(2, 9);
				public static readonly Vector2 Middle = new Vector2(13, 3);
				public static readonly Vector2 Right = new Vector2(24, 9);
			}

			/// <summary>
			/// Enemy Y values mirror the Player ones (9 and 17, 3 and 23, each pair summing to 26),
			/// matching the vertical flip Draw gives enemy hulls.
			/// </summary>
			public sealed class Enemy
			{
				public static readonly Vector2 Left = new Vector2(2, 17);
				public static readonly Vector2 Middle = new Vector2(13, 23);
				public static readonly Vector2 Right = new Vector2(24, 17);
			}
		}
	}
	#endregion

	/// <summary>
	/// Holds the whole previous AI result, shots included; a left or right move here lets the next
	/// call continue it.
	/// </summary>
	private ShipActions lastMove;

	public DragonShip()
	{
		IsPlayer = true;
		Projectiles = new List<Projectile>();
		Type = ShipType.Dragon;
		MoveSpeed = Defaults.MoveSpeed;
		MaxLife = Defaults.Life;
		Life = MaxLife;
		MaxEnergy = Defaults.Energy;
		Energy = MaxEnergy;
		EnergyRechargeRate = Defaults.EnergyRechargeRate;
		EnergyRechargeFrequency = Defaults.EnergyRechargeFrequency;
		AddCannon(CannonType.Laser, CannonSlot.Left);
		AddCannon(CannonType.Laser, CannonSlot.Middle);
		AddCannon(CannonType.Laser, CannonSlot.Right);
		CannonPositions = CannonSlot.Left | CannonSlot.Middle | CannonSlot.Right;
		// MoveDown is neither left nor right, so the first AI call rolls on the random table.
		lastMove = ShipActions.MoveDown;
	}

	/// <summary>
	/// this() runs first while IsPlayer is still true, so its three lasers get Player offsets;
	/// setting IsPlayer afterwards does not move them.
	/// </summary>
	public DragonShip(int startX, int startY, bool isPlayer) : this()
	{
		Position = new Point(startX, startY);
		IsPlayer = isPlayer;
	}

	public static Ship Default
	{
		get
		{
			// The lasers are re-added after IsPlayer is false, so each slot is replaced by a
			// cannon with Enemy offsets.
			var ship = new DragonShip(250, 0, false);
			ship.AddCannon(CannonType.Laser, CannonSlot.Left);
			ship.AddCannon(CannonType.Laser, CannonSlot.Middle);
			ship.AddCannon(CannonType.Laser, CannonSlot.Right);
			return ship;
		}
	}

	public override bool IsEmpty => false;
	public override string ShipName => "Dragon";
	public override string ShipDescription => "It has three guns. Use them.";

	public override ShipActions GetAIActions()
	{
		var actions = ShipActions.None;
		var rnd = GlobalObjects.Rand.Next(1, 100);

		if (lastMove.HasFlag(ShipActions.MoveLeft) || lastMove.HasFlag(ShipActions.MoveRight))
		{
			// The roll above is 1 to 99, and this one is 1 or 2, so a sideways move continues at
			// even odds. Otherwise the result is None, which sends the next call to the table
			// below.
			if (GlobalObjects.Rand.Next(1, 3) == 1)
			{
				actions |= lastMove & (ShipActions.MoveLeft | ShipActions.MoveRight);
			}
		}
		else
		{
			// Roll bands are 80-99 down, 55-79 left, 30-54 right, then shots. For example, 27
			// fires all three cannons and 5 fires only the middle one. Shots come only from this
			// branch, never while a sideways move continues.
			if (rnd >= 80)
				actions |= ShipActions.MoveDown;
			else if (rnd >= 55)
				actions |= ShipActions.MoveLeft;
			else if (rnd >= 30)
				actions |= ShipActions.MoveRight;
			else if (rnd >= 25)
				actions |= ShipActions.ShootLeftCannon | ShipActions.ShootMiddleCannon | ShipActions.ShootRightCannon;
			else if (rnd >= 20)
				actions |= ShipActions.ShootLeftCannon | ShipActions.ShootRightCannon;
			else if (rnd >= 15)
				actions |= ShipActions.ShootLeftCannon;
			else if (rnd >= 10)
				actions |= ShipActions.ShootRightCannon;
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
				GlobalObjects.ShipTextures["Dragon"],
				HitBox,
				null,
				Color.White,
				0,
				new Vector2(0, 0),
				IsPlayer ? 0 : SpriteEffects.FlipVertically, // Flip if it's not the player
				1
			);

		// Draw the cannons
		if (LeftCannon != null)
		{
			LeftCannon.Draw(spriteBatch);
		}
		if (MiddleCannon != null)
		{
			MiddleCannon.Draw(spriteBatch);
		}
		if (RightCannon != null)
		{
			RightCannon.Draw(spriteBatch);
		}
		foreach (var projectile in Projectiles)
		{
			projectile.Draw(spriteBatch);
		}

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
		// AttachedTo is set before the slot check, so a cannon given an unhandled slot still
		// points at this ship.
		newCannon.AttachedTo = this;

		// The offset follows IsPlayer at call time; changing IsPlayer later leaves fitted cannons'
		// offsets unchanged.
		switch (slot)
		{
			case CannonSlot.Left:
				if (IsPlayer)
				{
					newCannon.Offset = Defaults.CannonOffsets.Player.Left;
				}
				else
				{
					newCannon.Offset = Defaults.CannonOffsets.Enemy.Left;
				}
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
				if (IsPlayer)
				{
					newCannon.Offset = Defaults.CannonOffsets.Player.Right;
				}
				else
				{
					newCannon.Offset = Defaults.CannonOffsets.Enemy.Right;
				}
				RightCannon = newCannon;
				break;

			default:
				return; // Invalid slot
		}
	}
}
