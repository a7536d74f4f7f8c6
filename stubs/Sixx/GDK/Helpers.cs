// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Sixx.Framework.GDK.Adapters
{
    public static class Vector2Adapter
    {
        public static Point ToPoint(Vector2 vector) => new Point((int)vector.X, (int)vector.Y);
    }

    public static class PointAdapter
    {
        public static Vector2 ToVector2(Point point) => new Vector2(point.X, point.Y);
    }
}

namespace Sixx.Framework.GDK.Extensions
{
    public static class PointExtensions
    {
        public static Vector2 Add(this Point point, Vector2 offset) => new Vector2(point.X + offset.X, point.Y + offset.Y);
    }
}

namespace Sixx.Framework.GDK
{
    /// <summary>
    /// One white pixel per graphics device, stretched and tinted to fill rectangles.
    /// </summary>
    internal static class Pixel
    {
        private static Texture2D texture;

        public static Texture2D Get(GraphicsDevice graphicsDevice)
        {
            if (texture == null || texture.IsDisposed || texture.GraphicsDevice != graphicsDevice)
            {
                texture = new Texture2D(graphicsDevice, 1, 1);
                texture.SetData(new[] { Color.White });
            }

            return texture;
        }

        public static void Frame(SpriteBatch spriteBatch, Rectangle bounds, Color fill, Color border, int thickness)
        {
            var pixel = Get(spriteBatch.GraphicsDevice);
            spriteBatch.Draw(pixel, bounds, fill);
            spriteBatch.Draw(pixel, new Rectangle(bounds.X, bounds.Y, bounds.Width, thickness), border);
            spriteBatch.Draw(pixel, new Rectangle(bounds.X, bounds.Bottom - thickness, bounds.Width, thickness), border);
            spriteBatch.Draw(pixel, new Rectangle(bounds.X, bounds.Y, thickness, bounds.Height), border);
            spriteBatch.Draw(pixel, new Rectangle(bounds.Right - thickness, bounds.Y, thickness, bounds.Height), border);
        }
    }
}
