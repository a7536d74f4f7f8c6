using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace SpaceSomething
{
    /// <summary>
    /// Debug ship to do testing
    /// </summary>
    public sealed class TestShip : Ship
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public TestShip() : this(0, 0, false) { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startX">x start position</param>
        /// <param name="startY">y start position</param>
        /// <param name="isPlayer">bool indicating if the ship is the player or not</param>
        public TestShip(int startX, int startY, bool isPlayer)
        {
            Position = new Point(startX, startY);
            IsPlayer = isPlayer;
            Type = ShipType.Drone;
            MoveSpeed = 5;
            MaxLife = 50;
            // Life and Energy start full, so MaxLife and MaxEnergy are assigned first.
            Life = MaxLife;
            MaxEnergy = 50;
            Energy = MaxEnergy;
            EnergyRechargeRate = 10;
            EnergyRechargeFrequency = 8;

            // Projectiles must exist before Draw runs, since Draw iterates it without a null
            // check.
            Projectiles = new List<Projectile>();
            AddCannon(CannonType.None, CannonSlot.Left);
            AddCannon(CannonType.Laser, CannonSlot.Middle);
            AddCannon(CannonType.None, CannonSlot.Right);
            // Set after the AddCannon calls, so the slot calls above do not depend on it.
            CannonPositions = CannonSlot.None;

            lastMove = ShipActions.None;
        }

        private int currentRotation { get; set; }

        /// <summary>
        /// Width of the hitbox. Not the same a PNG width
        /// </summary>
        public override int Width { get => 15; }
        
        /// <summary>
        /// Height of the hitbox. Not the same a PNG height
        /// </summary>
        public override int Height { get => 15; }

        /// <summary>
        /// Default drone ship
        /// </summary>
        public static new Ship Default => new DroneShip(250, 50, false);

        /// <summary>
        /// Name of the ship type
        /// </summary>
        public override string ShipName => "Test";

        /// <summary>
        /// Description of the ship type
        /// </summary>
        public override string ShipDescription => "";

        /// <summary>
        /// Indicates if the ship data is empty (default values)
        /// </summary>
        public override bool IsEmpty => false;

        private ShipActions lastMove { get; set; }

        /// <summary>
        /// Gets the actions to do based on the AI
        /// </summary>
        /// <returns></returns>
        public override ShipActions GetAIActions()
        {
            // The middle cannon is requested every turn; with no other action the ship never
            // moves.
            return ShipActions.ShootMiddleCannon;
        }

        protected override void UpdateAnimations()
        { }

        /// <summary>
        /// Draws the ship
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch to draw the ship on</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Draws the ship
            spriteBatch.Draw(GlobalObjects.ShipTextures["Drone"], HitBox, null, Color.White,
                0, new Vector2(0), (IsPlayer ? SpriteEffects.None : SpriteEffects.FlipVertically), 1);

            // The cannon is drawn after the hull so it appears on top, and projectiles after both.
            if (MiddleCannon != null)
                MiddleCannon.Draw(spriteBatch);

            foreach (var projectile in Projectiles)
            {
                projectile.Draw(spriteBatch);
            }

            // Only computer-controlled ships show a health bar.
            if (!IsPlayer)
                DrawHealthBar(spriteBatch);
        }

        public override void HandleKeyPress(Keys key)
        {
        }

        public override void AddCannon(CannonType type, CannonSlot slot)
        {

            Cannon newCannon = null;

            // A type outside the listed cases leaves newCannon null, and the overload below then
            // dereferences it.
            switch (type)
            {
                case CannonType.Gun:
                    newCannon = new Cannon(this, CannonType.Gun, 60, 200, 20, new Vector2(0));
                    break;
                case CannonType.Laser:
                    newCannon = new Cannon(this, CannonType.Laser, 50, 1, 25, new Vector2(0));
                    break;
                case CannonType.None:
                    newCannon = new Cannon(this, CannonType.None, 0, 0, 0, new Vector2(0));
                    break;
                default:
                    break;
            }

            AddCannon(newCannon, slot);
        }

        /// <summary>
        /// Sets the owner and, only for the middle slot, an offset; cannons for any other slot are
        /// not stored, so the left and right None cannons from the constructor are dropped.
        /// </summary>
        public override void AddCannon(Cannon newCannon, CannonSlot slot)
        {
            newCannon.AttachedTo = this;

            // Set the position of the cannon
            if (slot == CannonSlot.Middle)
            {
                // The player sprite is drawn unflipped and faces up, while others are flipped
                // vertically, so the cannon sits near the top (y -2) for the player and near the
                // bottom (y 12) otherwise.
                if (IsPlayer)
                    newCannon.Offset = new Vector2(6, -2);
                else
                    newCannon.Offset = new Vector2(6, 12);
                MiddleCannon = newCannon;
            }
                
        }
    }
}
