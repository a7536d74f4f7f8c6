/*
 * GetCutscene is static and returns a nullable VideoView, so callers must check for null.
 */
using Sixx.Framework.GDK;
using Sixx.Framework.GDK.Controls.Views;

namespace SpaceSomething.Common
{
    public class GameManager
    {
        public static VideoView? GetCutscene()
        {
            return null;
        }
    }
}
