/*
 * A generic Dictionary subclass that adds no members of its own.
 */
using System.Collections.Generic;

namespace Utility
{
    public class Map<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
