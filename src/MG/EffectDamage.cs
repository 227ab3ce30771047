using System;

namespace MG
{
    /// <summary>
    /// A kind of damage a Health is weak or strong against; nothing reads it yet.
    /// </summary>
    [Serializable]
    public class EffectDamage
    {
    }
}
