/*
 * Builds Unity IMGUI GUIStyle objects and on-screen label rectangles sized from Util.ratio, with
 * smaller fonts on the branch where Util.isIpad() returns true. Each style getter allocates a
 * fresh GUIStyle on every call, stores it in the matching static field and returns it. The field
 * therefore holds the style from the most recent call, while earlier callers keep their own
 * instance. initBlessLabelRect fills the shared image and label geometry from the Screen size, and
 * it must run before anything reads those static Rects, which otherwise stay zero.
 */
using UnityEngine;

public class StyleUtil : MonoBehaviour {

	/// <summary>
	/// Each static style is replaced whenever its getter runs; getNormalTextStyle and
	/// getNormalTextStyleWithRichtext both write normal_text_style.
	/// </summary>
	public static GUIStyle small_text_style;
	public static GUIStyle normal_text_style;
	public static GUIStyle large_text_style;

	public static GUIStyle button_style;
	public static GUIStyle input_style;
	public static GUIStyle join_label_style;

	public static GUIStyle share_bless_style;
	public static GUIStyle combine_bless_style;
	public static GUIStyle form_label_style;
	public static GUIStyle text_button_style;

	/// <summary>
	/// Screen-pixel label boxes, set only by initBlessLabelRect and placed inside the image box
	/// held in image_left, image_top, image_width and image_height.
	/// </summary>
	public static Rect bless_label_0_rect;
	public static Rect bless_label_1_rect;
	public static Rect bless_label_2_rect;
	public static Rect bless_label_3_rect;

	/// <summary>
	/// Plain float copies of the four label widths taken by initBlessLabelRect; they keep those
	/// values even if a Rect field is later replaced.
	/// </summary>
	public static float bless_label_0_width_for_combine;
	public static float bless_label_1_width_for_combine;
	public static float bless_label_2_width_for_combine;
	public static float bless_label_3_width_for_combine;

	public static float image_left;
	public static float image_top;
	public static float image_width;
	public static float image_height;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static GUIStyle getSmallTextStyle(TextAnchor alignment, bool wordwrap, Color color){
		small_text_style = new GUIStyle ();
		small_text_style.normal.textColor = color;
		// The font size is the base size times Util.ratio, and the int cast truncates it toward
		// zero: a ratio of 0.75 gives 30, or 24 on the iPad branch.
		small_text_style.fontSize = (int)(40*Util.ratio);
		if (Util.isIpad()) {
			small_text_style.fontSize = (int)(32*Util.ratio);
		}
		small_text_style.alignment = alignment;
		// With wordwrap false, wordWrap and clipping keep the values a new GUIStyle starts with.
		if (wordwrap) {
			small_text_style.wordWrap = true;
			small_text_style.clipping = TextClipping.Clip;
		}
		

		return small_text_style;
	}

	public static GUIStyle getNormalTextStyle(TextAnchor alignment, bool wordwrap){
		normal_text_style = new GUIStyle ();
		normal_text_style.normal.textColor = Color.white;
		normal_text_style.fontSize = (int)(50*Util.ratio);
		if (Util.isIpad()) {
			normal_text_style.fontSize = (int)(40*Util.ratio);
		}
		normal_text_style.alignment = alignment;
		if (wordwrap) {
			normal_text_style.wordWrap = true;
			normal_text_style.clipping = TextClipping.Clip;
		}
		
		return normal_text_style;
	}


	/// <summary>
	/// This matches getNormalTextStyle but adds richText, so tags in the label text are rendered.
	/// It has no iPad branch, so the size is 50 times Util.ratio everywhere.
	/// </summary>
	public static GUIStyle getNormalTextStyleWithRichtext(TextAnchor alignment, bool wordwrap){
		normal_text_style = new GUIStyle ();
		normal_text_style.normal.textColor = Color.white;
		normal_text_style.fontSize = (int)(50*Util.ratio);
		normal_text_style.alignment = alignment;
		normal_text_style.richText = true;
		if (wordwrap) {
			normal_text_style.wordWrap = true;
			normal_text_style.clipping = TextClipping.Clip;
		}
		
		return normal_text_style;
	}

	public static GUIStyle getLargeTextStyle(TextAnchor alignment, bool wordwrap){
		large_text_style = new GUIStyle ();
		large_text_style.normal.textColor = Color.white;
		large_text_style.fontSize = (int)(60*Util.ratio);
		large_text_style.alignment = alignment;
		if (wordwrap) {
			large_text_style.wordWrap = true;
			large_text_style.clipping = TextClipping.Clip;
		}
		
		return large_text_style;
	}

	public static GUIStyle getButtonStyle(){
		button_style = new GUIStyle ();
		// Resources.Load returns null when nothing exists at the path, and the as-cast yields null
		// for a non-texture asset; either way the button gets no background.
		button_style.normal.background = Resources.Load ("Materials/transparent") as Texture2D;

		return button_style;
	}

	public static GUIStyle getInputStyle(){
		// This reads GUI.skin, which Unity allows only inside OnGUI, so the getter must be called
		// there; the copy keeps the skin's text-field look.
		input_style = new GUIStyle (GUI.skin.textField);
		input_style.fontSize = (int)(50*Util.ratio);

		return input_style;
	}

	public static GUIStyle getTextButtonStyle(){
		text_button_style = new GUIStyle ();
		text_button_style.normal.textColor = Color.white;
		text_button_style.alignment = TextAnchor.MiddleCenter;
		text_button_style.fontSize = (int)(40* Util.ratio);
		
		return text_button_style;
	}

