/*
 * Shared read-only values for the game. There are three UI position vectors, followed by Animator
 * ids that Animator.StringToHash computes once, when the class is first used. Callers can pass
 * these ints to Animator calls that take a hash, which saves hashing a string on every call. Each
 * id is derived only from its string, so it matches a state or parameter in an Animator only when
 * the names are exactly equal, case and underscores included. The field names do not always match
 * the hashed strings, so check the string itself before relying on a name.
 */
using UnityEngine;

public static class Constant
{
	/// <summary>
	/// Fixed coordinates, in the same units as the positions they are assigned to. ProfilePos1 is
	/// at x 965, y -156 and ProfilePos2 is at x -248, y -216.
	/// </summary>
	public static readonly Vector2 ProfilePos1 = new Vector2(965f, -156f);

	public static readonly Vector2 ProfilePos2 = new Vector2(-248f, -216f);

	/// <summary>
	/// This is the zero vector, (0, 0).
	/// </summary>
	public static readonly Vector2 ProfilePosHide = Vector2.zero;

	/// <summary>
	/// Static readonly fields initialize in the order written here, before the first access to any
	/// member of Constant.
	/// </summary>
	public static readonly int BeforeOpen = Animator.StringToHash("BeforeOpen");

	public static readonly int Open = Animator.StringToHash("Open");

	public static readonly int Close = Animator.StringToHash("Close");

	public static readonly int Closed = Animator.StringToHash("Closed");

	public static readonly int Idle = Animator.StringToHash("Idle");

	public static readonly int BeforeIdle = Animator.StringToHash("BeforeIdle");

	public static readonly int Idle6 = Animator.StringToHash("Idle6");

	public static readonly int IdleFly = Animator.StringToHash("IdleFly");

	public static readonly int Active = Animator.StringToHash("Active");

	public static readonly int Jump = Animator.StringToHash("Jump");

	public static readonly int Animate = Animator.StringToHash("Animate");

	public static readonly int Die = Animator.StringToHash("Die");

	public static readonly int Appear = Animator.StringToHash("Appear");

	/// <summary>
	/// The field name drops the underscore but the hashed string keeps it. Hashing "AppearRevers"
	/// would give a different id that matches nothing named "Appear_Revers".
	/// </summary>
	public static readonly int AppearRevers = Animator.StringToHash("Appear_Revers");

	public static readonly int Disappear = Animator.StringToHash("Disappear");

	/// <summary>
	/// As with AppearRevers, the string keeps the underscore that the field name omits.
	/// </summary>
	public static readonly int DisappearRevers = Animator.StringToHash("Disappear_Revers");

	public static readonly int End = Animator.StringToHash("End");

	public static readonly int Destroy = Animator.StringToHash("Destroy");

	public static readonly int Destroyed = Animator.StringToHash("Destroyed");

	public static readonly int Empty = Animator.StringToHash("Empty");

	public static readonly int Obtain = Animator.StringToHash("Obtain");

	public static readonly int Obtained = Animator.StringToHash("Obtained");

	public static readonly int Next = Animator.StringToHash("Next");

	public static readonly int Move = Animator.StringToHash("Move");

	public static readonly int Hit = Animator.StringToHash("Hit");

	public static readonly int Solid = Animator.StringToHash("Solid");

	public static readonly int Provoke = Animator.StringToHash("Provoke");

	public static readonly int Provoke2 = Animator.StringToHash("Provoke2");

	/// <summary>
	/// The hashed string is "Provoke_Damaged", with an underscore.
	/// </summary>
	public static readonly int ProvokeDamaged = Animator.StringToHash("Provoke_Damaged");

	public static readonly int BeforeAttack = Animator.StringToHash("BeforeAttack");

	public static readonly int Attack = Animator.StringToHash("Attack");

	public static readonly int AfterAttack = Animator.StringToHash("AfterAttack");

