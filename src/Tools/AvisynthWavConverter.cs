/*
 * Declares an empty sealed class with no fields or methods.
 */
namespace DVDSwarm.Tools
{
    public sealed class AvisynthWavConverter
    {
	}
}