	public static GUIStyle getShareBlessStyle(){
		share_bless_style = new GUIStyle();
		share_bless_style.normal.textColor = Color.white;
		share_bless_style.alignment = TextAnchor.MiddleCenter;
		share_bless_style.richText = true;
		share_bless_style.wordWrap = true;
		share_bless_style.clipping = TextClipping.Clip;
		share_bless_style.fontSize = (int)(36*Util.ratio);
		if (Util.isIpad()) {
			share_bless_style.fontSize = (int)(30*Util.ratio);
		}

		return share_bless_style;
	}

	public static GUIStyle getCombineBlessStyle(float share_text_width, float combine_text_width){
		combine_bless_style = new GUIStyle();
		combine_bless_style.normal.textColor = Color.white;
		combine_bless_style.alignment = TextAnchor.MiddleCenter;
		combine_bless_style.richText = true;
		combine_bless_style.wordWrap = true;
		combine_bless_style.clipping = TextClipping.Clip;
		// The share style's base size is scaled by combine_text_width / share_text_width. For
		// example, widths 400 and 300 give a factor of 0.75, so with Util.ratio 1 the size is 27,
		// or 22 on the iPad branch (22.5 truncated). share_text_width must be nonzero.
		combine_bless_style.fontSize = (int)(36*Util.ratio * (combine_text_width / share_text_width));
		if (Util.isIpad()) {
			combine_bless_style.fontSize = (int)(30*Util.ratio * (combine_text_width / share_text_width));
		}

		return combine_bless_style;
	}

	public static GUIStyle getFormLabelTextStyle(){
		form_label_style = new GUIStyle ();
		form_label_style.normal.textColor = Color.white;
		form_label_style.alignment = TextAnchor.MiddleLeft;
		form_label_style.richText = true;
		form_label_style.fontSize = (int)(50*Util.ratio);
		if (Util.isIpad()) {
			form_label_style.fontSize = (int)(45*Util.ratio);
		}
		// Only right padding is set, keeping left-aligned text 15 times Util.ratio pixels off the
		// rect's right edge.
		form_label_style.padding = new RectOffset (0, (int)(15*Util.ratio), 0, 0);
		
		return form_label_style;
	}

	public static GUIStyle getJoinLabelTextStyle(){
		join_label_style = new GUIStyle ();
		join_label_style.alignment = TextAnchor.UpperCenter;
		join_label_style.normal.textColor = Color.white;
		join_label_style.wordWrap = true;
		join_label_style.clipping = TextClipping.Clip;
		// Equal left and right padding narrows the width the text wraps within.
		join_label_style.padding = new RectOffset ((int)(15*Util.ratio), (int)(15*Util.ratio), 0, 0);
		join_label_style.fontSize = (int)(45*Util.ratio);
		if (Util.isIpad()) {
			join_label_style.fontSize = (int)(40*Util.ratio);
		}
		
		return join_label_style;
	}

	/// <summary>
	/// Unlike the parameterless overload, this one builds the look from the given skin's button
	/// states and does not store the result in text_button_style.
	/// </summary>
	public static GUIStyle getTextButtonStyle(GUISkin skin){
		GUIStyle style = new GUIStyle();
		style.normal = skin.button.normal;
		style.hover = skin.button.hover;
		style.active = skin.button.active;
		style.focused = skin.button.focused;
		style.onNormal = skin.button.onNormal;
		style.onHover = skin.button.onHover;
		style.onActive = skin.button.onActive;
		style.fontSize = (int)(45*Util.ratio);
		if (Util.isIpad()) {
			style.fontSize = (int)(40*Util.ratio);
		}
		style.alignment = TextAnchor.MiddleCenter;

		return style;
	}

	/// <summary>
	/// Each label's top is the image bottom minus a fraction of the image height. For example, on
	/// the non-iPad branch with a 1000 by 2000 screen, the box is left 213, top 56, width 575 and
	/// height 1080, so label 0 is at x 328, y 963.2, width 345, height 129.6. Screen is read once,
	/// so call this again after a resize.
	/// </summary>
	public static void initBlessLabelRect(){
		if (Util.isIpad()) {
			image_left = Screen.width * 0.29f;
			image_top = Screen.height * 0.067f;
			image_width = Screen.width*0.4f;
			image_height = Screen.height*0.506f;
			bless_label_0_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.133f, image_width*0.6f, image_height*0.13f);
			bless_label_1_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.15f, image_width*0.6f, image_height*0.13f);
			bless_label_2_rect = new Rect (image_left + image_width*0.3f, image_top + image_height - image_height * 0.2175f, image_width*0.45f, image_height*0.135f);
			bless_label_3_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.203f, image_width*0.6f, image_height*0.138f);
		} else {
			image_left = Screen.width * 0.213f;
			image_top = Screen.height * 0.028f;
			image_width = Screen.width*0.575f;
			image_height = Screen.height*0.54f;
			bless_label_0_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.16f, image_width*0.6f, image_height*0.12f);
			bless_label_1_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.16f, image_width*0.6f, image_height*0.12f);
			bless_label_2_rect = new Rect (image_left + image_width*0.3f, image_top + image_height - image_height * 0.22f, image_width*0.45f, image_height*0.13f);
			bless_label_3_rect = new Rect (image_left + image_width*0.2f, image_top + image_height - image_height * 0.21f, image_width*0.6f, image_height*0.13f);
		}

		bless_label_0_width_for_combine = bless_label_0_rect.width;
		bless_label_1_width_for_combine = bless_label_1_rect.width;
		bless_label_2_width_for_combine = bless_label_2_rect.width;
		bless_label_3_width_for_combine = bless_label_3_rect.width;
	}
}
