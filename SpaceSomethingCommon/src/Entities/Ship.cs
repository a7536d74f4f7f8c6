/*
 * Models one ship: its stats, screen position and animated sprite. Each frame a caller runs
 * Update, or UpdateWithAction for random AI-style movement, which ticks the sprite, picks a move
 * with GetNextAction and applies it with TakeAction, then copies Position into the private
 * DrawPosition. Draw reads only DrawPosition, so an update step must run before Draw for a move to
 * appear on screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Bradario.Common.Constants;
using Bradario.Framework.GDK.Animation;
using SpaceSomething.Common.Constants;

namespace SpaceSomething.Common.Entities
{
    public class Ship
    {
        #region Animations

        public enum ShipAnimation
        {
            Idle,
            IdleToRightTurn,
            RightTurnToIdle,
            IdleToLeftTurn,
            LeftTurnToIdle,
            OpenCannon,
            CloseCannon
        }

        #endregion
        /// <summary>
        /// Only Update and UpdateWithAction refresh this from Position, so a Position change shows
        /// on screen after one of them runs.
        /// </summary>
        private Rectangle DrawPosition { get; set; } = new Rectangle(0, 0, GameConstants.ShipWidth, GameConstants.ShipHeight);
        private Ship()     {
            Position = new Point(0, 0);
        }

        /// <summary>
        /// Sprite must be non-null before Update, UpdateWithAction or Draw runs, since each calls
        /// into it.
        /// </summary>
        public Ship(AnimatedSprite sprite)
            : this()
        {
            Sprite = sprite;
        }

        public string ShipName { get; set; } = "Test";
        public string ShipDescription { get; set; } = "Test Description";

        public int Bullets { get; set; }

        public ShipTypes Type { get; set; } = ShipTypes.Drill;

        public int MoveSpeed { get; set; } = 10;

        public int Life { get; set; } = 100;

        public int MaxLife { get; set; } = 100;

        public int Energy { get; set; } = 300;

        public int MaxEnergy { get; set; } = 300;

        public int EnergyRechargeRate { get; set; } = 10;

        public int EnergyRechargeFrequency { get; set; } = 5;

        public int ShieldCost { get; set; } = 1;

        public int ActionDelay { get; set; } = 5;

        /// <summary>
        /// A flags value; more mounts are added with |, for example Left | Middle | Right.
        /// </summary>
        public CannonSlots AvailableCannonPositions { get; set; } = CannonSlots.Middle;

        public int Width => GameConstants.ShipWidth;

        public int Height => GameConstants.ShipHeight;
        public AnimatedSprite Sprite { get; set; }

        public bool IsPlayer { get; set; }

        public Point Position { get; set; }

        public Direction MoveDirection { get; set; }

        public ShipAction LastAction { get; set; } = ShipAction.None;

        public bool IsShielding { get; set; }

        /// <summary>
        /// Next(0, 6) gives 0 to 5, so up and down each have a 1 in 6 chance and left and right 2
        /// in 6 each; no other action is chosen.
        /// </summary>
        public ShipAction GetNextAction()
        {
            ShipAction action = ShipAction.None;

            // thread-safe
            int x = Random.Shared.Next(0, 6);
            switch (x)
            {
                case 0:
                    action = ShipAction.MoveUp;
                    break;
                case 1:
                case 2:
                    action = ShipAction.MoveLeft;
                    break;
                case 3:
                case 4:
                    action = ShipAction.MoveRight;
                    break;
                case 5:
                    action = ShipAction.MoveDown;
                    break;
            }

            return action;
        }

        /// <summary>
        /// Only the four move actions change Position; the rest just become LastAction. Moves are
        /// clamped between screenBounds.X or Y and the bounds' width or height minus the ship size:
        /// with bounds 0,0,800,600 and speed 10, moving right from X 730 targets 740, which is
        /// clamped to 736, that is 800 minus the 64 width.
        /// </summary>
        public void TakeAction(ShipAction action, Rectangle screenBounds)
        {
            switch (action)
            {
                case ShipAction.MoveDown:
                    Position = new Point(Position.X, MathHelper.Clamp(Position.Y + MoveSpeed, screenBounds.Y, screenBounds.Height - Height));
                    break;
                case ShipAction.MoveLeft:
                    Position = new Point(MathHelper.Clamp(Position.X - MoveSpeed, screenBounds.X, screenBounds.Width - Width), Position.Y);
                    break;
                case ShipAction.MoveRight:
                    Position = new Point(MathHelper.Clamp(Position.X + MoveSpeed, screenBounds.X, screenBounds.Width - Width), Position.Y);
                    break;
                case ShipAction.MoveUp:
                    Position = new Point(Position.X, MathHelper.Clamp(Position.Y - MoveSpeed, screenBounds.Y, screenBounds.Height - Height));
                    break;
                case ShipAction.MoveToPlayer:
                    break;
                case ShipAction.ShootLeftCannon:
                    break;
                case ShipAction.ShootMiddleCannon:
                    break;
                case ShipAction.ShootRightCannon:
                    break;
                case ShipAction.PerformPowerShot:
                    break;
                case ShipAction.ActivateShield:
                    break;
                case ShipAction.DeactivateShield:
                    break;
            }

            // Recorded for every action, including those that leave the position unchanged.
            LastAction = action;
        }

        public void Update()
        {
            Sprite.Tick();
            DrawPosition = new Rectangle(Position.X, Position.Y, Width, Height);
        }

        /// <summary>
        /// Ticks the sprite, then picks and applies one random action before copying Position into
        /// DrawPosition, so the drawn frame reflects this move.
        /// </summary>
        public void UpdateWithAction(Rectangle screenBounds)
        {
            Sprite.Tick();

            ShipAction action = GetNextAction();

            TakeAction(action, screenBounds);

            DrawPosition = new Rectangle(Position.X, Position.Y, Width, Height);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Non-player ships are passed an angle of 180 instead of 0.
            int angle = IsPlayer ? 0 : 180;
            Sprite.Draw(spriteBatch, DrawPosition, Color.White, 1, angle);
        }
    }
}
