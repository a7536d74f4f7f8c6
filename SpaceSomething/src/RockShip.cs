/*
 * Defines the Rock, a hazard with no cannons that only moves down and spins. All setup happens in
 * the positional constructor, and the parameterless one does nothing. UpdateAnimations advances a
 * rotation angle, and Draw uses it to turn the sprite about a fixed pivot. Every cannon and input
 * override is empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething
{
    public sealed class RockShip : Ship
    {

        /// <summary>
        /// Degrees of spin per update, divided by 8. The constructor sets a random value from 0 to
        /// 3.
        /// </summary>
        public int RotationSpeed { get; set; }
        /// <summary>
        /// The accumulated spin angle in degrees. Draw converts it to radians.
        /// </summary>
        private int currentRotation { get; set; }
        /// <summary>
        /// Does no setup at all: lists, type, life and speed are assigned only by the positional
        /// constructor.
        /// </summary>
        public RockShip()
        {

        }
        public RockShip(int startX, int startY, bool isPlayer)
            : this()
        {
            Position = new Point(startX, startY);
            IsPlayer = isPlayer;

            Projectiles = new List<Projectile>();
            Type = ShipType.Rock;
            MoveSpeed = Defaults.MoveSpeed;
            MaxLife = Defaults.Life;
            Life = MaxLife;
            MaxEnergy = Defaults.Energy;

            // Rand.Next(4) yields 0 to 3, and a value of 0 leaves the rock without spin.
            RotationSpeed = GlobalObjects.Rand.Next(4);
            currentRotation = 0;

            // These calls reach the empty AddCannon overrides below, so no cannon is mounted here.
            AddCannon(CannonType.None, CannonSlot.Left);
            AddCannon(CannonType.None, CannonSlot.Middle);
            AddCannon(CannonType.None, CannonSlot.Right);
            CannonPositions = CannonSlot.None;

        }

        private sealed class Defaults
        {
            public const int Life = 1000;
            public const int MoveSpeed = 5;

            public const int Energy = 0;
            public const int EnergyRechargeRate = 0;
            public const int EnergyRechargeFrequency = 100;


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

        public static Ship Default
        {
            get
            {
                return new RockShip(250, 0, false);
            }
        }

        public override string ShipName
        {
            get
            {
                return "Rock";
            }
        }

        public override string ShipDescription
        {
            get
            {
                return "It's a rock. It hurtles along in space running into stuff uncontrollably.";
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
        /// The rock always moves straight down and never fires.
        /// </summary>
        public override ShipActions GetAIActions()
        {
            return ShipActions.MoveDown;

        }

        /// <summary>
        /// For example, a RotationSpeed of 3 adds 24 degrees per update, so one full turn takes 15
        /// updates.
        /// </summary>
        protected override void UpdateAnimations()
        {
            currentRotation += RotationSpeed * 8;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {

            // The origin (15, 15), in texture pixels, is the pivot of the rotation. The
            // destination is moved by 15 on both axes so the pivot lands 15 px inside Position.
            // The rock is never flipped, and it has no projectiles to draw.
            spriteBatch.Draw(GlobalObjects.ShipTextures["Rock"], new Rectangle(Position.X + 15, Position.Y + 15, Width, Height), null, Color.White, MathHelper.ToRadians(currentRotation), new Vector2(15), SpriteEffects.None, 1f);


            if (!IsPlayer)
            {
                DrawHealthBar(spriteBatch);
            }
        }

        /// <summary>
        /// The rock takes no input.
        /// </summary>
        public override void HandleKeyPress(Keys key)
        {
        }

        /// <summary>
        /// Both overloads ignore their arguments, so no cannon can be mounted on a rock.
        /// </summary>
        public override void AddCannon(CannonType type, CannonSlot slot)
        {
        }

        public override void AddCannon(Cannon newCannon, CannonSlot slot)
        {
        }
    }
}
