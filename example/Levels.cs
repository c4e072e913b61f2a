using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Makes each level's objects as its scene would: a level is a list of objects, each
/// "name[!][@WxH][:Component...]" with its children in "( )"; "!" starts it inactive, "@" sets its
/// size, "~" stands for a space in a name. Public fields of the game's scripts are filled as the
/// scene fills them: an object of the field's name (the script's own children first), a blank
/// texture of that name, or the level's only component of that type.
/// </summary>
public static class Levels
{
    static string boxes => string.Concat(Enumerable.Range(1, 4).Select(i =>
        $"Box{i}:Button Box{i}Close Box{i}Open Box{i}SealedClose Box{i}SealedOpen Ghost{i}:RawImage "));

    static string frames => string.Concat(Enumerable.Range(1, 4).Select(i => $"Frame{i}Image:RawImage Frame{i}Button:Button "));

    static string targets => string.Concat(new[] { "ghost_Shadow", "soldier_0514", "school_worker14", "Girl_Ghost" }.Select((ghost, i) =>
        $"AR-0{i + 1}:TrackableBehaviour:CustomTrackableEventHandler{(i == 1 ? ":SmokeTrackableEventHandler" : "")}" +
        $"( {ghost}:Renderer:Collider:Animation {(i == 1 ? "pPlane10:Renderer pPlane11:Renderer pPlane10~1:Renderer pPlane11~1:Renderer pPlane10~2:Renderer pPlane11~2:Renderer soldier_motion:Animation" : "")} ) "));

    static readonly Dictionary<string, string> pages = new Dictionary<string, string>
    {
        ["MainPage"] = "textview:Text StartButton:Button StartButtonEng:Button Title TitleEng Desc DescEng DescEng2 RuleImage RuleImageEng",
        ["TutorPage"] = "HowToPlay HowToPlayEng BeginButton:Button BeginButtonEng:Button dot1:RawImage dot2:RawImage dot3:RawImage dot4:RawImage " +
            "tutorSlidePanel:Animator( Tutor1 Tutor1Eng Tutor2 Tutor2Eng Tutor3 Tutor3Eng Tutor4 Tutor4Eng )",
        ["ScanPage"] = "box:RawImage countImage:RawImage movie:RawImage GhostBoxButton:Button CatchText:RawImage CatchTextEng:RawImage spell:Button aim aim_found",
        ["BoxPage"] = "Title TitleEng UploadButton:Button UploadButtonEng:Button back_button:Button " + boxes +
            "error_image!( ErrorCloseButton:Button error_area1( Error1 Error1Eng ) error_area2( Error2 Error2Eng ) )",
        ["PhotoPage"] = "Title TitleEng Notice NoticeEng planeContainer( camPlane@1080x1920:RawImage ) frame@900x1200:RawImage " +
            "capture_button:Button switch_button:Button " + frames,
        ["SharePage"] = "captured_image:RawImage ContinueButton:Button BackButton:Button FBButton:Button WhatsappButton:Button SinaButton:Button " +
            "Saved SavedEng ContinueImage ContinueImageEng BackImage BackImageEng Share ShareEng",
        ["HistoryPage"] = "Title TitleEng Desc DescEng RuleImage RuleImageEng",
    };

    static readonly Dictionary<string, string> extras = new Dictionary<string, string>
    {
        ["ScanPage"] = "Focus:Focus " + targets,
        ["TutorPage"] = "TutorSlide:TutorSlideScript",
    };

    const string sideMenu = "SideMenu:SideMenuScript( SidemenuButton:Button CloseArea:Button SideMenuPanel:Animator( " +
        "MainPage:Button( MainText MainTextEng ) HistoryPage:Button( HistoryText HistoryTextEng ) ScanPage:Button( ScanText ScanTextEng ) " +
        "TutorPage:Button( TutorText TutorTextEng ) BoxPage:Button( BoxText BoxTextEng ) PhotoPage:Button( PhotoText PhotoTextEng ) " +
        "LangPage:Button( LangText LangTextEng ) RuleButton:Button ) " +
        "rulePopup( ruleScrollRect ruleScrollRectEng close_rule_popup_button:Button ) fade_loading!:RawImage ) " +
        "GA:GAPageSript:GoogleAnalyticsV3 LoadingAnimation:LoadingAnimation( loading!( movie:RawImage ) )";

    static readonly Dictionary<string, Type> types = new[] { typeof(GameObject).Assembly, typeof(Util).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToDictionary(t => t.Name);

    /// <summary>"StartPage", or "4_" or "1920_" and a page name.</summary>
    public static void Build(string level)
    {
        if (level == "StartPage")
        {
            Make("StartPage:StartPage");
            return;
        }
        string page = level.Substring(level.IndexOf('_') + 1);
        Dictionary<string, GameObject> made = Make($"Canvas:{page}( {pages[page]} ) {sideMenu} {extras.GetValueOrDefault(page)}");
        SideMenuScript menu = made["SideMenu"].GetComponent<SideMenuScript>();
        made["RuleButton"].GetComponent<Button>().onClick.AddListener(() => menu.pageButtonOnClick("RulePage"));
    }

    static Dictionary<string, GameObject> Make(string spec)
    {
        Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
        Stack<Transform> parents = new Stack<Transform>();
        GameObject last = null;
        foreach (string token in spec.Replace("(", " ( ").Replace(")", " ) ").Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (token == "(") { parents.Push(last.transform); continue; }
            if (token == ")") { parents.Pop(); continue; }
            string[] parts = token.Split(':');
            string[] sized = parts[0].Split('@');
            string name = sized[0].TrimEnd('!').Replace('~', ' ');
            last = made[name] = new GameObject(name);
            last.transform.SetParent(parents.Count > 0 ? parents.Peek() : null);
            if (sized.Length > 1)
            {
                int[] size = sized[1].Split('x').Select(int.Parse).ToArray();
                last.GetComponent<RectTransform>().sizeDelta = new Vector2(size[0], size[1]);
            }
            foreach (string type in parts.Skip(1))
            {
                Component c = last.AddComponent(types[type]);
                if (c is RawImage image) image.texture = new Texture2D(1, 1) { name = name };
                if (c is TrackableBehaviour target) target.TrackableName = name;
            }
            if (sized[0].EndsWith("!")) last.SetActive(false);
        }
        foreach (MonoBehaviour script in made.Values.Where(o => !o.transform.parent).SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>(true)))
            if (script.GetType().Assembly == typeof(Util).Assembly) Fill(script, made);
        return made;
    }

    static void Fill(MonoBehaviour script, Dictionary<string, GameObject> made)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(script) != null) continue;
            GameObject named = script.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == field.Name)?.gameObject
                ?? made.GetValueOrDefault(field.Name);
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, named);
            else if (typeof(Texture).IsAssignableFrom(field.FieldType))
                field.SetValue(script, new Texture2D(1, 1) { name = field.Name });
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(script, named?.GetComponent(field.FieldType) ?? made.Values.Select(o => o.GetComponent(field.FieldType)).FirstOrDefault(c => c));
        }
    }
}
