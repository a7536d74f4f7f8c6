using SpaceSomething.Interfaces;

namespace SpaceSomething;

/// <summary>
/// A background star that falls across the 500-pixel screen and leaves its container once it
/// passes the bottom; its size, colour and speed come from the common Star.
/// </summary>
public class Star : SpaceSomething.Common.Entities.Star
{
    private IStarContainer container;

    public Star()
        : base(GlobalObjects.MiscTextures["Dot"], 500)
    {
    }

    public void WithContainer(IStarContainer container)
    {
        this.container = container;
    }

    public new void Tick()
    {
        base.Tick();
        if (Position.Y > 500)
        {
            container?.Stars.Remove(this);
        }
    }
}
