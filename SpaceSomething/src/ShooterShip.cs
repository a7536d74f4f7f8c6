/*
 * Ship with two lasers and an empty middle slot. Player ships take arrow keys to fire, and enemy
 * ships pick a random action each time GetAIActions is called. Cannon positions depend on IsPlayer
 * at the moment AddCannon runs, and the sprite is flipped for enemies so that both sit at the end
 * the ship fires from.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceSomething;

/// <summary>
/// Ship with a laser on each side that it fires more often than it moves.
/// </summary>
public sealed class ShooterShip : Ship
{
    #region Defaults
    /// <summary>
    /// Constants this ship starts with; Life becomes both MaxLife and Life.
    /// </summary>
    private sealed class Defaults
    {
        public const int Life = 350;
        public const int MoveSpeed = 7;
        public const int Energy = 400;
        public const int EnergyRechargeRate = 30;
        public const int EnergyRechargeFrequency = 6;

        public sealed class LaserCannon
        {
            public const int Power = 50;
            public const int Speed = 30;
            public const int Cost = 40;
        }

        public sealed class GunCannon
        {
            public const int Power = 100;
            public const int Speed = 20;
            public const int Cost = 0;
        }

        /// <summary>
        /// Player cannons sit near the top (y 2 to 4) because player shots go up. Enemy cannons sit
        /// near the bottom (y 22 to 24), matching the vertically flipped enemy sprite and downward
        /// shots.
        /// </summary>
        public sealed class CannonOffsets
        {
            public sealed class Player
            {
                public static readonly Vector2 Left = new Vector2(2, 4);
                public static readonly Vector2 Middle = new Vector2(13, 2);
                public static readonly Vector2 Right = new Vector2(24, 4);
            }

            public sealed class Enemy
            {
                public static readonly Vector2 Left = new Vector2(2, 22);
                public static readonly Vector2 Middle = new Vector2(13, 24);
                public static readonly Vector2 Right = new Vector2(24, 22);
            }
        }
    }
    #endregion

    /// <summary>
    /// IsPlayer is set before AddCannon so the player offsets are used. The middle slot holds a
    /// None cannon, which draws nothing.
    /// </summary>
    public ShooterShip()
    {
        IsPlayer = true;
        Projectiles = new List<Projectile>();
        Type = ShipType.Shooter;
        MoveSpeed = Defaults.MoveSpeed;
        MaxLife = Defaults.Life;
        Life = MaxLife;
        MaxEnergy = Defaults.Energy;
        Energy = MaxEnergy;
        EnergyRechargeRate = Defaults.EnergyRechargeRate;
        EnergyRechargeFrequency = Defaults.EnergyRechargeFrequency;

        AddCannon(CannonType.Laser, CannonSlot.Left);
        AddCannon(CannonType.None, CannonSlot.Middle);
        AddCannon(CannonType.Laser, CannonSlot.Right);
        CannonPositions = CannonSlot.Left | CannonSlot.Right;
    }

    /// <summary>
    /// this() has already placed the cannons with player offsets, and setting IsPlayer afterwards
    /// does not move them; a cannon only moves when it is re-added.
    /// </summary>
    public ShooterShip(int startX, int startY, bool isPlayer) : this()
    {
        Position = new Point(startX, startY);
        IsPlayer = isPlayer;
    }

    /// <summary>
    /// Hides Ship.Default with an enemy that starts at x 250, y 0. Its middle None cannon keeps the
    /// player offset but never draws.
    /// </summary>
    public static new Ship Default
    {
        get
        {
            // Re-adding the lasers after IsPlayer is false moves them to the enemy offsets.
            var ship = new ShooterShip(250, 0, false);
            ship.AddCannon(CannonType.Laser, CannonSlot.Left);
            ship.AddCannon(CannonType.Laser, CannonSlot.Right);
            return ship;
        }
    }

    public override bool IsEmpty => false;
    public override string ShipName => "Shooter";
    public override string ShipDescription => "It fires both lasers at anything in front of it.";

    /// <summary>
    /// Of the 1..99 values: 85..99 down, 70..84 left, 55..69 right, 30..54 both lasers, 15..29
    /// the left one and 1..14 the right one.
    /// </summary>
    public override ShipActions GetAIActions()
    {
        // Next(1, 100) yields 1 to 99, so out of 99 values the ship moves down 15, left 15, right
        // 15, fires both lasers 25, fires the left laser 15 and fires the right laser 14. It never
        // moves up.
        var rnd = GlobalObjects.Rand.Next(1, 100);

        if (rnd >= 85)
            return ShipActions.MoveDown;
        if (rnd >= 70)
            return ShipActions.MoveLeft;
        if (rnd >= 55)
            return ShipActions.MoveRight;
        if (rnd >= 30)
            return ShipActions.ShootLeftCannon | ShipActions.ShootRightCannon;
        if (rnd >= 15)
            return ShipActions.ShootLeftCannon;
        return ShipActions.ShootRightCannon;
    }

    /// <summary>
    /// Left empty: the ship is a single static texture.
    /// </summary>
    protected override void UpdateAnimations()
    {
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        // The texture is stretched into HitBox. Enemies are flipped vertically so their nose
        // points down, the way they fire.
        spriteBatch.Draw(GlobalObjects.ShipTextures["Shooter"], HitBox, null, Color.White, 0, Vector2.Zero, IsPlayer ? SpriteEffects.None : SpriteEffects.FlipVertically, 1f);

        LeftCannon?.Draw(spriteBatch);
        MiddleCannon?.Draw(spriteBatch);
        RightCannon?.Draw(spriteBatch);

        foreach (var projectile in Projectiles)
        {
            projectile.Draw(spriteBatch);
        }

        // Only enemies get a health bar over them.
        if (!IsPlayer)
        {
            DrawHealthBar(spriteBatch);
        }
    }

    /// <summary>
    /// Enemies ignore keys. Down fires the middle slot, which on a default ship is a None cannon.
    /// </summary>
    public override void HandleKeyPress(Keys key)
    {
        if (!IsPlayer)
        {
            return;
        }

        switch (key)
        {
            case Keys.Left:
                ShootLeft();
                break;
            case Keys.Down:
                ShootMiddle();
                break;
            case Keys.Right:
                ShootRight();
                break;
        }
    }

    /// <summary>
    /// Any type other than Gun or Laser gives an empty cannon. A laser here has power 50, speed 30
    /// and cost 40; a gun has power 100, speed 20 and cost 0.
    /// </summary>
    public override void AddCannon(CannonType type, CannonSlot slot)
    {
        var newCannon = type switch
        {
            CannonType.Gun => new Cannon(this, CannonType.Gun, Defaults.GunCannon.Cost, Defaults.GunCannon.Power, Defaults.GunCannon.Speed),
            CannonType.Laser => new Cannon(this, CannonType.Laser, Defaults.LaserCannon.Cost, Defaults.LaserCannon.Power, Defaults.LaserCannon.Speed),
            _ => Cannon.Empty.WithShip(this)
        };
        AddCannon(newCannon, slot);
    }

    /// <summary>
    /// The offset comes from IsPlayer at call time. A slot that is not exactly Left, Middle or
    /// Right, such as Left | Right, matches no case: the cannon is attached but stored nowhere.
    /// </summary>
    public override void AddCannon(Cannon newCannon, CannonSlot slot)
    {
        newCannon.AttachedTo = this;

        switch (slot)
        {
            case CannonSlot.Left:
                newCannon.Offset = IsPlayer ? Defaults.CannonOffsets.Player.Left : Defaults.CannonOffsets.Enemy.Left;
                LeftCannon = newCannon;
                break;
            case CannonSlot.Middle:
                newCannon.Offset = IsPlayer ? Defaults.CannonOffsets.Player.Middle : Defaults.CannonOffsets.Enemy.Middle;
                MiddleCannon = newCannon;
                break;
            case CannonSlot.Right:
                newCannon.Offset = IsPlayer ? Defaults.CannonOffsets.Player.Right : Defaults.CannonOffsets.Enemy.Right;
                RightCannon = newCannon;
                break;
        }
    }
}
