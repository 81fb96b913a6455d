/*
 * Two static dialog front ends share one pattern. Show stores the texts in static fields and
 * instantiates the named prefab under the Canvas, and the prefab's script copies those texts when
 * its Start runs in a later frame. A dialog button calls Sure or Cancle, which destroys the dialog
 * and then calls the static callback, so the caller must set confim or confim2 beforehand.
 * MessageBox2 also records in Result which button was pressed, and each class tracks only the last
 * dialog it opened.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Common
{
    public enum MessageState
    {
        MessageState_Sure,
        MessageState_Cancle
    }

    /// <summary>
    /// 单按钮对话框，UIMessage 在 Start 读取文字
    /// </summary>
    public static class MessageBox
    {
        public static string TitleStr;
        public static string ContentStr;
        public static string SureStr;
        public static UnityAction confim;

        private static GameObject dialog;

        public static void Show(string title, string content, string sure)
        {
            TitleStr = title;
            ContentStr = content;
            SureStr = sure;
            dialog = Open("MessageBox");
        }

        public static void Sure()
        {
            // Destroying first matters: if the callback opens another dialog, Show overwrites the
            // dialog field, and that new dialog must survive.
            Object.Destroy(dialog);
            confim();
        }

        //在Canvas下打开对话框预制体
        internal static GameObject Open(string prefab)
        {
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(prefab));
            obj.transform.parent = GameObject.Find("Canvas").transform;
            return obj;
        }
    }

    /// <summary>
    /// 双按钮对话框，UIMessage2 在 Start 读取文字
    /// </summary>
    public static class MessageBox2
    {
        public static string TitleStr;
        public static string ContentStr;
        public static string SureStr;
        public static string CancleStr;
        public static UnityAction confim2;
        public static MessageState Result;

        private static GameObject dialog;

        public static void Show(string title, string content, string sure, string cancle)
        {
            TitleStr = title;
            ContentStr = content;
            SureStr = sure;
            CancleStr = cancle;
            dialog = MessageBox.Open("MessageBox2");
        }

        public static void Sure()
        {
            Close(MessageState.MessageState_Sure);
        }

        public static void Cancle()
        {
            Close(MessageState.MessageState_Cancle);
        }

        private static void Close(MessageState result)
        {
            Object.Destroy(dialog);
            // Result is set before the callback so the callback can read the choice.
            Result = result;
            confim2();
        }
    }
}
