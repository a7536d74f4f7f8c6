/*
 * Holds the state every ship kind shares (life, energy, bullets, cannons, projectiles, position)
 * and drives one frame through Tick, which relies on the subclass members GetAIActions,
 * HandleKeyPress and UpdateAnimations. Each Tick first recharges energy, then builds a ShipActions
 * set either from the held player keys or from the AI roll, fires the matching cannons, applies
 * the move, and finally ticks every projectile. Shoot is the one place where energy or bullets are
 * spent. GetStatRanks turns the raw stats into 0..5 ranks for StatNames, and Touching reports
 * which side of a box another box touches.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sixx.Common.Constants;
using Sixx.Framework.GDK.Constants;
using SpaceSomething.Interfaces;

namespace SpaceSomething;

/// <summary>
/// A ship of the fight. Every tick it recharges its energy; a player ship then moves while a
/// move key is held, fires through HandleKeyPress and shields while Shield is held, and any other
/// ship acts on GetAIActions and re-enters at the top once it passes the bottom.
/// </summary>
public abstract class Ship : ICollideable, IShooter
{
    /// <summary>
    /// The random enemy picks take values from Lurker on, so the order must stay.
    /// </summary>
    public enum ShipType
    {
        None,
        Lurker,
        Seeker,
        Knight,
        Hydra,
        Shooter,
        Dragon,
        Rock,
        Drone
    }

    /// <summary>
    /// Each value is its own bit, so one tick can hold moves and shots together; Tick tests them
    /// one at a time with HasFlag.
    /// </summary>
    [Flags]
    public enum ShipActions
    {
        None = 0,
        MoveLeft = 1,
        MoveRight = 2,
        MoveUp = 4,
        MoveDown = 8,
        ShootLeftCannon = 16,
        ShootMiddleCannon = 32,
        ShootRightCannon = 64
    }

    /// <summary>
    /// Bits let CannonPositions hold several slots at once, e.g. Left | Middle | Right is 7.
    /// </summary>
    [Flags]
    public enum CannonSlot
    {
        None = 0,
        Left = 1,
        Middle = 2,
        Right = 4
    }

    public enum CannonType
    {
        None,
        Gun,
        Laser
    }

    /// <summary>
    /// The names of the ranks that GetStatRanks gives, in the same order.
    /// </summary>
    public static readonly List<string> StatNames = new() { "Life", "Energy", "Speed", "Recharge", "Cannon Power" };

    /// <summary>
    /// Tick ORs the flags of every held key, so holding MoveLeft and MoveUp gives 5.
    /// </summary>
    private static readonly Dictionary<KeyType, ShipActions> MoveKeys = new()
    {
        { KeyType.MoveLeft, ShipActions.MoveLeft },
        { KeyType.MoveRight, ShipActions.MoveRight },
        { KeyType.MoveUp, ShipActions.MoveUp },
        { KeyType.MoveDown, ShipActions.MoveDown }
    };

    /// <summary>
    /// Translates shot key types into the Keys values that the subclasses' HandleKeyPress switches
    /// on.
    /// </summary>
    private static readonly Dictionary<KeyType, Keys> ShotKeys = new()
    {
        { KeyType.ShootLeft, Keys.Left },
        { KeyType.ShootDown, Keys.Down },
        { KeyType.ShootRight, Keys.Right },
        { KeyType.ShootUp, Keys.Up }
    };

    /// <summary>
    /// Kept across ticks, so a move key keeps acting until its release arrives.
    /// </summary>
    private readonly HashSet<KeyType> heldKeys = new();
    private int ticksSinceRecharge;

    public ShipType Type { get; set; }
    public int MoveSpeed { get; set; }
    public int Life { get; set; }
    public int MaxLife { get; set; }
    public int Energy { get; set; }
    public int MaxEnergy { get; set; }
    public int EnergyRechargeRate { get; set; }
    public int EnergyRechargeFrequency { get; set; }
    public int Bullets { get; set; }
    public bool IsPlayer { get; set; }
    public bool IsShielding { get; private set; }
    public CannonSlot CannonPositions { get; set; }
    public Cannon LeftCannon { get; set; }
    public Cannon MiddleCannon { get; set; }
    public Cannon RightCannon { get; set; }
    public IList<Projectile> Projectiles { get; set; } = new List<Projectile>();
    public Point Position { get; set; }

    /// <summary>
    /// Converting a Vector2 back to a Point drops any fractional part of the coordinates.
    /// </summary>
    Vector2 ICollideable.Position
    {
        get => Position.ToVector2();
        set => Position = value.ToPoint();
    }

    public virtual int Width => 30;
    public virtual int Height => 30;
    /// <summary>
    /// Rebuilt from Position on every read, e.g. a ship at (250, 0) gives the box 250, 0, 30, 30.
    /// </summary>
    public Rectangle HitBox => new(Position.X, Position.Y, Width, Height);

    public abstract bool IsEmpty { get; }
    public abstract string ShipName { get; }
    public abstract string ShipDescription { get; }

    public static Ship Default => new EmptyShip();

    /// <summary>
    /// The enemy version of a ship type.
    /// </summary>
    public static Ship GetEnemyShip(ShipType type) => type switch
    {
        ShipType.Lurker => LurkerShip.Default,
        ShipType.Seeker => SeekerShip.Default,
        ShipType.Knight => KnightShip.Default,
        ShipType.Hydra => HydraShip.Default,
        ShipType.Shooter => ShooterShip.Default,
        ShipType.Dragon => DragonShip.Default,
        ShipType.Rock => RockShip.Default,
        ShipType.Drone => DroneShip.Default,
        _ => Default
    };

    public abstract ShipActions GetAIActions();
    protected abstract void UpdateAnimations();
    public abstract void Draw(SpriteBatch spriteBatch);
    public abstract void HandleKeyPress(Keys key);
    public abstract void AddCannon(CannonType type, CannonSlot slot);
    public abstract void AddCannon(Cannon newCannon, CannonSlot slot);

    /// <summary>
    /// Ranks from 0 to 5, one for each of StatNames.
    /// </summary>
    public List<int> GetStatRanks()
    {
        // Null slots are skipped, but an empty cannon still adds its own Power times Barrels. For
        // example, three 70-power lasers with one barrel each give 210, which divides by 50 to
        // rank 4.
        var cannonPower = new[] { LeftCannon, MiddleCannon, RightCannon }.Where(cannon => cannon != null).Sum(cannon => cannon.Power * cannon.Barrels);
        // Integer division, guarded against a zero frequency. For example, 45 / 10 gives 4, and
        // the next line halves it to rank 2.
        var recharge = EnergyRechargeRate / Math.Max(1, EnergyRechargeFrequency);
        // The Dragon's values give 300/150 = 2, 500/100 = 5 and 6-3 = 3. Any value over 5 or below
        // 0 is clamped.
        return new List<int> { MaxLife / 150, MaxEnergy / 100, MoveSpeed - 3, recharge / 2, cannonPower / 50 }
            .Select(rank => Math.Clamp(rank, 0, 5)).ToList();
    }

    public Direction IntersectsWith(ICollideable other) => Touching(HitBox, other.HitBox);

    /// <summary>
    /// The side of the box that the other box touches, or None when they do not overlap.
    /// </summary>
    internal static Direction Touching(Rectangle box, Rectangle other)
    {
        if (!box.Intersects(other))
        {
            return Direction.None;
        }

        var overlap = Rectangle.Intersect(box, other);
        // An overlap narrower than it is tall means the boxes meet side to side. For example,
        // 30x30 boxes at x 0 and x 25 overlap by 5x30, so the result is Right.
        if (overlap.Width < overlap.Height)
        {
            return other.Center.X < box.Center.X ? Direction.Left : Direction.Right;
        }

        // Equal centre heights count as Up.
        return other.Center.Y <= box.Center.Y ? Direction.Up : Direction.Down;
    }

    public void DrawHealthBar(SpriteBatch spriteBatch)
    {
        var bar = new Rectangle(Position.X, Position.Y - 5, Width, 3);
        spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], bar, Color.DarkRed);
        // Multiplying before dividing keeps the precision. Negative life draws no green, and
        // MaxLife 0 cannot divide by zero. For example, 150 of 300 life on a 30-pixel bar gives 15
        // pixels.
        bar.Width = Width * Math.Max(0, Life) / Math.Max(1, MaxLife);
        spriteBatch.Draw(GlobalObjects.MiscTextures["Dot"], bar, Color.LimeGreen);
    }

    protected void ShootLeft() => Shoot(LeftCannon);
    protected void ShootMiddle() => Shoot(MiddleCannon);
    protected void ShootRight() => Shoot(RightCannon);

    /// <summary>
    /// A laser shot costs the cannon's Cost in energy and a gun shot one bullet; each barrel
    /// fires a projectile.
    /// </summary>
    private void Shoot(Cannon cannon)
    {
        // A missing or None cannon spends nothing.
        if (cannon == null || cannon.CannonType == CannonType.None)
        {
            return;
        }

        if (cannon.CannonType == CannonType.Laser)
        {
            // The whole cost must be available, so a 50-cost shot at 40 energy does nothing and
            // energy never goes below zero here.
            if (Energy < cannon.Cost)
            {
                return;
            }

            Energy -= cannon.Cost;
        }
        else
        {
            // Guns use bullets; their Cost value is not read here.
            if (Bullets <= 0)
            {
                return;
            }

            Bullets--;
        }

        // The cost is paid once per shot, however many barrels the cannon fires.
        for (var barrel = 0; barrel < cannon.Barrels; barrel++)
        {
            Projectiles.Add(new Projectile(this, cannon, barrel));
        }
    }

    /// <summary>
    /// Forgets held keys, the shield and the shots in flight.
    /// </summary>
    public void ResetState()
    {
        // Clearing the held keys stops keys pressed before a reset from still moving the ship.
        // Energy and the recharge counter are left as they are.
        heldKeys.Clear();
        IsShielding = false;
        Projectiles.Clear();
    }

    public void Tick(IList<KeyType> pressedKeys, IList<KeyType> releasedKeys)
    {
        // With a frequency of 10, energy rises on every tenth tick, and a frequency of 1 or less
        // recharges on every tick. The result is capped, e.g. 480 + 45 gives 500.
        if (++ticksSinceRecharge >= EnergyRechargeFrequency)
        {
            ticksSinceRecharge = 0;
            Energy = Math.Min(MaxEnergy, Energy + EnergyRechargeRate);
        }

        ShipActions actions;
        if (IsPlayer)
        {
            // A key pressed and released in the same tick ends up not held, but its press still
            // fires below.
            heldKeys.UnionWith(pressedKeys);
            heldKeys.ExceptWith(releasedKeys);
            actions = MoveKeys.Where(move => heldKeys.Contains(move.Key)).Aggregate(ShipActions.None, (all, move) => all | move.Value);
            // Shots come only on the tick of the press; holding a shot key does not repeat it.
            foreach (var key in pressedKeys.Where(ShotKeys.ContainsKey))
            {
                HandleKeyPress(ShotKeys[key]);
            }

            // The shield needs energy above zero; nothing here drains energy for it.
            IsShielding = heldKeys.Contains(KeyType.Shield) && Energy > 0;
        }
        else
        {
            actions = GetAIActions();
            if (actions.HasFlag(ShipActions.ShootLeftCannon))
            {
                ShootLeft();
            }

            if (actions.HasFlag(ShipActions.ShootMiddleCannon))
            {
                ShootMiddle();
            }

            if (actions.HasFlag(ShipActions.ShootRightCannon))
            {
                ShootRight();
            }
        }

        // Opposite flags cancel out, e.g. MoveLeft | MoveRight leaves X unchanged.
        var x = Position.X + (actions.HasFlag(ShipActions.MoveRight) ? MoveSpeed : 0) - (actions.HasFlag(ShipActions.MoveLeft) ? MoveSpeed : 0);
        var y = Position.Y + (actions.HasFlag(ShipActions.MoveDown) ? MoveSpeed : 0) - (actions.HasFlag(ShipActions.MoveUp) ? MoveSpeed : 0);
        // Only non-player ships wrap, e.g. y 503 becomes -30. Player positions and every X value
        // are not bounded here.
        Position = new Point(x, !IsPlayer && y > 500 ? -Height : y);

        UpdateAnimations();

        // Walking the list backwards keeps the loop correct if a projectile's Tick removes it from
        // the list.
        for (var i = Projectiles.Count - 1; i >= 0; i--)
        {
            Projectiles[i].Tick();
        }
    }
}
