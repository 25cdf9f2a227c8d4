/*
 * Runs the settings panel: logging out, opening the password editor, saving checkbox options and
 * switching the UI language. Every checkbox handler writes the whole current
 * DataCache.SettingDC.Instance.Setting object to the database. Only the startup option calls
 * SetKjzdqd first and reports a failure. The language can change in two ways: picking a combo box
 * entry applies it at once, while the save button asks for confirmation, applies it and then logs
 * out. Language code "0" goes with the cn.xaml dictionary and "1" with en.xaml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace View.Setting
{
    /// <summary>
    /// SystemSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SystemSetting : UserControl
    {
        public SystemSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends pipe event 1014 with no content, then runs the login cache's ExecuteEvent4002.
        /// Neither argument is read, which is why the save-language path can call this with nulls.
        /// </summary>
        private void CcbLoginOut_CCButtonClick(object sender, RoutedEventArgs e)
        {
            Pipe.PipeHelper.Instance.SendPipeContent(1014, null);
            new DataCache.LoginDI().ExecuteEvent4002();
        }
        private void CcbEditPassword_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // The password editor is shown before this panel is closed.
            View.Setting.PasswordEdit userControl = new PasswordEdit();
            SettingHelper.Instance.ShowMdi(userControl);
            SettingHelper.Instance.CloseMdi(this);
        }
        /// <summary>
        /// Checked and Unchecked both call SetKjzdqd without passing the new state, then save the
        /// settings. If either step throws, the same fixed message appears in a message box.
        /// </summary>
        private void CbKjzdqd_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCache.SettingDC.Instance.SetKjzdqd();
                new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
            }
            catch (Exception)
            {
                CustomControl.InfoBox.Show("开机启动相关设置失败", "", MessageBoxButton.OK);
            }
        }
        private void CbKjzdqd_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCache.SettingDC.Instance.SetKjzdqd();
                new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
            }
            catch (Exception)
            {
                CustomControl.InfoBox.Show("开机启动相关设置失败", "", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Saves the settings object as it stands. Nothing here updates it from the checkbox, and
        /// an exception is not caught.
        /// </summary>
        private void CbXxxtptbtx_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbXxxtptbtx_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        /// <summary>
        /// Same save as the handlers above: checking and unchecking do identical work.
        /// </summary>
        private void CbXxxtsy_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbXxxtsy_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbLdtsy_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbLdtsy_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbLdtptbtx_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbLdtptbtx_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        /// <summary>
        /// Same whole-object save as the other option handlers, with no error handling.
        /// </summary>
        private void CbKjts_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbKjts_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbHYSts_Checked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }
        private void CbHYSts_Unchecked(object sender, RoutedEventArgs e)
        {
            new DataBase.SystemConfiguration().ReplaceSystemConfiguration(DataCache.SettingDC.Instance.Setting);
        }

        /// <summary>
        /// Applies the chosen language straight away. Index 0 selects cn.xaml and any other index
        /// selects en.xaml, while -1 (no selection) does nothing.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cb.SelectedIndex == -1)
            {
                return;
            }
            if (cb.SelectedIndex == 0)
            {
                // Acts only when the language actually changes, so re-selecting the current entry
                // sends no messages.
                if (Common.Host.language != "0")
                {
                    // Removing and re-adding the dictionary moves it to the end of
                    // MergedDictionaries. WPF looks up keys from the last merged dictionary first,
                    // so its strings replace those of the other language in every dynamic resource
                    // lookup.
                    var deleteOne = System.Windows.Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Contains("cn.xaml"));
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(deleteOne);
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(deleteOne);
                    Common.Host.language = "0";
                    // The new code goes out as LanguageNotify, is stored by LanguageConfiguration,
                    // and is then sent as the Language event with the code plus one. So "0" is
                    // announced as "1", and "1" as "2".
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.LanguageNotify, "0");
                    DataBase.LanguageConfiguration.ReplaceLanguageConfiguration("0");
                    var noticeContent = "1";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.SystemCommonEvent.Language, noticeContent);
                }
            }
            else
            {
                if (Common.Host.language != "1")
                {
                    var deleteOne = System.Windows.Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Contains("en.xaml"));
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(deleteOne);
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(deleteOne);
                    Common.Host.language = "1";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.LanguageNotify, "1");
                    DataBase.LanguageConfiguration.ReplaceLanguageConfiguration("1");
                    var noticeContent = "2";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.SystemCommonEvent.Language, noticeContent);
                }
            }
        }

        /// <summary>
        /// Shows the stored language, with "0" selecting index 0 and "1" index 1. If this raises
        /// ComboBox_SelectionChanged, its guard finds the language unchanged and does nothing.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cb.SelectedIndex = Convert.ToInt32(Common.Host.language);
        }

        /// <summary>
        /// Does nothing when the selection matches the current language. Otherwise it asks the user
        /// with a yes/no box.
        /// </summary>
        private void CcbSaveLanguage_CCButtonClick(object sender, RoutedEventArgs e)
        {
            if (cb.SelectedIndex == 0)
            {
                if (Common.Host.language == "0")
                {
                    return;
                }
            }
            // An index of -1 passes both checks and, after confirmation, takes the en.xaml branch
            // below.
            if (cb.SelectedIndex == 1)
            {
                if (Common.Host.language == "1")
                {
                    return;
                }
            }
            string tipContent = System.Windows.Application.Current.Resources["languageReset"].ToString();
            string tipTitle = System.Windows.Application.Current.Resources["confirm"].ToString();
            var isconfirm = CustomControl.InfoBox.Show(tipContent, tipTitle, MessageBoxButton.YesNo);
            // On Yes, applies the same steps as ComboBox_SelectionChanged without its change
            // guard, then logs out. On No, everything is left as it was.
            if (isconfirm == MessageBoxResult.Yes)
            {
                if (cb.SelectedIndex == 0)
                {
                    var deleteOne = System.Windows.Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Contains("cn.xaml"));
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(deleteOne);
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(deleteOne);
                    Common.Host.language = "0";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.LanguageNotify, "0");
                    DataBase.LanguageConfiguration.ReplaceLanguageConfiguration("0");

                    var noticeContent = "1";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.SystemCommonEvent.Language, noticeContent);
                    // The logout handler is called directly right after the switch.
                    CcbLoginOut_CCButtonClick(null,null);
                }
                else
                {
                    var deleteOne = System.Windows.Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Contains("en.xaml"));
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(deleteOne);
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(deleteOne);
                    Common.Host.language = "1";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.LanguageNotify, "1");
                    DataBase.LanguageConfiguration.ReplaceLanguageConfiguration("1");
                    var noticeContent = "2";
                    Pipe.PipeHelper.Instance.SendPipeContent((int)EventClass.SystemCommonEvent.Language, noticeContent);
                    CcbLoginOut_CCButtonClick(null, null);
                }
            }
        }
    }
}
