// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sixx.Framework.GDK.Animation
{
    /// <summary>
    /// Where the frames of an animation lie in its sprite sheet: FrameCount frames of
    /// FrameWidth by FrameHeight, left to right and then row by row, each shown FrameDelay ticks.
    /// </summary>
    public class AnimatedImageData
    {
        public string SpriteSheetTextureName { get; set; }
        public int FrameWidth { get; set; }
        public int FrameHeight { get; set; }
        public int FrameCount { get; set; } = 1;
        public int FrameDelay { get; set; } = 1;
    }

    /// <summary>
    /// Plays the frames of a sprite sheet over and over, one tick at a time.
    /// </summary>
    public class AnimatedImage
    {
        private int ticks;

        public AnimatedImage(Texture2D spriteSheet, AnimatedImageData data)
        {
            SpriteSheet = spriteSheet;
            Data = data;
        }

        public Texture2D SpriteSheet { get; }

        public AnimatedImageData Data { get; }

        private int FrameDelay => Math.Max(1, Data.FrameDelay);

        private int CurrentFrame => ticks / FrameDelay % Math.Max(1, Data.FrameCount);

        /// <summary>
        /// True once every frame has been shown for its full delay since the last Restart.
        /// </summary>
        public bool HasPlayedOnce => ticks >= FrameDelay * Math.Max(1, Data.FrameCount);

        public void Tick()
        {
            ticks++;
        }

        public void Restart()
        {
            ticks = 0;
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle destination)
        {
            var columns = Math.Max(1, SpriteSheet.Width / Math.Max(1, Data.FrameWidth));
            var source = new Rectangle(CurrentFrame % columns * Data.FrameWidth, CurrentFrame / columns * Data.FrameHeight, Data.FrameWidth, Data.FrameHeight);
            spriteBatch.Draw(SpriteSheet, destination, source, Color.White);
        }
    }
}
