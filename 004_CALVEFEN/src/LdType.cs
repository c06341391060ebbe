/// <summary>
/// What an Ld entry shows: a picture sequence or a dialogue.
/// </summary>
public enum LdType
{
	LdPic,
	LdTalk
}
