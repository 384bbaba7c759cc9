/// <summary>
/// Byte-sized tags for the kinds of achievement, with NONE as zero.
/// </summary>
public enum ACHIEVEMENT_TYPE : byte
{
	NONE = 0,
	distance = 1,
	combo = 2,
	stage = 3,
}