	/// <summary>
	/// The number in each of these names is part of the hashed string. BeforeAttack6 and Attack6
	/// hash "6" names, while AfterAttack8 hashes "AfterAttack8".
	/// </summary>
	public static readonly int BeforeAttack6 = Animator.StringToHash("BeforeAttack6");

	public static readonly int Attack6 = Animator.StringToHash("Attack6");

	public static readonly int AfterAttack8 = Animator.StringToHash("AfterAttack8");

	public static readonly int Attack1 = Animator.StringToHash("Attack1");

	public static readonly int Attack0Left = Animator.StringToHash("Attack0Left");

	public static readonly int Attack0Right = Animator.StringToHash("Attack0Right");

	/// <summary>
	/// This hashes the same "Attack1" string as Attack1, so both fields hold the same value and
	/// either one matches the same Animator entry.
	/// </summary>
	public static readonly int Attack1Alt = Animator.StringToHash("Attack1");

	/// <summary>
	/// MoveX and MoveY are two separate ids, one per name.
	/// </summary>
	public static readonly int MoveX = Animator.StringToHash("MoveX");

	public static readonly int MoveY = Animator.StringToHash("MoveY");

	public static readonly int Attack3Success = Animator.StringToHash("Attack3Success");

	public static readonly int Attack3Fail = Animator.StringToHash("Attack3Fail");

	public static readonly int Intro = Animator.StringToHash("Intro");

	public static readonly int Intro0 = Animator.StringToHash("Intro0");

	public static readonly int Evade = Animator.StringToHash("Evade");

	public static readonly int IdleAfter = Animator.StringToHash("IdleAfter");

	/// <summary>
	/// The strings for the Hit ids keep their underscores, for example "Hit1_Gig" and
	/// "Hit4_Twitch".
	/// </summary>
	public static readonly int Hit1Gig = Animator.StringToHash("Hit1_Gig");

	public static readonly int Hit4Twitch = Animator.StringToHash("Hit4_Twitch");

	public static readonly int Hit8Escape = Animator.StringToHash("Hit8_Escape");

	public static readonly int Hit6EscapeSuccess = Animator.StringToHash("Hit6_EscapeSuccess");

	public static readonly int Hit7TwitchSuccess = Animator.StringToHash("Hit7_TwitchSuccess");

	/// <summary>
	/// Twitch and Escape, and their Success ids, hash the same words without the "Hit" prefixes
	/// used above, so they are different ids from the Hit ids.
	/// </summary>
	public static readonly int Twitch = Animator.StringToHash("Twitch");

	public static readonly int TwitchSuccess = Animator.StringToHash("TwitchSuccess");

	public static readonly int Escape = Animator.StringToHash("Escape");

	public static readonly int EscapeSuccess = Animator.StringToHash("EscapeSuccess");

	public static readonly int Fire = Animator.StringToHash("Fire");

	public static readonly int FireFail = Animator.StringToHash("FireFail");

	public static readonly int FireSuccess = Animator.StringToHash("FireSuccess");

	public static readonly int Attack1Idle = Animator.StringToHash("Attack1Idle");

	public static readonly int Attack5Move = Animator.StringToHash("Attack5Move");

	public static readonly int Revive = Animator.StringToHash("Revive");

	public static readonly int Rotation = Animator.StringToHash("Rotation");

	public static readonly int Develop = Animator.StringToHash("Develop");

	public static readonly int Deactive = Animator.StringToHash("Deactive");

	/// <summary>
	/// ToFront and ToBack are separate ids, each matching only its exact name.
	/// </summary>
	public static readonly int ToFront = Animator.StringToHash("ToFront");

	public static readonly int ToBack = Animator.StringToHash("ToBack");

	public static readonly int BackClose = Animator.StringToHash("BackClose");

	/// <summary>
	/// Once and Loop, like every id here, are fixed when the class initializes, and renaming the
	/// string changes the id.
	/// </summary>
	public static readonly int Once = Animator.StringToHash("Once");

	public static readonly int Loop = Animator.StringToHash("Loop");

	public static readonly int Tutorial = Animator.StringToHash("Tutorial");
}
