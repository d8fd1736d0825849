// The character's state, which the popups and the level read. JUMP covers a hop onto a platform.
public enum SGAME_STATE
{
	HOME,
	SHOP,
	MOVING,
	IDLE,
	JUMP,
	DIE
}
