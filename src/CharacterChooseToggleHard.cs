/*
 * Turns a toggle into the hard-mode selector: when it is on, the shared mode becomes 1 and the
 * best hard score is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterChooseToggleHard : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Toggle>().onValueChanged.AddListener(OnValueChanged);
    }
    // Start is called before the first frame update
    void Start()
    {
        OnValueChanged(GetComponent<Toggle>().isOn);

    }

    void OnValueChanged(bool value)
    {
        if (value)
        {
            Debug.Log("hard mode");
            MyPublic.PublicValue.mode = 1;


            Text bestscore = GameObject.Find("Canvas/Image/bestscore").GetComponent<Text>();
            // Reads the same "score_best_hard" key that the hard game managers write.
            MyPublic.PublicValue.score_best_hard = PlayerPrefs.GetInt("score_best_hard");
            bestscore.text = string.Format(" 最高分\n   {0}", MyPublic.PublicValue.score_best_hard);
        }
    }
}
