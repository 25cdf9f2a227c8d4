/*
 * Password change panel with three password boxes: original, new and confirmation. Each box has a
 * placeholder TextBlock named sywz inside its template, emptied on focus and restored on blur when
 * the box is empty. Key filtering blocks spaces and Control shortcuts. On confirm, all three
 * values are stripped of spaces and checked in order. The first failure shows a localized message
 * and focuses that box. If all pass and the new entries match, the old and new passwords go out as
 * JSON on pipe message 1026 and the panel closes.
 */
namespace View.Setting
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using View.Pipe;
    using Common;
    using CustomControl;
    using DataBase;
    using DataCache;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    /// <summary>
    /// PasswordEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordEdit : UserControl
    {
        public PasswordEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Space is swallowed, and so is any key pressed while exactly Control is held, which
        /// blocks shortcuts such as Ctrl+V. Ctrl+Shift combinations still pass because Modifiers
        /// must equal Control alone.
        /// </summary>
        private void mm_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }

            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        private void ymm_GotFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder is cleared only if it still shows the prompt text, so any other text
            // in it stays.
            TextBlock sywz = ymm.Template.FindName("sywz", ymm) as TextBlock;
            string msg = Application.Current.Resources["enterOriginalPwd"].ToString();
            if (sywz.Text == msg)
            {
                sywz.Text = "";
            }
        }

        private void ymm_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBlock sywz = ymm.Template.FindName("sywz", ymm) as TextBlock;
            // The prompt comes back only when nothing was typed, so an entered password keeps the
            // placeholder empty.
            if (ymm.Password == "")
            {
                string msg = Application.Current.Resources["enterOriginalPwd"].ToString();
                sywz.Text = msg;
            }
        }

        /// <summary>
        /// Same placeholder handling as the original-password box, using the enterNewPwd prompt.
        /// </summary>
        private void xmm_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBlock sywz = xmm.Template.FindName("sywz", xmm) as TextBlock;
            string msg = Application.Current.Resources["enterNewPwd"].ToString();
            if (sywz.Text == msg)
            {
                sywz.Text = "";
            }
        }

        private void xmm_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBlock sywz = xmm.Template.FindName("sywz", xmm) as TextBlock;
            if (xmm.Password == "")
            {
                string msg = Application.Current.Resources["enterNewPwd"].ToString();
                sywz.Text = msg;
            }
        }

        /// <summary>
        /// Same placeholder handling for the confirmation box, using the enterNewPwd2 prompt.
        /// </summary>
        private void zcsrxmm_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBlock sywz = zcsrxmm.Template.FindName("sywz", zcsrxmm) as TextBlock;
            string msg = Application.Current.Resources["enterNewPwd2"].ToString();
            if (sywz.Text == msg)
            {
                sywz.Text = "";
            }
        }

        private void zcsrxmm_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBlock sywz = zcsrxmm.Template.FindName("sywz", zcsrxmm) as TextBlock;
            if (zcsrxmm.Password == "")
            {
                string msg = Application.Current.Resources["enterNewPwd2"].ToString();
                sywz.Text = msg;
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // Spaces are removed before any check, so "ab cdef" is validated and sent as "abcdef",
            // which is 6 characters.
            string ysmm = ymm.Password.Replace(" ", "");
            string xinmima = xmm.Password.Replace(" ", "");
            string zcsrmm = zcsrxmm.Password.Replace(" ", "");

            // Checks run original, then new, then confirmation; each box is tested for empty
            // before length, and the first failure returns.
            if (ysmm.Length == 0)
            {
                InfoBox.Show(Application.Current.Resources["enterOriginalPwd"].ToString(), "", MessageBoxButton.OK);
                ymm.Focus();
                return;
            }

            // Length after stripping must be 6 to 20 inclusive: 5 or 21 characters fail, while 6
            // and 20 pass.
            if (ysmm.Length < 6 || ysmm.Length > 20) 
            {
                InfoBox.Show(Application.Current.Resources["oldPwdError"].ToString(), "", MessageBoxButton.OK);
                ymm.Focus();
                return;
            }


            if (xinmima.Length == 0)
            {
                InfoBox.Show(Application.Current.Resources["enterNewPwd"].ToString(), "", MessageBoxButton.OK);
                xmm.Focus();
                return;
            }

            if (xinmima.Length < 6 || xinmima.Length > 20)
            {
                InfoBox.Show(Application.Current.Resources["newPwdError"].ToString(), "", MessageBoxButton.OK);
                xmm.Focus();
                return;
            }


            if (zcsrmm.Length == 0)
            {
                InfoBox.Show(Application.Current.Resources["enterNewPwd2"].ToString(), "", MessageBoxButton.OK);
                zcsrxmm.Focus();
                return;
            }

            // The confirmation gets its own length message, newPwdError2, before the two new
            // entries are compared.
            if (zcsrmm.Length < 6 || zcsrmm.Length > 20)
            {
                InfoBox.Show(Application.Current.Resources["newPwdError2"].ToString(), "", MessageBoxButton.OK);
                zcsrxmm.Focus();
                return;
            }

            // Only matching new entries build the request; the original password is not compared
            // with the new one here.
            if (xinmima == zcsrmm)
            {
                JObject data = new JObject();
                data.Add("sOldPassword", ysmm);
                data.Add("sNewPassword", xinmima);

                // The panel closes right after sending, without waiting for any reply on the pipe.
                PipeHelper.Instance.SendPipeContent(1026, JsonConvert.SerializeObject(data));

                SettingHelper.Instance.CloseMdi(this);
                return;
            }

            // Reached only when both new entries are valid but differ; focus returns to the
            // confirmation box.
            InfoBox.Show(Application.Current.Resources["twoNewPwdNotMatch"].ToString(), "", MessageBoxButton.OK);
            zcsrxmm.Focus();
        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            SettingHelper.Instance.CloseMdi(this);
        }

        private void tb_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void tb_MouseEnter(object sender, MouseEventArgs e)
        {
        }
    }
}
