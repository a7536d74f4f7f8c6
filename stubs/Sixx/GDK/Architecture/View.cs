// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Model;
using Sixx.Framework.GDK.Constants;
using Sixx.Framework.GDK.Controls;

namespace Sixx.Framework.GDK.Architecture
{
    public interface IView
    {
        bool IsActive { get; }

        /// <summary>
        /// Whether the view is updated while another view is in front of it.
        /// </summary>
        bool UpdateWhenNotFront { get; set; }

        /// <summary>
        /// Whether a view updated behind the front view gets the keys too.
        /// </summary>
        bool QueueKeyPressesWhenNotFront { get; set; }

        /// <summary>
        /// The view's keys; null takes ControlScheme.Default.
        /// </summary>
        ControlScheme ControlScheme { get; set; }

        void WithGame(Game game);

        void WithGraphicsDevice(GraphicsDevice graphicsDevice);

        void Activate();

        void Deactivate();

        void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys);

        void Draw(SpriteBatch spriteBatch);
    }

    public abstract class View : IView
    {
        private RenderTarget2D renderTarget;
        private SpriteBatch renderSpriteBatch;

        public Game Game { get; private set; }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public bool IsActive { get; protected set; }

        public bool UpdateWhenNotFront { get; set; }

        public bool QueueKeyPressesWhenNotFront { get; set; }

        public ControlScheme ControlScheme { get; set; }

        public Rectangle Bounds { get; set; }

        public void WithGame(Game game)
        {
            Game = game;
            GraphicsDevice ??= game.GraphicsDevice;
        }

        public void WithGraphicsDevice(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public virtual void Activate()
        {
            IsActive = true;
        }

        public virtual void Deactivate()
        {
            IsActive = false;
        }

        public abstract void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys);

        public abstract void Draw(SpriteBatch spriteBatch);

        public Texture2D RenderTexture(Size size)
        {
            return RenderTexture(size, Color.Transparent);
        }

        /// <summary>
        /// Draws the view into a texture of the given size on the given background. It may be
        /// called while the frame's sprite batch is open; the texture is the view's own and is
        /// drawn over on the next call.
        /// </summary>
        public Texture2D RenderTexture(Size size, Color background)
        {
            var graphicsDevice = GraphicsDevice ?? Game.GraphicsDevice;
            if (renderTarget == null || renderTarget.Width != size.Width || renderTarget.Height != size.Height)
            {
                renderTarget?.Dispose();
                renderTarget = new RenderTarget2D(graphicsDevice, size.Width, size.Height, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);
            }

            renderSpriteBatch ??= new SpriteBatch(graphicsDevice);

            var previousTargets = graphicsDevice.GetRenderTargets();
            graphicsDevice.SetRenderTarget(renderTarget);
            graphicsDevice.Clear(background);
            renderSpriteBatch.Begin();
            Draw(renderSpriteBatch);
            renderSpriteBatch.End();
            graphicsDevice.SetRenderTargets(previousTargets);

            return renderTarget;
        }
    }
}
