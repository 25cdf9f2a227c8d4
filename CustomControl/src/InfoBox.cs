/*
 * Shows a MsgBox with the given text, caption and buttons, styled by ClientAuthority, and returns
 * the result reported through its ResultYes or ResultNo events.
 */
namespace CustomControl
{
    using System.Collections.Generic;
    using System.Windows;

    public class InfoBox
    {
        /// <summary>
        /// 客户端授权(0.未授权;1.授权;)
        /// </summary>
        public static int ClientAuthority = 1;

        #region
        public static MessageBoxResult Show(string msg, string caption = "", MessageBoxButton mbButton = MessageBoxButton.OK)
        {
            // Stays OK if neither event fires before ShowDialog returns.
            MessageBoxResult mbResult = MessageBoxResult.OK;
            MsgBox msgBox = new MsgBox();
            msgBox.ChangeStyle(ClientAuthority);
            msgBox.SetMsgBox(msg, caption, mbButton);
            msgBox.ResultYes += (s, e) =>
            {
                mbResult = e;
            };
            msgBox.ResultNo += (s, e) =>
            {
                mbResult = e;
            };

            // Every box shown is kept in mbs so Close can close all of them.
            mbs.Add(msgBox);
            msgBox.ShowDialog();
            return mbResult;
        }
        #endregion

        #region
        public static List<MsgBox> mbs = new List<MsgBox>();
        
        public static void Close()
        {
            foreach (var item in mbs)
            {
                item.Close();
            }
        }
        #endregion
    }
}
