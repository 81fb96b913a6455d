/*
 * Turns a toggle into the easy-mode selector: when it is on, the shared mode becomes 0 and the
 * best easy score from PlayerPrefs key "score_best" is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterChooseToggleEasy : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Applies the toggle's starting state once, since the listener only reacts to later
        // changes.
        OnValueChanged(GetComponent<Toggle>().isOn);

    }

    void OnValueChanged(bool value)
    {
        if (value)
        {
            Debug.Log("easy mode");
            MyPublic.PublicValue.mode = 0;


            Text bestscore = GameObject.Find("Canvas/Image/bestscore").GetComponent<Text>();
            MyPublic.PublicValue.score_best = PlayerPrefs.GetInt("score_best");
            bestscore.text = string.Format(" 最高分\n   {0}", MyPublic.PublicValue.score_best);
        }
    }
}
