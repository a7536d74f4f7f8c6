/*
 * Defines the Seeker, a fast ship with lasers in both side slots and an empty middle slot. The
 * constructors fill the base Ship state from Defaults and mount cannons, and the AddCannon pair
 * builds each cannon and sets its offset from the current IsPlayer value. GetAIActions is the only
 * AI here that can move up. Draw layers the hull, cannons, projectiles and enemy health bar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething
{
    public class SeekerShip : Ship
    {
        /// <summary>
        /// IsPlayer is set to true before the AddCannon calls, so both side lasers take player
        /// offsets. The middle slot holds an empty cannon.
        /// </summary>
        public SeekerShip()
        {
            IsPlayer = true;
            Projectiles = new List<Projectile>();
            Type = ShipType.Seeker;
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
        /// this() runs first, so the side lasers keep their player offsets after IsPlayer changes.
        /// </summary>
        public SeekerShip(int startX, int startY, bool isPlayer)
            : this()
        {
            Position = new Point(startX, startY);
            IsPlayer = isPlayer;
            Type = ShipType.Seeker;

        }

        private sealed class Defaults
        {
            public const int Life = 450;
            public const int MoveSpeed = 8;

            public const int Energy = 500;
            public const int EnergyRechargeRate = 25;
            public const int EnergyRechargeFrequency = 7;


            public sealed class LaserCannon
            {
                public const int Power = 75;
                public const int Speed = 20;
                public const int Cost = 50;
            }

            public sealed class GunCannon
            {
                public const int Power = 110;
                public const int Speed = 20;
                public const int Cost = 0;
            }

            /// <summary>
            /// The enemy offsets sit lower (y 23–24 against 2–3), because the enemy hull is drawn
            /// flipped vertically.
            /// </summary>
            public sealed class CannonOffsets
            {
                public sealed class Player
                {
                    public static readonly Vector2 Left = new Vector2(2, 2);
                    public static readonly Vector2 Middle = new Vector2(13, 3);
                    public static readonly Vector2 Right = new Vector2(25, 2);
                }

                public sealed class Enemy
                {
                    public static readonly Vector2 Left = new Vector2(2, 24);
                    public static readonly Vector2 Middle = new Vector2(13, 23);
                    public static readonly Vector2 Right = new Vector2(25, 24);
                }
            }
        }

        /// <summary>
        /// Adds both side lasers again after IsPlayer is false, so the enemy ship fires from the
        /// enemy offsets.
        /// </summary>
        public static Ship Default
        {
            get
            {
                Ship ship = new SeekerShip(250, 0, false);

                ship.AddCannon(CannonType.Laser, CannonSlot.Left);
                ship.AddCannon(CannonType.Laser, CannonSlot.Right);

                return ship;
            }
        }

        public override bool IsEmpty
        {
            get { return false; }
        }

        public override string ShipName
        {
            get { return "Seeker"; }
        }

        public override string ShipDescription
        {
            get { return "This ship chases down other ships."; }
        }

        /// <summary>
        /// rNum (1–99) picks: 95–99 move up (5), 80–94 move down (15), 55–79 move left and 30–54
        /// move right (25 each), 15–29 fire left (15), and 1–14 fire right (14). The middle cannon
        /// is never fired by the AI.
        /// </summary>
        public override ShipActions GetAIActions()
        {
            var result = ShipActions.None;

            var rNum = GlobalObjects.Rand.Next(1, 100);

            if (rNum >= 95)
            {
                result |= ShipActions.MoveUp;
            }
            else if (rNum >= 80)
            {
                result |= ShipActions.MoveDown;
            }
            else if (rNum >= 55)
            {
                result |= ShipActions.MoveLeft;
            }
            else if (rNum >= 30)
            {
                result |= ShipActions.MoveRight;
            }
            else if (rNum >= 15)
            {
                result |= ShipActions.ShootLeftCannon;
            }
            else
            {
                result |= ShipActions.ShootRightCannon;
            }

            return result;
        }

        protected override void UpdateAnimations()
        {
        }
        
        /// <summary>
        /// The hull is drawn first and is flipped vertically for enemies. The cannons, projectiles
        /// and enemy health bar are drawn on top of it.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(GlobalObjects.ShipTextures["Seeker"], HitBox, null, Color.White, 0, new Vector2(0), IsPlayer ? SpriteEffects.None : SpriteEffects.FlipVertically, 1f);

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
        /// Each new cannon starts with a zero offset, which the slot overload replaces for the side
        /// slots. CannonType.None mounts an empty cannon bound to this ship.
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
        /// The side slots get offsets that depend on IsPlayer, while a middle cannon is stored with
        /// the offset it already has. A slot outside the three cases attaches the cannon without
        /// storing it.
        /// </summary>
        public override void AddCannon(Cannon newCannon, CannonSlot slot)
        {
            newCannon.AttachedTo = this;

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
            }


        }
    }
}
