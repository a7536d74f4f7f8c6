/*
 * Defines the Knight ship type, with three laser cannons and the most detailed drawing of the four
 * ship types here. The constructors fill the base Ship state from the private Defaults table and
 * then mount a cannon in each slot. The AddCannon overloads work as a pair: the type overload
 * builds a Cannon from Defaults, and the slot overload attaches it and sets its offset. Because
 * that offset depends on IsPlayer at the moment of the call, the order of the IsPlayer assignment
 * and the cannon calls decides where cannons sit. Enemies are driven by GetAIActions, and the
 * player by HandleKeyPress. Draw layers the barrels, cannons, hull, projectiles and health bar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sixx.Framework.GDK.Adapters;
using Sixx.Framework.GDK.Extensions;
using System;
using System.Collections.Generic;

namespace SpaceSomething
{
    public sealed class KnightShip : Ship
    {
        /// <summary>
        /// IsPlayer is set to true before any AddCannon call, because the slot overload reads it to
        /// choose offsets. The three lasers added here therefore always get player offsets.
        /// </summary>
        public KnightShip()
        {
            IsPlayer = true;

            Projectiles = new List<Projectile>();
            Type = ShipType.Knight;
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

        }

        /// <summary>
        /// this() runs first, so the cannons are already mounted with player offsets before
        /// IsPlayer takes the passed value. Setting isPlayer to false here does not move those
        /// cannons.
        /// </summary>
        public KnightShip(int startX, int startY, bool isPlayer)
            : this()
        {
            Position = new Point(startX, startY);
            IsPlayer = isPlayer;
        }


        /// <summary>
        /// Per-type tuning values. Life and Energy fill both the maximum and the current value in
        /// the constructor.
        /// </summary>
        private sealed class Defaults
        {
            public const int Life = 600;
            public const int MoveSpeed = 4;

            public const int Energy = 500;
            public const int EnergyRechargeRate = 75;
            public const int EnergyRechargeFrequency = 8;


            /// <summary>
            /// Cost, Power and Speed are passed unchanged to the Cannon constructor in AddCannon.
            /// The gun's Cost is zero, while the laser's is 50.
            /// </summary>
            public sealed class LaserCannon
            {
                public const int Power = 25;
                public const int Speed = 25;
                public const int Cost = 50;
            }

            public sealed class GunCannon
            {
                public const int Power = 150;
                public const int Speed = 20;
                public const int Cost = 0;
            }

            /// <summary>
            /// Offsets are relative to the ship's Position. The enemy set lies lower (y 18–26
            /// against 1–9) and the two middle values trade places, because the enemy hull is drawn
            /// flipped vertically and its cannons sit on the bottom edge.
            /// </summary>
            public sealed class CannonOffsets
            {
                public sealed class Player
                {
                    public static readonly Vector2 Left = new Vector2(0, 9);
                    public static readonly Vector2 Middle = new Vector2(14, 1);
                    public static readonly Vector2 Right = new Vector2(27, 9);
                }

                public sealed class Enemy
                {
                    public static readonly Vector2 Left = new Vector2(0, 18);
                    public static readonly Vector2 Middle = new Vector2(14, 26);
                    public static readonly Vector2 Right = new Vector2(27, 18);
                }
            }


        }

        /// <summary>
        /// Builds an enemy at (250, 0). The three lasers are added again after the constructor has
        /// set IsPlayer to false, so the new cannons take the enemy offsets and replace the
        /// player-offset ones mounted by this().
        /// </summary>
        public static Ship Default
        {
            get
            {
                Ship ship = new KnightShip(250, 0, false);

                ship.AddCannon(CannonType.Laser, CannonSlot.Left);
                ship.AddCannon(CannonType.Laser, CannonSlot.Middle);
                ship.AddCannon(CannonType.Laser, CannonSlot.Right);

                return ship;
            }
        }

        public override string ShipName
        {
            get
            {
                return "Knight";
            }
        }

        public override string ShipDescription
        {
            get
            {
                return "This ship is slow, but makes up for it with three guns and more life.";
            }
        }

        public override bool IsEmpty
        {
            get { return false; }
        }

        /// <summary>
        /// Rand.Next(1, 100) yields 1 to 99, and one action is chosen per call. The spread is:
        /// 70–99 move down (30 of 99), 60–69 move left and 50–59 move right (10 each), 35–49 fire
        /// left and 20–34 fire right (15 each), and 1–19 fire middle (19).
        /// </summary>
        public override ShipActions GetAIActions()
        {
            var result = ShipActions.None;

            var rNum = GlobalObjects.Rand.Next(1, 100);

            if (rNum >= 70)
            {
                result |= ShipActions.MoveDown;
            }
            else if (rNum >= 60)
            {
                result |= ShipActions.MoveLeft;
            }
            else if (rNum >= 50)
            {
                result |= ShipActions.MoveRight;
            }
            else if (rNum >= 35)
            {
                result |= ShipActions.ShootLeftCannon;
            }
            else if (rNum >= 20)
            {
                result |= ShipActions.ShootRightCannon;
            }
            else
            {
                result |= ShipActions.ShootMiddleCannon;
            }

            return result;
        }

        /// <summary>
        /// The Knight has no animated state, so nothing changes between frames.
        /// </summary>
        protected override void UpdateAnimations()
        {
        }

        /// <summary>
        /// Only a player ship responds. Left, Down and Right fire the left, middle and right
        /// cannons, and Up is matched but does nothing. Any other key falls through the switch
        /// unhandled. The null checks skip slots that were never filled.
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
        /// Drawing order matters here: the side barrels and cannons are drawn before the hull, then
        /// the projectiles, then the health bar for enemies.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // A barrel bar is drawn only for a mounted, non-empty side cannon. The middle cannon
            // gets no bar.
            if (LeftCannon != null && LeftCannon.CannonType != CannonType.None)
            {
                var leftPointVector = Position.Add(LeftCannon.Offset);

                var initialScreenPointLeft = new Point();

                // The bar starts at the cannon's point, moved 5 px down for the player or 12 px up
                // for an enemy. For example, a point of (100, 409) on a player ship gives a 3×12
                // grey bar whose top-left corner is at (100, 414).
                if (IsPlayer)
                {
                    initialScreenPointLeft = Vector2Adapter.ToPoint(leftPointVector + new Vector2(0 ,5));
                }
                else
                {
                    initialScreenPointLeft = Vector2Adapter.ToPoint(leftPointVector + new Vector2(0, -12));
                }


                spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"],
                                new Rectangle(initialScreenPointLeft.X,
                                              initialScreenPointLeft.Y,
                                              3, 12),
                                null,
                                new Color(102, 102, 102),
                                                  0f,
                                                  new Vector2(0, 0),
                                                  SpriteEffects.None,
                                                  0f);

                LeftCannon.Draw(spriteBatch);
            }

            if (MiddleCannon != null)
            {
                MiddleCannon.Draw(spriteBatch);
            }

            // The right barrel uses the same placement rule as the left one. Its shorter Draw
            // overload uses no rotation, origin or effects.
            if (RightCannon != null && RightCannon.CannonType != CannonType.None)
            {
                var rightPointVector = Position.Add(RightCannon.Offset);

                var initialScreenPointRight = new Point();

                if (IsPlayer)
                {
                    initialScreenPointRight = Vector2Adapter.ToPoint(rightPointVector + new Vector2(0, 5));
                }
                else
                {
                    initialScreenPointRight = Vector2Adapter.ToPoint(rightPointVector + new Vector2(0, -12));
                }

                spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"],
                                new Rectangle(initialScreenPointRight.X,
                                              initialScreenPointRight.Y,
                                              3, 12),
                                null,
                                new Color(102, 102, 102));

                RightCannon.Draw(spriteBatch);
            }

            // The hull fills HitBox and is flipped vertically for enemies so they face down the
            // screen.
            spriteBatch.Draw(GlobalObjects.ShipTextures["Knight"], HitBox, null, Color.White, 0, new Vector2(0), IsPlayer ? SpriteEffects.None : SpriteEffects.FlipVertically, 1f);

            foreach (var projectile in Projectiles)
            {
                projectile.Draw(spriteBatch);
            }

            // The health bar is drawn only for enemies.
            if (!IsPlayer)
            {
                DrawHealthBar(spriteBatch);
            }
        }

        /// <summary>
        /// Every new cannon starts with a zero offset; the slot overload below replaces it.
        /// CannonType.None mounts an empty cannon bound to this ship instead of leaving the slot
        /// unset.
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
        /// The cannon is attached to this ship first, even if the slot matches none of the three
        /// cases and the cannon is never stored. The offset follows the current IsPlayer value, and
        /// any cannon already in the slot is replaced.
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
            }
        }
    }
}
