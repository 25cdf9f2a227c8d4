using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// 聊天消息富文本框（文档由 View 的 RichTextBoxDocument 转换器填入）
    /// </summary>
    public class CCRichTextBox : RichTextBox
    {
    }
}
