/*
 * Declares an empty sealed class whose only member is a parameterless constructor.
 */
namespace DVDSwarm
{
    public sealed class AvisynthWavConverter
    {
        public AvisynthWavConverter()
        {
        }
    }
}
