/*
 * Shows one card's state through the Image on its own object: InitCard stores the ID and the back,
 * front and success sprites, then shows the back. Each later call swaps the Image sprite to one of
 * the three, looking the Image up every time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 卡片
/// </summary>
public class Card : MonoBehaviour
{
    /// <summary>
    /// 顺序编号，0表示无需点击的卡
    /// </summary>
    public int ID;
    public Button cardBtn;

    private Sprite FrontSprite;
    private Sprite BackSprite;
    private Sprite SuccessSprite;

    //初始化卡片，显示背面
    public void InitCard(int id, Sprite front, Sprite back, Sprite success)
    {
        ID = id;
        FrontSprite = front;
        BackSprite = back;
        SuccessSprite = success;
        SetRecover();
    }

    //恢复背面
    public void SetRecover()
    {
        GetComponent<Image>().sprite = BackSprite;
    }

    //显示成功图片
    public void SetSuccess()
    {
        GetComponent<Image>().sprite = SuccessSprite;
    }

    //翻牌到正面
    public void SetFanPai()
    {
        GetComponent<Image>().sprite = FrontSprite;
    }
}
