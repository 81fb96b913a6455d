/*
 * Fills a message panel from the static strings of Common.MessageBox when it starts, and wires its
 * Sure button to Common.MessageBox.Sure.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessage : MonoBehaviour
{
    public Text Title;
    public Text Content;
    public Button Sure;
    public Text SureText;

    public Text CancleText;
    void Start()
    {
        Sure.onClick.AddListener(Common.MessageBox.Sure);
        Title.text = Common.MessageBox.TitleStr;
        Content.text = Common.MessageBox.ContentStr;
        SureText.text = Common.MessageBox.SureStr;
      
    }

   
}
