/*
 * Defines a placeholder ship with zero stats and no cannons. IsEmpty is true and every override
 * does nothing, so nothing is drawn, keys are ignored and cannons are never fitted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething;

public sealed class EmptyShip : Ship
{
	public EmptyShip()
	{
		IsPlayer = false;
		Projectiles = new List<Projectile>();
		Type = ShipType.None;
		MoveSpeed = 0;
		MaxLife = 0;
		Life = MaxLife;
		MaxEnergy = 0;
		Energy = MaxEnergy;
		EnergyRechargeRate = 0;
		EnergyRechargeFrequency = 0;
		CannonPositions = CannonSlot.None;
	}

	public override bool IsEmpty => true;
	public override string ShipName => "Empty";
	public override string ShipDescription => "This ship should not be used.";

	/// <summary>
	/// The AI result is None, so an empty ship never moves or fires.
	/// </summary>
	public override ShipActions GetAIActions() => ShipActions.None;
	protected override void UpdateAnimations()
	{ }

	public override void Draw(SpriteBatch spriteBatch)
	{ }
	public override void HandleKeyPress(Keys key)
	{ }
	public override void AddCannon(CannonType type, CannonSlot slot)
	{ }
	public override void AddCannon(Cannon newCannon, CannonSlot slot)
	{ }
}
