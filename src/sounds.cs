/// <summary>
/// Public integer constants that give sound effects their numbers.
/// </summary>
public class sounds
{
	public const int SOUND_PAINT_BLOB = 18;
	public const int SOUND_BUILDED = 19;
}
