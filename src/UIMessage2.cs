/*
 * Script on the two-button dialog prefab: its six fields must be wired before Start, which hooks
 * both buttons to Common.MessageBox2 and copies its texts once, so MessageBox2.Show must set them
 * before the dialog's first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessage2 : MonoBehaviour
{
    public Text Title;
    public Text Content;
    public Button Sure;
    public Text SureText;
    public Button Cancle;
    public Text CancleText;
    /// <summary>
    /// Copies the texts from Common.MessageBox2 once at Start, like UIMessage.
    /// </summary>
    void Start()
    {
        Sure.onClick.AddListener(Common.MessageBox2.Sure);
        Cancle.onClick.AddListener(Common.MessageBox2.Cancle);
        Title.text = Common.MessageBox2.TitleStr;
        Content.text = Common.MessageBox2.ContentStr;
        SureText.text = Common.MessageBox2.SureStr;
        CancleText.text = Common.MessageBox2.CancleStr;
    }
}
