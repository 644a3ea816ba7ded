/// <summary>
/// The game's master volume.
/// </summary>
public static class Sonorize2D
{
	public const float defaultMasterVolume = 1;
	public const float mutedVolume = 0;

	public static float masterVolume = defaultMasterVolume;
}
