/*
 * A background star that drifts down the screen: the constructor gives it a random size, column,
 * shade and matching speed and places it just above the top edge, Tick moves it down by Speed, and
 * Draw paints the texture as a Size by Size square in its colour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpaceSomething.Common.Entities
{
    public class Star
    {
        public Star(Texture2D texture, int positionLimit)
        {
            Texture = texture;
            // Next's upper bound is exclusive, so Size is 1 or 2.
            Size = Random.Shared.Next(1, 3);
            // A Y of -Size hides the star above the top edge; positionLimit must be at least Size,
            // or Next throws.
            Position = new Point(Random.Shared.Next(0, positionLimit - Size), -Size);

            // shade is 1 to 4; brighter stars are faster, which gives a parallax look.
            int shade = Random.Shared.Next(1, 5);
            switch (shade)
            {
                case 4:
                    Color = Color.White;
                    break;
                case 3:
                    Color = Color.LightGray;
                    break;
                case 2:
                    Color = Color.Gray;
                    break;
                case 1:
                    Color = Color.DarkGray;
                    break;
            }

            // Speed ranges from 10 (size 1, dark gray) to 30 (size 2, white), e.g. size 2 with
            // shade 3 gives 25.
            Speed = (Size * 5) + (shade * 5);
        }

        public Texture2D Texture { get; set; }
        public int Size { get; set; }
        public Color Color { get; set; }
        public int Speed { get; set; }
        public Point Position { get; set; }

        public void Tick()
        {
            Position = new Point(Position.X, Position.Y + Speed);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, new Rectangle(Position.X, Position.Y, Size, Size), null, Color,
                0f, new Vector2(0, 0), SpriteEffects.None, 1);
        }
    }
}
