/*
 * Lets the user pick contacts for a new chat. A contact list is filtered by the search box,
 * confirming acts on how many contacts were picked, and the picks are undone when the control
 * unloads. Picks are collected in AddressBookDC.GroupEditContacts, which GroupContactAddItem
 * fills; this control reads that list on confirm and empties it on unload. Two or more picks are
 * sent over the pipe; a single pick opens a one-to-one chat instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DataCache;
using Entity;
using CustomEnum;
using Newtonsoft.Json;

namespace View.AddressBook.Chat.Group
{
    /// <summary>
    /// CreateGroup.xaml 的交互逻辑
    /// </summary>
    public partial class CreateGroup : UserControl
    {
        //联系人分组集合
        CollectionViewSource cvs;

        public CreateGroup()
        {
            InitializeComponent();
            // Binds to the shared AddressBookDC singleton, so the selection state outlives this
            // control until the unload handler clears it.
            DataContext = AddressBookDC.Instance;
        }

        /// <summary>
        /// Runs once per item on each view refresh. Items that are not ContactInfo leave Accepted
        /// at its default, the logged-in user is always hidden, and an empty search shows everyone
        /// else.
        /// </summary>
        private void ContactData_Filter(object sender, FilterEventArgs e)
        {
            string strKeyWord = sbTxt.SearchText;
            ContactInfo contact = e.Item as ContactInfo;

            if (contact != null)
            {
                if (contact.Id != AddressBookDC.Instance.LoginUser.Id)
                {
                    if (string.IsNullOrEmpty(strKeyWord))
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        // GroupTag is compared with the keyword upper-cased, so "z" matches tag
                        // "Z". The Name test is a case-sensitive substring match: "an" matches
                        // "Dan", but "AN" does not.
                        e.Accepted = (contact.GroupTag == strKeyWord.ToUpper()) || (contact.Name != null && contact.Name.Contains(strKeyWord));
                    }
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        #region 加载窗口(通过 Style修改控件样式)
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Caches the view source; SbTxt_TextChanged refreshes it, which reruns
            // ContactData_Filter over every contact.
            cvs = this.Resources["GroupContactData"] as CollectionViewSource;
            ChangeStyle();
        }
        #endregion

        #region 修改样式
        /// <summary>
        /// Only ClientAuthority 0 restyles the control (white title bar, red confirm and cancel
        /// buttons, no close button); any other value keeps the XAML look.
        /// </summary>
        private void ChangeStyle()
        {
            //获取登录客户端信息
            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                //顶部注销样式切换
                grid_title.Background = Brushes.White;
                txtAreaName.Foreground = Brushes.Black;
                btnClose.Visibility = Visibility.Collapsed;
                btnConfirm_red.Visibility = btnCacel_red.Visibility = Visibility.Visible;
                btnConfirm.Visibility = btnCacel.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 搜索
        private void SbTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            cvs.View.Refresh();
        }
        #endregion

        #region 确认按钮事件
        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            #region 修改
            // The pick count chooses the branch: 2 or more sends the Ids over the pipe, exactly 1
            // opens a direct chat, and 0 shows an alert and leaves the dialog open.
            if (DataCache.AddressBookDC.Instance.GroupEditContacts.Count > 1)
            {
                // Copies the picked Ids in order, so picks with Ids "a" and "b" go out as the JSON
                // array ["a","b"] under pipe code 1060.
                string[] strIDArray = new string[DataCache.AddressBookDC.Instance.GroupEditContacts.Count];

                for (int i = 0; i < DataCache.AddressBookDC.Instance.GroupEditContacts.Count; i++)
                {
                    strIDArray[i] = DataCache.AddressBookDC.Instance.GroupEditContacts[i].Id;
                }

                //发送联系人IDs，创建群组
                Pipe.PipeHelper.Instance.SendPipeContent(1060, JsonConvert.SerializeObject(strIDArray));


                AddressBookHelper.Instance.CloseMdi(this);
                return;
            }
            else if (DataCache.AddressBookDC.Instance.GroupEditContacts.Count == 1)
            {
                AddressBookHelper.Instance.CloseMdi(this);
                // The chat is created for the entry in AddressBookDC.Contacts whose Id matches the
                // pick, not for the picked object itself.
                DataCache.ChatDC.Instance.CreateChat(DataCache.AddressBookDC.Instance.Contacts.First(p=>p.Id== DataCache.AddressBookDC.Instance.GroupEditContacts[0].Id));
                AddressBookHelper.Instance.OpenChatUC();
                return;
            }
            else
            {
                CustomControl.InfoBox.Show(Application.Current.Resources["selectOneCreate"].ToString(), "", MessageBoxButton.OK);
                return;
            }

            #endregion
        }
        #endregion

        #region 取消按钮事件
        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.CloseMdi(this);
        }
        #endregion

        #region 右上角关闭按钮
        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.CloseMdi(this);
        }
        #endregion

        /// <summary>
        /// Every contact that may have been checked or locked is reset, including the current
        /// group's members locked by GroupContactItemAddDT. This happens before the lists are
        /// cleared, because after the clear there would be nothing left to reset.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            foreach (var item in DataCache.AddressBookDC.Instance.GroupContacts)
            {
                item.GroupCheck = false;
                item.GroupEnabled = true;
            };
            foreach (var item in DataCache.AddressBookDC.Instance.GroupEditContacts)
            {
                item.GroupCheck = false;
                item.GroupEnabled = true;
            };
            if (ChatDC.Instance.SelectContact != null)
            {
                foreach (var item in ChatDC.Instance.SelectContact.GroupContacts)
                {
                    item.GroupCheck = false;
                    item.GroupEnabled = true;
                };
            }
            AddressBookDC.Instance.SelectGroupCount = 0;
            //清空群组联系人数据
            AddressBookDC.Instance.GroupContacts.Clear();
            //清空群组联系人数据
            AddressBookDC.Instance.GroupEditContacts.Clear();
        }
    }
}
