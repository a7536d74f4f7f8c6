/*
 * A view that draws and updates nothing: activating it runs its callback with itself and then
 * deactivates it, so it acts once and leaves.
 */
using Sixx.Framework.GDK.Architecture;

namespace SpaceSomething.Game.Views
{
	public class ActionView : View
	{
		public ActionView(Action<ActionView> action)
		{
			Action = action;
		}

		public Action<ActionView> Action { get; set; }

		public override void Activate()
		{
			if (Action != null)
			{
				Action(this);
			}
			// Deactivation happens even when Action is null.
			Deactivate();
		}

		public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
		{
			
		}

		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, IList<Sixx.Framework.GDK.Constants.KeyType> pressedKeys, IList<Sixx.Framework.GDK.Constants.KeyType> releasedKeys)
		{
			
		}
	}
}
