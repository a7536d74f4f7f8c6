/*
 * Exposes a mutable list of the Item objects an object holds.
 */
using System.Collections.Generic;

namespace SpaceSomething.Interfaces;

public interface IItemContainer
{
    IList<Item> Items { get; }
}
