/*
 * Swaps a UI Text's font, size and line spacing to match the current language. Awake reads the
 * language from Global once it is initialized, otherwise from Utils.GetLanguage, and picks that
 * language's inspector-set font type and offsets; any unlisted language uses the default set. The
 * font type is resolved through a static per-font cache that is filled lazily from Resources, so
 * every instance shares one loaded Font per type. The size is rescaled by the ratio of per-font
 * size rates before the font is replaced, because the current font's name is how the old rate is
 * found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Text ) )]
public class TextFontChanger : MonoBehaviour
{
	/// <summary>
	/// Filled by Reset from the required Text; Awake and the gizmo both dereference it, so it must
	/// be set before either runs.
	/// </summary>
	public Text text;

	[Header( "Set font by language" )]
	public FontTypes fontDefault;
	public FontTypes fontFrench;
	public FontTypes fontItalian;
	public FontTypes fontGerman;
	public FontTypes fontSpanish;
	/// <summary>
	/// Korean, Japanese and both Chinese fields start on their own fonts; every other language gets
	/// Bombardier, the enum's first value, unless changed in the inspector.
	/// </summary>
	public FontTypes fontKorean = FontTypes.MoeumT_R;
	public FontTypes fontJapen = FontTypes.GenEi_Gothic_N;
	public FontTypes fontPortuguese;
	public FontTypes fontChineseTraditional = FontTypes.GenEi_Gothic_N;
	public FontTypes fontChinese = FontTypes.Sharp_chinese;

	[Header( "Set font size off set")]
	public int sizeOffSet_Default;
	public int sizeOffSet_Korean;
	public int sizeOffSet_Japanese;
	public int sizeOffSet_French;
	public int sizeOffSet_Italian;
	public int sizeOffSet_German;
	public int sizeOffSet_Spanish;
	public int sizeOffSet_Portuguese;
	public int sizeOffSet_ChineseTraditional;
	public int sizeOffSet_Chinese;

	[Header( "Set line Spacing off set")]
	public float lineSpacingOffSet_Default;
	public float lineSpacingOffSet_Korean;
	public float lineSpacingOffSet_Japanese;
	public float lineSpacingOffSet_French;
	public float lineSpacingOffSet_Italian;
	public float lineSpacingOffSet_German;
	public float lineSpacingOffSet_Spanish;
	public float lineSpacingOffSet_Portuguese;
	public float lineSpacingOffSet_ChineseTraditional;
	public float lineSpacingOffSet_Chinese;

	const string k_FontPath = "Fonts/";

	#region font name

	/// <summary>
	/// These must match the Font asset names, since SetNewTextSizeRate identifies the current font
	/// by comparing text.font.name with them.
	/// </summary>
	public const string k_FontName_Bombardier = "BOMBARD_";
	public const string k_FontName_MoeumT_R = "HMFMMUEX";
	public const string k_FontName_Hard_Grunge = "Hard Grunge";
	public const string k_FontName_Hunter = "HUNTER__";
	public const string k_FontName_HeadLineR = "HeadlineR";
	public const string k_FontName_GenEi_Gothic_N = "GenEiGothicN-U-KL";
	public const string k_FontName_Sharp_chinese = "Sharp_chinese";

	#endregion font name

	/// <summary>
	/// Static, so the cache is shared by every instance; a field that Resources.Load left null is
	/// tried again on the next request.
	/// </summary>
	static Font m_Font_Bombardier;
	static Font m_Font_MoeumT_R;
	static Font m_Font_Hard_Grunge;
	static Font m_Font_Hunter;
	static Font m_Font_HeadLineR;
	static Font m_Font_GenEi_Gothic_N;
	static Font m_Font_Sharp_chinese;

	/// <summary>
	/// Relative visual size of each font, with Bombardier as the reference at 1; a size is
	/// converted by the ratio of two of these.
	/// </summary>
	private const float BombardierTextSizeRate = 1f;
	private const float MoeumT_RTextSizeRate = 0.87f;
	private const float Hard_GrungeTextSizeRate = 0.73f;
	private const float HunterTextSizeRate = 0.53f;
	private const float HeadLineRTextSizeRate = 0.61f;
	private const float GenEi_Gothic_NTextSizeRate = 0.75f;
	private const float Sharp_chinesetTextSizeRate = 0.64f;

	public void OnDrawGizmosSelected()
	{
		// The box uses the x axis of lossyScale for both sides and falls back to 50 for a zero or
		// negative side, so stretched rects still show.
		Vector2 objSize = text.rectTransform.sizeDelta;
		Vector3 screenSize = objSize * text.rectTransform.lossyScale.x;
		if ( screenSize.x <= 0 ) screenSize.x = 50;
		if ( screenSize.y <= 0 ) screenSize.y = 50;
		Vector2 rectTransformCenter = new Vector2();
		// Shifts from the pivot to the rect centre: pivot (0,1) with size (100,40) puts the centre
		// 50 right of and 20 below the transform position.
		rectTransformCenter.x = transform.position.x + ( 0.5f - text.rectTransform.pivot.x) * screenSize.x;
		rectTransformCenter.y = transform.position.y + ( 0.5f - text.rectTransform.pivot.y) * screenSize.y;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube( rectTransformCenter, screenSize );
	}
	

	public void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset, so the font is
		// applied there straight away.
		text = GetComponent<Text>();
		Awake();
	}

	void Awake()
	{
		FontTypes newFontType;
		int newFontSizeOffSet = 0;
		float newLineSpacingOffSet = 0;
		// Until Global is initialized its language is not used, and Utils.GetLanguage supplies it
		// instead.
		var language = Global.Instance.isInitialized ? Global.Instance.language : Utils.GetLanguage();

		switch ( language )
		{

		//──────────────────────────────────────────────────────
		case SystemLanguage.French:
			newFontType = fontFrench;
			newFontSizeOffSet = sizeOffSet_French;
			newLineSpacingOffSet = lineSpacingOffSet_French;
			break;

		//──────────────────────────────────────────────────────
		case SystemLanguage.German:
			newFontType = fontGerman;
			newFontSizeOffSet = sizeOffSet_German;
			newLineSpacingOffSet = lineSpacingOffSet_German;
			break;

		//──────────────────────────────────────────────────────
		case SystemLanguage.Korean:
			newFontType = fontKorean;
			newFontSizeOffSet = sizeOffSet_Korean;
			newLineSpacingOffSet = lineSpacingOffSet_Korean;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.Japanese:
			newFontType = fontJapen;
			newFontSizeOffSet = sizeOffSet_Japanese;
			newLineSpacingOffSet = lineSpacingOffSet_Japanese;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.Italian:
			newFontType = fontItalian;
			newFontSizeOffSet = sizeOffSet_Italian;
			newLineSpacingOffSet = lineSpacingOffSet_Italian;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.Spanish:
			newFontType = fontSpanish;
			newFontSizeOffSet = sizeOffSet_Spanish;
			newLineSpacingOffSet = lineSpacingOffSet_Spanish;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.Portuguese:
			newFontType = fontPortuguese;
			newFontSizeOffSet = sizeOffSet_Portuguese;
			newLineSpacingOffSet = lineSpacingOffSet_Portuguese;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.ChineseTraditional:
			newFontType = fontChineseTraditional;
			newFontSizeOffSet = sizeOffSet_ChineseTraditional;
			newLineSpacingOffSet = lineSpacingOffSet_ChineseTraditional;
			break;
			
		//──────────────────────────────────────────────────────
		case SystemLanguage.Chinese:
			newFontType = fontChinese;
			newFontSizeOffSet = sizeOffSet_Chinese;
			newLineSpacingOffSet = lineSpacingOffSet_Chinese;
			break;
			
		// default to English fonts
		default:
			newFontType = fontDefault;
			newFontSizeOffSet = sizeOffSet_Default;
			newLineSpacingOffSet = lineSpacingOffSet_Default;
			break;
		}

		Font newFont = GetFont( newFontType );
		
		// The size is computed while text.font is still the old font, so this must stay before the
		// font assignment below; best-fit text keeps its size because Unity sizes it itself.
		if( !text.resizeTextForBestFit )
		{
			text.fontSize = SetNewTextSizeRate( newFontType ) + newFontSizeOffSet;
		}

		if ( newLineSpacingOffSet != 0 )
		{
			text.lineSpacing += newLineSpacingOffSet;
		}
		
		if( newFont != text.font )
		{
			text.font = newFont;
		}
	}


	/// <summary>
	/// Returns the current fontSize times newRate over oldRate, rounded. A size 40 Text in
	/// Bombardier (1) switching to MoeumT_R (0.87) gives 40 × 0.87 = 34.8, rounded to 35. If the
	/// font is unchanged the ratio is 1 and the size stays, so only the offset then applies.
	/// </summary>
	int SetNewTextSizeRate( FontTypes newFontType)
	{
		var newRate = 1f;
		switch ( newFontType)
		{
			case FontTypes.Bombardier : newRate = BombardierTextSizeRate; break;
			case FontTypes.MoeumT_R : newRate = MoeumT_RTextSizeRate; break;
			case FontTypes.Hard_Grunge : newRate = Hard_GrungeTextSizeRate; break;
			case FontTypes.Hunter : newRate = HunterTextSizeRate; break;
			case FontTypes.HeadlineR : newRate = HeadLineRTextSizeRate; break;
			case FontTypes.GenEi_Gothic_N:  newRate = GenEi_Gothic_NTextSizeRate; break;
			case FontTypes.Sharp_chinese:   newRate = Sharp_chinesetTextSizeRate; break;
		}

		// A current font whose name matches none of the constants counts as rate 1, the same as
		// Bombardier.
		var oldFont = 1f;
		var fontName = text.font.name;
		switch ( fontName)
		{
			case k_FontName_Bombardier : oldFont = BombardierTextSizeRate; break;
			case k_FontName_MoeumT_R : oldFont = MoeumT_RTextSizeRate; break;
			case k_FontName_Hard_Grunge : oldFont = Hard_GrungeTextSizeRate; break;
			case k_FontName_Hunter : oldFont = HunterTextSizeRate; break;
			case k_FontName_HeadLineR : oldFont = HeadLineRTextSizeRate; break;
			case k_FontName_GenEi_Gothic_N:  oldFont = GenEi_Gothic_NTextSizeRate; break;
			case k_FontName_Sharp_chinese:   oldFont = Sharp_chinesetTextSizeRate; break;
		}

		return Mathf.RoundToInt( text.fontSize * ( newRate / oldFont));
	}


	/// <summary>
	/// The default case returns null for a value outside the enum.
	/// </summary>
	static Font GetFont( FontTypes fontType )
	{
		switch ( fontType )
		{
			case FontTypes.Bombardier :
				if( m_Font_Bombardier == null ) m_Font_Bombardier = LoadFont( k_FontName_Bombardier );
				return m_Font_Bombardier; 
			case FontTypes.MoeumT_R :
				if( m_Font_MoeumT_R == null ) m_Font_MoeumT_R = LoadFont( k_FontName_MoeumT_R );
				return m_Font_MoeumT_R; 
			case FontTypes.Hard_Grunge :
				if( m_Font_Hard_Grunge == null ) m_Font_Hard_Grunge = LoadFont( k_FontName_Hard_Grunge );
				return m_Font_Hard_Grunge; 
			case FontTypes.Hunter :
				if( m_Font_Hunter == null ) m_Font_Hunter= LoadFont( k_FontName_Hunter );
				return m_Font_Hunter;
			case FontTypes.HeadlineR :
				if( m_Font_HeadLineR == null ) m_Font_HeadLineR = LoadFont( k_FontName_HeadLineR );
				return m_Font_HeadLineR;
			case FontTypes.GenEi_Gothic_N :
				if( m_Font_GenEi_Gothic_N == null ) m_Font_GenEi_Gothic_N = LoadFont( k_FontName_GenEi_Gothic_N );
				return m_Font_GenEi_Gothic_N;
			case FontTypes.Sharp_chinese :
				if( m_Font_Sharp_chinese == null ) m_Font_Sharp_chinese = LoadFont( k_FontName_Sharp_chinese );
				return m_Font_Sharp_chinese;
			default:
				return null;
		}
	}

	public enum FontTypes {
		Bombardier = 0, 
		MoeumT_R = 1, 
		Hard_Grunge = 2, 
		Hunter = 3,
		HeadlineR = 4,
		GenEi_Gothic_N = 5,
		Sharp_chinese = 6,
	}

	static Font LoadFont( string name )
	{
		// Resources.Load returns null when no Font exists at the path.
		return Resources.Load<Font>(k_FontPath + name);
	}
}
