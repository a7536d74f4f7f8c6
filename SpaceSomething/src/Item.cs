/*
 * A 16 by 16 pickup that falls 2 pixels per Tick and removes itself from its container when
 * received or when it passes below the screen. Receive calls the subclass's Apply before removing
 * the item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Sixx.Common.Constants;
using SpaceSomething.Interfaces;

namespace SpaceSomething;

/// <summary>
/// A pickup that drifts down the screen. The ship that meets it receives it, and it leaves its
/// container then, or once it passes the bottom.
/// </summary>
public abstract class Item : ICollideable
{
    /// <summary>
    /// Set through WithContainer. Without a container, the item still moves and applies but is
    /// never removed.
    /// </summary>
    private IItemContainer container;

    protected Item(Point position, string textureName)
    {
        Position = position;
        TextureName = textureName;
    }

    public Point Position { get; set; }

    Vector2 ICollideable.Position
    {
        get => Position.ToVector2();
        set => Position = value.ToPoint();
    }

    public int Width => 16;
    public int Height => 16;
    public Rectangle HitBox => new(Position.X, Position.Y, Width, Height);
    protected virtual Color Tint => Color.White;
    private string TextureName { get; }

    public Direction IntersectsWith(ICollideable other) => Ship.Touching(HitBox, other.HitBox);

    public void WithContainer(IItemContainer container)
    {
        this.container = container;
    }

    public void Tick()
    {
        // For example, a crystal that starts at Y -20 passes 500 after 261 ticks (-20 + 2 × 261 =
        // 502).
        Position = new Point(Position.X, Position.Y + 2);
        if (Position.Y > 500)
        {
            container?.Items.Remove(this);
        }
    }

    /// <summary>
    /// Apply runs before removal, so the effect lands even when no container is set.
    /// </summary>
    public void Receive(Ship ship)
    {
        Apply(ship);
        container?.Items.Remove(this);
    }

    protected abstract void Apply(Ship ship);

    public void Draw(SpriteBatch spriteBatch)
    {
        spriteBatch.Draw(GlobalObjects.ItemTextures[TextureName], HitBox, Tint);
    }
}
