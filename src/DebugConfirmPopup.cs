/*
 * Immediate-mode popup that, while active is true, asks whether to reset player data; Yes calls
 * PlayerScore.Instance.ResetToDefaultLevel, and both buttons clear active so nothing is drawn from
 * the next OnGUI pass.
 */
using UnityEngine;

public class DebugConfirmPopup : MonoBehaviour
{
    public GUISkin gs;
    public bool active = false;
    public Vector2 windowSize = new Vector2(300.0f, 300.0f);
    /// <summary>
    /// These styles are static, so all instances share them and each Awake reassigns the same
    /// objects.
    /// </summary>
    private static GUIStyle labelStyle = new GUIStyle();
    private static GUIStyle backgroundStyle = new GUIStyle();
    private static string message = "Reset Player Data?";

    private void Awake()
    {
        labelStyle.normal.textColor = Color.white;
        Texture2D background = new Texture2D((int)this.windowSize.x, (int)this.windowSize.y);
        background.name = "DebugConfirmPopup_BG";
        backgroundStyle.normal.background = background;
        backgroundStyle.normal.textColor = Color.black;
    }

    private void OnGUI()
    {
        GUI.skin = this.gs;
        if (!this.active)
        {
            return;
        }
        // The area starts a third of the way across and down the screen; with the default 300 by
        // 300 windowSize it is 180 wide and 240 tall.
        GUILayout.BeginArea(new Rect(Screen.width * 0.333f, Screen.height * 0.333f, this.windowSize.x * 0.6f, this.windowSize.y * 0.8f));
        GUI.color = Color.white;
        GUILayout.BeginHorizontal(DebugConfirmPopup.backgroundStyle);
        GUILayout.Label("Do you want to reset Player Data?");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(DebugConfirmPopup.backgroundStyle);
        GUI.color = Color.white;
        if (GUILayout.Button("Yes", GUILayout.Height(44f)))
        {
            PlayerScore.Instance.ResetToDefaultLevel();
            this.active = false;
        }
        if (GUILayout.Button("No", GUILayout.Height(44f)))
        {
            this.active = false;
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
