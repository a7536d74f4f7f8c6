using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Controls;
using Sixx.Framework.GDK.Controls.Views;

namespace SpaceSomething.Views;

/// <summary>
/// Lists the save slots, saying which are empty. The chosen slot's data (empty data with that
/// slot when nothing is stored there) goes to GameSelected and the view closes; Back closes it.
/// </summary>
public class GameSelectionView : SelectionView
{
    private const int SlotCount = 3;

    public GameSelectionView(bool isLoading)
        : base(GlobalObjects.Fonts["MenuFont"], new Rectangle(150, 150, 250, 0), Color.DarkGray, new Color(75, 0, 150))
    {
        IsLoading = isLoading;
        MenuChangeSound = GlobalObjects.Sounds["MenuChange"];
        MenuSelectedSound = GlobalObjects.Sounds["MenuSelected"];
    }

    public Action<SpaceSomethingGameSaveData> GameSelected { get; set; }

    private bool IsLoading { get; }

    public override void Activate()
    {
        var options = MenuOptions.Empty;
        for (var slot = 1; slot <= SlotCount; slot++)
        {
            var data = Game.LoadGameData<SpaceSomethingGameSaveData>(slot);
            options.Add(new MenuOption(data.IsEmpty ? $"SLOT {slot}: EMPTY" : $"SLOT {slot}: {data.Points} POINTS", true, (sender, e) =>
            {
                GameSelected?.Invoke(data);
                Deactivate();
            }));
        }

        Menu = new Menu(IsLoading ? "LOAD GAME\n" : "SAVE GAME\n", options);
        Menu.Options[0].IsSelected = true;
        base.Activate();
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        Game.ClearScreen(spriteBatch, Color.Black);
        base.Draw(spriteBatch);
    }
}
