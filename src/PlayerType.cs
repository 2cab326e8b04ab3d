/// <summary>
/// Player type values saved by Player; NONE is the type before a pet is chosen.
/// </summary>
public static class PlayerType {
	public const int NONE = 0;
}
