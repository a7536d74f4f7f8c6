/*
 * Groups the views for one campaign level; any of them may be null.
 */
using Sixx.Framework.GDK.Architecture;
using Sixx.Framework.GDK.Controls.Views;
using SpaceSomething.Views;

namespace SpaceSomething.Game
{
	public class Level
	{
		public VideoView? Cutscene { get; set; }
		public MissionView? Mission { get; set; }
		public SpaceSomething.Views.BaseView? BaseView { get; set; }

		public IEnumerable<IView> Views
		{
			get
			{
				// Order is base, then mission, then cutscene, with null views skipped;
				// MissionManager adds a level's views in this same order.
				List<IView> views = [];
				if (BaseView != null)
				{
					views.Add(BaseView);
				}
				if (Mission != null)
				{
					views.Add(Mission);
				}
				if (Cutscene != null)
				{
					views.Add(Cutscene);
				}
				return views;
			}
		}
	}
}
