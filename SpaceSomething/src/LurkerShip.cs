/*
 * Defines the Lurker ship type, a slow-firing ship with only a middle laser and the most life of
 * the three armed ship types. The constructors fill the base Ship state from Defaults and mount
 * empty cannons in the side slots. GetAIActions keeps the last move in LastMove, so a sideways
 * drift tends to carry on over several calls. Draw puts the hull under its cannons and
 * projectiles. The AddCannon pair builds a cannon and then sets an offset, but only for the middle
 * slot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething
{
    public sealed class LurkerShip : Ship
    {
        /// <summary>
        /// Holds the action returned by the previous GetAIActions call. It decides whether the next
        /// call continues a sideways move.
        /// </summary>
        private ShipActions LastMove;

        /// <summary>
        /// IsPlayer is true before the AddCannon calls, so the middle laser gets the player offset.
        /// The side slots hold empty cannons, and CannonPositions lists only the middle.
        /// </summary>
        public LurkerShip()
        {
            IsPlayer = true;

            Projectiles = new List<Projectile>();
            Type = ShipType.Lurker;
            MoveSpeed = Defaults.MoveSpeed;
            MaxLife = Defaults.Life;
            Life = MaxLife;
            MaxEnergy = Defaults.Energy;
            Energy = MaxEnergy;
            EnergyRechargeRate = Defaults.EnergyRechargeRate;
            EnergyRechargeFrequency = Defaults.EnergyRechargeFrequency;

            AddCannon(CannonType.None, CannonSlot.Left);
            AddCannon(CannonType.Laser, CannonSlot.Middle);
            AddCannon(CannonType.None, CannonSlot.Right);

            CannonPositions = CannonSlot.Middle;

        }

        /// <summary>
        /// this() runs first, so the middle laser keeps its player offset after IsPlayer changes
        /// here.
        /// </summary>
        public LurkerShip(int startX, int startY, bool isPlayer)
            : this()
        {
            Position = new Point(startX, startY);
            IsPlayer = isPlayer;
        }

        private sealed class Defaults
        {
            public const int Life = 750;
            public const int MoveSpeed = 6;

            public const int Energy = 500;
            public const int EnergyRechargeRate = 45;
            public const int EnergyRechargeFrequency = 9;


            public sealed class LaserCannon
            {
                public const int Power = 160;
                public const int Speed = 10;
                public const int Cost = 50;
            }

            public sealed class GunCannon
            {
                public const int Power = 80;
                public const int Speed = 15;
                public const int Cost = 0;
            }

            /// <summary>
            /// All three slots share one point. The enemy point is 24 px lower, because the enemy
            /// hull is drawn flipped vertically.
            /// </summary>
            public sealed class CannonOffsets
            {

                public sealed class Player
                {
                    public static readonly Vector2 Left = new Vector2(13, 1);
                    public static readonly Vector2 Middle = new Vector2(13, 1);
                    public static readonly Vector2 Right = new Vector2(13, 1);
                }

                public sealed class Enemy
                {
                    public static readonly Vector2 Left = new Vector2(13, 25);
                    public static readonly Vector2 Middle = new Vector2(13, 25);
                    public static readonly Vector2 Right = new Vector2(13, 25);
                }
            }
        }

        /// <summary>
        /// Adds the middle laser again once IsPlayer is false, so the enemy ship fires from the
        /// enemy offset.
        /// </summary>
        public static Ship Default
        {
            get
            {
                Ship ship = new LurkerShip(250, 0, false);

                ship.AddCannon(CannonType.Laser, CannonSlot.Middle);

                return ship;
            }
        }

        public override string ShipName
        {
            get
            {
                return "Lurker";
            }
        }

        public override string ShipDescription
        {
            get
            {
                return "This ship doesn't do much, but it's almost indestructable.";
            }
        }

        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With no sideways move pending, rNum (1–99) picks: 90–99 move down (10), 60–89 move left
        /// (30), 30–59 move right (30), and 1–29 fire middle (29). rNum is drawn on every call,
        /// even when the continuation branch ignores it.
        /// </summary>
        public override ShipActions GetAIActions()
        {
            var result = ShipActions.None;
            var rNum = GlobalObjects.Rand.Next(1, 100);
           
            // Rand.Next(1, 3) yields 1 or 2, so the last sideways direction repeats half the time.
            // Otherwise the result stays None, which is stored in LastMove, so the following call
            // rolls fresh.
            if (LastMove.HasFlag(ShipActions.MoveLeft) || LastMove.HasFlag(ShipActions.MoveRight))
            {
                if (GlobalObjects.Rand.Next(1, 3) != 1)
                {
                    result |= LastMove & (ShipActions.MoveLeft | ShipActions.MoveRight);
                }
            }
            else if (rNum >= 90)
            {
                result |= ShipActions.MoveDown;
            }
            else if (rNum >= 60)
            {
                result |= ShipActions.MoveLeft;
            }
            else if (rNum >= 30)
            {
                result |= ShipActions.MoveRight;
            }
            else
            {
                result |= ShipActions.ShootMiddleCannon;
            }

            // The result is stored even when it is None or a shot, which ends any sideways streak.
            LastMove = result;

            return result;
        }

       
        protected override void UpdateAnimations()
        {
        }

        /// <summary>
        /// The hull is drawn first, so the cannons, projectiles and enemy health bar appear on top.
        /// The hull is flipped vertically for enemies.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(GlobalObjects.ShipTextures["Lurker"], new Rectangle(Position.X, Position.Y, Width, Height), null, Color.White, 0, new Vector2(0), IsPlayer ? SpriteEffects.None : SpriteEffects.FlipVertically, 1f);                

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

            foreach (var p in Projectiles)
            {
                p.Draw(spriteBatch);
            }

            if (!IsPlayer)
            {
                DrawHealthBar(spriteBatch);
            }
        }

        /// <summary>
        /// Only a player ship responds. The arrow keys map to the cannon slots, and Up does
        /// nothing.
        /// </summary>
        public override void HandleKeyPress(Keys key)
        {
            if (IsPlayer)
            {
                switch (key)
                {
                    case Keys.Up:
                        break;

                    case Keys.Left:
                        if (LeftCannon != null)
                        {
                            ShootLeft();
                        }
                        break;

                    case Keys.Down:
                        if (MiddleCannon != null)
                        {
                            ShootMiddle();
                        }
                        break;

                    case Keys.Right:
                        if (RightCannon != null)
                        {
                            ShootRight();
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Each new cannon starts with a zero offset. CannonType.None mounts an empty cannon bound
        /// to this ship.
        /// </summary>
        public override void AddCannon(CannonType type, CannonSlot slot)
        {
            Cannon newCannon = null;

            switch (type)
            {
                case CannonType.Gun:
                    newCannon = new Cannon(
                        this,
                        CannonType.Gun,
                        Defaults.GunCannon.Cost,
                        Defaults.GunCannon.Power,
                        Defaults.GunCannon.Speed,
                        new Vector2(0, 0)
                        );
                    break;
                case CannonType.Laser:
                    newCannon = new Cannon(
                        this,
                        CannonType.Laser,
                        Defaults.LaserCannon.Cost,
                        Defaults.LaserCannon.Power,
                        Defaults.LaserCannon.Speed,
                        new Vector2(0, 0)
                        );
                    break;
                case CannonType.None:
                    newCannon = Cannon.Empty.WithShip(this);
                    break;
            }

            AddCannon(newCannon, slot);
        }

        /// <summary>
        /// Only the middle slot sets an offset. A side cannon keeps whatever Offset it already
        /// carries, which is zero when it comes from the type overload.
        /// </summary>
        public override void AddCannon(Cannon newCannon, CannonSlot slot)
        {
            newCannon.AttachedTo = this;

            switch (slot)
            {
                case CannonSlot.Left:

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
            }
        }
    }
}
