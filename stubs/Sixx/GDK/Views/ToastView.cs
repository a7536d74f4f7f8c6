// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Constants;
using Sixx.Common.Extensions;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;

namespace Sixx.Framework.GDK.Controls.Views
{
    /// <summary>
    /// Slides a texture in from off screen, travelling in its direction, holds it, slides it back
    /// out the way it came and then deactivates itself. Without a position it rests against the
    /// edge it came from.
    /// </summary>
    public class ToastView : View
    {
        private readonly Texture2D texture;
        private readonly Direction direction;
        private readonly Point? restPosition;
        private readonly int speed;
        private readonly int displayTime;
        private Point start;
        private Point rest;
        private Point position;
        private int shownFor;
        private bool leaving;

        public ToastView(Texture2D texture, Direction direction)
            : this(texture, direction, null, 10, 80)
        {
        }

        /// <param name="speed">Pixels an update while sliding.</param>
        /// <param name="displayTime">Updates the texture rests in place.</param>
        public ToastView(Texture2D texture, Direction direction, Point position, int speed, int displayTime)
            : this(texture, direction, (Point?)position, speed, displayTime)
        {
        }

        private ToastView(Texture2D texture, Direction direction, Point? restPosition, int speed, int displayTime)
        {
            this.texture = texture;
            this.direction = direction;
            this.restPosition = restPosition;
            this.speed = speed;
            this.displayTime = displayTime;
        }

        public override void Activate()
        {
            var screen = Game.Bounds;
            var dx = direction.Contains(Direction.Right) ? 1 : direction.Contains(Direction.Left) ? -1 : 0;
            var dy = direction.Contains(Direction.Down) ? 1 : direction.Contains(Direction.Up) ? -1 : 0;
            rest = restPosition ?? new Point(
                dx > 0 ? 0 : dx < 0 ? screen.Width - texture.Width : (screen.Width - texture.Width) / 2,
                dy > 0 ? 0 : dy < 0 ? screen.Height - texture.Height : (screen.Height - texture.Height) / 2);
            start = new Point(
                dx > 0 ? -texture.Width : dx < 0 ? screen.Width : rest.X,
                dy > 0 ? -texture.Height : dy < 0 ? screen.Height : rest.Y);
            position = start;
            shownFor = 0;
            leaving = false;
            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            if (!leaving)
            {
                position = Toward(rest);
                leaving = position == rest && ++shownFor >= displayTime;
            }
            else
            {
                position = Toward(start);
                if (position == start)
                {
                    Deactivate();
                }
            }
        }

        private Point Toward(Point target)
        {
            static int Step(int from, int to, int speed) => from < to ? Math.Min(from + speed, to) : Math.Max(from - speed, to);
            return new Point(Step(position.X, target.X, speed), Step(position.Y, target.Y, speed));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position.ToVector2(), Color.White);
        }
    }
}
