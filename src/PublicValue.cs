/*
 * Static values that outlive scene loads, so each stage scene reads the level, lives and scores
 * the previous one left. The two best scores are read from PlayerPrefs once, when the class is
 * initialized, and are 0 when nothing is saved.
 */
using UnityEngine;

namespace MyPublic
{
    /// <summary>
    /// 场景之间共用的数值
    /// </summary>
    public static class PublicValue
    {
        /// <summary>
        /// 0 简单模式, 1 困难模式
        /// </summary>
        public static int mode = 0;
        /// <summary>
        /// 当前关卡，也是要点击的卡片数量
        /// </summary>
        public static int winCardCouples = 1;
        public static int life_remain = 3;
        public static int score_sum_hard = 0;
        public static int score_best = PlayerPrefs.GetInt("score_best");
        public static int score_best_hard = PlayerPrefs.GetInt("score_best_hard");
        /// <summary>
        /// 答案显示的秒数
        /// </summary>
        public static float time_interval_hard = 2;
        public static AdsTest AdsTest = new AdsTest();
    }
}
