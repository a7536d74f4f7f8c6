// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Framework.GDK.Animation;
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Constants;

namespace Sixx.Framework.GDK.Controls.Views
{
    /// <summary>
    /// MonoGame DesktopGL cannot decode video, so here a video is a sprite sheet: it is played
    /// once over Bounds at its frame rate, and then CompletedAction runs once.
    /// </summary>
    public class VideoView : View
    {
        private bool completed;

        public AnimatedImage Video { get; set; }

        public Action<VideoView> CompletedAction { get; set; }

        public override void Activate()
        {
            Video.Restart();
            completed = false;
            base.Activate();
        }

        public override void Update(GameTime gameTime, IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
        {
            Video.Tick();
            if (Video.HasPlayedOnce && !completed)
            {
                completed = true;
                CompletedAction?.Invoke(this);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Video.Draw(spriteBatch, Bounds);
        }
    }
}
