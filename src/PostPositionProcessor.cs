/*
 * Each "\p[A/B]" marker in a string is replaced by A, B or "A(B)", depending on the character
 * before it. The text between markers is copied through unchanged.
 */
using System;
using System.Text.RegularExpressions;

public sealed class PostPositionProcessor
{
	private static uint _startHangulPoint = 44032u;
	private static uint _endHangulPoint   = 55203u;
	/// <summary>
	/// The pattern matches a literal backslash, "p" and a bracketed body; the lazy group stops at
	/// the first closing bracket.
	/// </summary>
	private static Regex re = new Regex(@"\\p\[(.+?)\]");

	public static string StartProcess(string srcString)
	{
		MatchCollection mc = re.Matches(srcString);

		if (mc.Count > 0)
		{
			string[] splititems = null;
			string s = string.Empty;
			string pattern = string.Empty;
			int index = 0;
			int startIdx = 0;
			uint unicode = 0;
			bool hasBatchim     = false;
			bool isAlphabetChar = false;
			bool isNumberChar   = false;

			System.Text.StringBuilder sb = new System.Text.StringBuilder(); 

			for(int i = 0; i < mc.Count; i++)
			{
				// The body is split on '/', so it needs at least two parts, or reading
				// splititems[1] throws.
				splititems = mc[i].Groups[1].Value.Split('/');
				startIdx = mc[i].Index + 1;
				pattern = splititems[1];

				// The scan moves back from the character just before the backslash. It stops at
				// the first Hangul syllable, Latin letter or digit, or when it reaches the end of
				// the previous marker.
				do
				{
					--startIdx;
					unicode =  Char.ToLower(srcString[startIdx]);

					// The range 44032–55203 is the Unicode Hangul syllables block.
					hasBatchim     = ( unicode >= _startHangulPoint  && unicode <= _endHangulPoint );
					isAlphabetChar = ( unicode > 96 && unicode < 123 );
					isNumberChar   = ( unicode > 47 && unicode < 58 );

				} while (!hasBatchim && !isAlphabetChar && !isNumberChar && startIdx > index);

				if (hasBatchim)
				{
					// Syllables are laid out in runs of 28, and offset 0 in a run has no final
					// consonant. For U+AC00, (44032 − 44032) % 28 = 0, so B is chosen; for U+AC01
					// the result is 1, so A is chosen.
					uint x = (unicode - _startHangulPoint) % 28;
					pattern = x==0 ? splititems[1]: splititems[0];
				}
				else if (isNumberChar)
				{
					// A last digit of 2, 4, 5 or 9 picks B; any other digit picks A.
					switch (unicode - 48)
					{
					case 2:
					case 4:
					case 5:
					case 9:
						s = splititems[1];
						break;
					default:
						s = splititems[0];
						break;
					}
					pattern = s;
				}
				else
				{
					// Latin letters and runs with no qualifying character end up here and keep
					// both forms, as in "A(B)".
					pattern = string.Format ("{0}({1})",  splititems[0], splititems[1]);
				}

				// The match begins at the backslash, so the text before its index is kept whole.
				s = srcString.Substring(index, mc[i].Index - index);
				s += pattern;
				sb.Append(s);
				// The next copy starts just past the closing bracket of this marker.
				index = mc[i].Index + mc[i].Value.Length;
			}
			// The text after the last marker is appended once the loop ends.
			s = srcString.Substring(index, srcString.Length-index);
			sb.Append(s);
			return sb.ToString ();
		}
		else
		{
			return srcString;
		}
	}
}
