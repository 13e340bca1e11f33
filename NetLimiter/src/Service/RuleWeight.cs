/*
 * Declares six named weight levels, None through Five, valued zero to five.
 */
using System.ServiceModel;


namespace NetLimiter.Service
{
    public enum RuleWeight
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }
}
