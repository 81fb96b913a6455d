/*
 * Runs one level of the ordered-recall card game on a 36-card board, the last stage of the hard
 * run. Start places N numbered targets at random slots, where N is the shared winCardCouples,
 * previews them and enables clicks. CardOnClick accepts only the next ID in order and adds 50
 * points per match; a wrong click reveals the board and costs a life. Shared state in
 * MyPublic.PublicValue carries lives, run score, best score and level across reloads. Clearing the
 * final level returns to "home" instead of a further scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// 卡片游戏难度3管理器
/// </summary>

public class Card_GameManagerHard3 : MonoBehaviour
{
    /// <summary>
    /// 每一关得分
    /// </summary>
    private int score_curret = 0;


    /// <summary>
    /// 当前已完成匹配卡片数量
    /// </summary>
    private int curCardCouples = 0;
    /// <summary>
    /// 最大匹配卡片数量
    /// </summary>
    private int maxNum = 36;
    /// <summary>
         /// 是否可点击
         /// </summary>
    private bool canPlayerClick = true;

    /// <summary>
    /// BackSprite doubles as the success sprite of filler cards (ID 0), so they show no distinct
    /// face when revealed.
    /// </summary>
    public Sprite BackSprite;
    /// <summary>
    /// Target ID k takes SuccessSpritek for k from 1 to 18; IDs past 18 fall back to
    /// SuccessSprite1.
    /// </summary>
    public Sprite SuccessSprite1;
    public Sprite SuccessSprite2;
    public Sprite SuccessSprite3;
    public Sprite SuccessSprite4;
    public Sprite SuccessSprite5;
    public Sprite SuccessSprite6;
    public Sprite SuccessSprite7;
    public Sprite SuccessSprite8;
    public Sprite SuccessSprite9;
    public Sprite SuccessSprite10;
    public Sprite SuccessSprite11;
    public Sprite SuccessSprite12;
    public Sprite SuccessSprite13;
    public Sprite SuccessSprite14;
    public Sprite SuccessSprite15;
    public Sprite SuccessSprite16;
    public Sprite SuccessSprite17;
    public Sprite SuccessSprite18;
    public Sprite FrontSprite;

    /// <summary>
    /// Cloned maxNum times in Start; the prefab must hold a Card component with a cardBtn button.
    /// </summary>
    public GameObject CardPre;
    /// <summary>
    /// Parent transform for all card instances.
    /// </summary>
    public Transform CardsView;

    //保存卡牌对象的列表
    private List<GameObject> CardObjs;

    //保存随机卡对ID的列表
    private List<int> randomList;




    //显示分数生命关卡问号
    private static void showGameText()
    {
        // The HUD texts are located by their full path under Canvas on each call; moving or
        // renaming them breaks the update.
        GameObject LevelObj = GameObject.Find("Canvas/game_pic/game_text_bg/level");
        GameObject ScoreObj = GameObject.Find("Canvas/game_pic/game_text_bg/score");
        GameObject LifeObj = GameObject.Find("Canvas/game_pic/game_text_bg/life");
        // The level shown is winCardCouples, which also equals the number of targets placed by
        // Start.
        LevelObj.GetComponent<Text>().text = string.Format(" 关卡\n   {0}", MyPublic.PublicValue.winCardCouples);
        ScoreObj.GetComponent<Text>().text = string.Format(" 分数\n   {0}", MyPublic.PublicValue.score_sum_hard);
        LifeObj.GetComponent<Text>().text = string.Format(" 生命\n   {0}", MyPublic.PublicValue.life_remain);
    }

    //显示答案
    private void showResult()
    {
        // Filler cards with ID 0 are left untouched; only targets are flipped, in the preview and
        // after a miss.
        for (int i = 0; i < CardObjs.Count; i++)
        {
            Card card = CardObjs[i].GetComponent<Card>();
            if (card.ID != 0)
            {
                card.SetSuccess();
            }
        }
    }

    //显示起始界面
    private void showOrigin()
    {
        // Resets all cards through SetRecover, whether matched or not.
        for (int i = 0; i < CardObjs.Count; i++)
        {
            CardObjs[i].GetComponent<Card>().SetRecover();
        }
    }

    //随机出ResultCount个不同的随机数,取值范围为0到maxNum(不含),ResultCount随机出的个数
    private static List<int> GetRandom(int minNum, int maxNum, int ResultCount)
    {

        // Repeats a draw until it is new, so the list ends up with ResultCount distinct slots in
        // draw order. ResultCount must not exceed maxNum, or the loop never finds enough values.
        List<int> resultArray = new List<int>(); //随机出的数的列表 

        int tmpNum;
        while (resultArray.Count < ResultCount)  //当随机个数没达到预期时循环
        {
            // The int Random.Range excludes its upper bound, giving slots 0 to 35 here, all valid
            // CardObjs indices.
            tmpNum = UnityEngine.Random.Range(0, maxNum); //随机数
            if (!resultArray.Contains(tmpNum)) //如果这个数不是列表存在的取值时
            {
                resultArray.Add(tmpNum);  //把这个值添加到 列表中
            }
        }
        return resultArray;
    }

    //卡片点击回调
    private void CardOnClick(Card card)
    {
        // Clicks are ignored during the preview, after a miss and after a cleared level; the flag
        // turns true again only at the end of Start, after a reload.
        if (!canPlayerClick) return;
        // The accepted card is the one whose ID is matches so far plus one. Filler cards and
        // targets already found count as misses. Example: with 10 matched, only ID 11 is accepted.
        if (card.ID == curCardCouples + 1)  //如果当前点击的卡片数量等于记录到的成功匹配卡片数量 + 1，即真这张卡片就是想要的
        {
            card.SetSuccess();  //即可标记为成功
            curCardCouples++;  //同时成功匹配的个数+1

            // score_curret is the level's own tally for the message box and is zeroed after each
            // box; score_sum_hard is the whole run's total.
            score_curret += 50;
            MyPublic.PublicValue.score_sum_hard += 50;
            // The best score is raised and saved under PlayerPrefs key "score_best_hard" as soon
            // as the total passes it, so the record holds even if the level is then lost.
            if (MyPublic.PublicValue.score_best_hard < MyPublic.PublicValue.score_sum_hard)
            {
                MyPublic.PublicValue.score_best_hard = MyPublic.PublicValue.score_sum_hard;
                PlayerPrefs.SetInt("score_best_hard", MyPublic.PublicValue.score_best_hard);
            }

            showGameText();
        }
        else  //点错卡片 扣除生命
        {
            // On a miss, showResult reveals every target and SetFanPai turns up the card that was
            // clicked.
            canPlayerClick = false;  //禁止点击
            showResult();  //显示所有卡片的 背面和 正面   ID == 0 的除外(背景卡测试用)
            card.SetFanPai();  // 蒙板强制 翻牌 到正面
            Debug.Log("Failure......");

            // More than one life left means a replay: lives drop by one, for example 3 to 2, and
            // the same level reloads with a new random layout.
            if (MyPublic.PublicValue.life_remain > 1)
            {
                MyPublic.PublicValue.life_remain -= 1;
                showGameText();
                // score_curret is read into the text before it is zeroed below.
                Common.MessageBox.Show(" 过关失败", string.Format("分数 + {0} ", score_curret), "游戏继续");
                score_curret = 0;
                // The reload waits for the handler stored in confim; until then the board stays
                // revealed and clicks stay off.
                Common.MessageBox.confim = delegate ()
                {//重新加载场景，
                    showOrigin();//这里showOrigin 是为了加载速度，提升体验
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                };
            }
            else
            {
                // On the last life, lives reach 0 and MessageBox2 asks for a choice, handled in
                // confim2.
                MyPublic.PublicValue.life_remain -= 1;
                showGameText();
                Common.MessageBox2.Show(" 游戏结束", string.Format("维兔官方送来回血机会\n支持一下，谢谢!"), "原地复活", "结束游戏");
                score_curret = 0;
                Common.MessageBox2.confim2 = delegate ()
                {
                    Debug.Log("Result = " + Common.MessageBox2.Result);
                    // The first option shows a full-screen video ad, puts lives back from 0 to 1
                    // and replays the level.
                    if (Common.MessageBox2.Result == Common.MessageState.MessageState_Sure)
                    {
                        //前去看广告
                        MyPublic.PublicValue.AdsTest.ShowFullScreenVideoAd();
                        MyPublic.PublicValue.life_remain += 1;
                        showOrigin();//这里showOrigin 是为了加载速度，提升体验
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else if (Common.MessageBox2.Result == Common.MessageState.MessageState_Cancle)
                    {
                        // The other option sets lives back to 3 for a new run and goes to "home".
                        MyPublic.PublicValue.life_remain = 3;
                        showOrigin();//这里showOrigin 是为了加载速度，提升体验
                        SceneManager.LoadScene("home");//直接回首页
                    }
                };
            }

        }

        // Runs after both branches, yet only a correct click raises curCardCouples, so this is
        // reached on the click that finds the last target.
        if (curCardCouples == MyPublic.PublicValue.winCardCouples) //成功匹配当前关卡
        {
            canPlayerClick = false;  //禁止点击继续通关流程
            // maxNum / 2 is 18: levels below 18 continue in this scene, and clearing level 18 ends
            // the run.
            if (MyPublic.PublicValue.winCardCouples < maxNum / 2)
            {
                Common.MessageBox.Show(" 恭喜过关", string.Format("分数 + {0} ", score_curret), "下一关");
                score_curret = 0;
                Common.MessageBox.confim = delegate ()
                {
                    // The level counter rises only in the handler, so the HUD keeps the cleared
                    // level until the scene changes.
                    MyPublic.PublicValue.winCardCouples++;
                    showOrigin();//这里showOrigin 是为了加载速度，提升体验

                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                };
            }
            else
            {
                // The final clear shows a fixed message instead of the level score, and
                // score_curret is dropped.
                Common.MessageBox.Show(" 恭喜通关", string.Format("您是第1位完成的选手"), "游戏结束");
                score_curret = 0;

                Common.MessageBox.confim = delegate ()
                {
                    //回到首页
                    MyPublic.PublicValue.winCardCouples++;
                    showOrigin();//这里showOrigin 是为了加载速度，提升体验
                    SceneManager.LoadScene("home");
                };

            }

        }
    }

    /// <summary>
    /// Awake writes the HUD before Start builds the board.
    /// </summary>
    private void Awake()
    {
        //初始化游戏相关设置
        showGameText();




    }
    /// <summary>
    /// A coroutine: the board is built synchronously, then two waits run the preview.
    /// </summary>
    private IEnumerator Start()
    {
        Debug.Log("Start......");
        // Rebuilt on each load; randomList has one slot per target, and its length is the level
        // number.
        CardObjs = new List<GameObject>();
        //按关卡数量随机选择要点击的卡片位置
        randomList = GetRandom(0, maxNum, MyPublic.PublicValue.winCardCouples);

        //生成maxNum张卡片
        for (int i = 0; i < maxNum; i++)
        {
            //实例化卡牌对象
            GameObject CardObj = Instantiate(CardPre);
            //初始化卡牌
            Card card = CardObj.GetComponent<Card>();
            //初始化 ID为0表示无需判断的卡，成功图片先用背面图片
            card.InitCard(0, FrontSprite, BackSprite, BackSprite);
            //添加事件委托
            card.cardBtn.onClick.AddListener(delegate () { CardOnClick(card); });
            // The listener added just above captures this iteration's card, so each button reports
            // its own Card to CardOnClick.
            CardObjs.Add(CardObj);//将这张卡片连接到列表中
        }
        // Example: winCardCouples 3 and randomList [30, 2, 14] give slot 30 ID 1, slot 2 ID 2 and
        // slot 14 ID 3; all other slots keep ID 0.
        for (int i = 0; i < MyPublic.PublicValue.winCardCouples; i++)  //按关卡数量依次初始化要点击的卡
        {
            //取出随机位置的卡，按顺序设置ID和成功图片
            int id = randomList[i];
            Card card = CardObjs[id].GetComponent<Card>();
            Sprite spriteSuccessTmp = null;
            // At level 18, the highest this scene reaches, IDs 1 to 18 use all eighteen success
            // sprites.
            switch (i + 1)  //别忘了i是从0时开始的
            {
                case 1:
                    spriteSuccessTmp = SuccessSprite1;
                    break;
                case 2:
                    spriteSuccessTmp = SuccessSprite2;
                    break;
                case 3:
                    spriteSuccessTmp = SuccessSprite3;
                    break;
                case 4:
                    spriteSuccessTmp = SuccessSprite4;
                    break;
                case 5:
                    spriteSuccessTmp = SuccessSprite5;
                    break;
                case 6:
                    spriteSuccessTmp = SuccessSprite6;
                    break;
                case 7:
                    spriteSuccessTmp = SuccessSprite7;
                    break;
                case 8:
                    spriteSuccessTmp = SuccessSprite8;
                    break;
                case 9:
                    spriteSuccessTmp = SuccessSprite9;
                    break;
                case 10:
                    spriteSuccessTmp = SuccessSprite10;
                    break;
                case 11:
                    spriteSuccessTmp = SuccessSprite11;
                    break;
                case 12:
                    spriteSuccessTmp = SuccessSprite12;
                    break;
                case 13:
                    spriteSuccessTmp = SuccessSprite13;
                    break;
                case 14:
                    spriteSuccessTmp = SuccessSprite14;
                    break;
                case 15:
                    spriteSuccessTmp = SuccessSprite15;
                    break;
                case 16:
                    spriteSuccessTmp = SuccessSprite16;
                    break;
                case 17:
                    spriteSuccessTmp = SuccessSprite17;
                    break;
                case 18:
                    spriteSuccessTmp = SuccessSprite18;
                    break;
                // Only IDs above 18 reach the default.
                default:
                    spriteSuccessTmp = SuccessSprite1;
                    break;
            }
            card.InitCard(i + 1, FrontSprite, BackSprite, spriteSuccessTmp); //有卡的ID 大于0 了，可以判断了
        }
        Debug.Log("Start2......");
        //Show
        for (int i = 0; i < CardObjs.Count; i++)
        {
            GameObject cardobj = CardObjs[i];//记录每一张卡
            // The transform.parent setter keeps world placement, so local position and scale are
            // reset right after.
            cardobj.transform.parent = CardsView;//每一张卡都要进去新建的Canvas下
            cardobj.transform.localPosition = Vector3.zero;
            cardobj.transform.localScale = Vector3.one; //缩放要确保一致
        }
        Debug.Log("Start3......");
        // Clicks stay blocked through both waits.
        canPlayerClick = false; //显示前先不能点击
        yield return new WaitForSeconds(1.0f); //先让游戏1s播放一会
        // The targets appear after 1 second and stay shown for time_interval_hard seconds.
        showResult();
        yield return new WaitForSeconds(MyPublic.PublicValue.time_interval_hard); //然后显示答案几秒
        showOrigin();
        // From here, clicks count until a miss or a cleared level.
        canPlayerClick = true;  //显示完恢复可以点击

        // An ad is loaded at each level start, before a last-life revive may call
        // ShowFullScreenVideoAd.
        MyPublic.PublicValue.AdsTest.LoadAd();
    }


}
