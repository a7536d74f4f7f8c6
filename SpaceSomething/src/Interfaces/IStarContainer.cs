/*
 * Exposes a mutable list of Star objects held by an implementer.
 */
using System.Collections.Generic;

namespace SpaceSomething.Interfaces;

public interface IStarContainer
{
    IList<Star> Stars { get; }
}
