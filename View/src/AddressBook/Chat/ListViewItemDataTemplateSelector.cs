/*
 * Chooses a chat list item's template from the message's MessageType and ChatType strings, looking
 * each template up by key from the item's container.
 */
using Entity;
using System.Windows.Controls;

namespace View.AddressBook.Chat
{
    public class ListViewItemDataTemplateSelector : DataTemplateSelector
    {

        /// <summary>
        /// Returns null when the item is not a CHATMESSAGE, the container is not a
        /// FrameworkElement, or the type pair has no case, such as MessageType 1 with ChatType 5.
        /// FindResource searches from the container up through its ancestors and then the
        /// application resources, and it throws if the key is not found.
        /// </summary>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
            CHATMESSAGE chatMessage = item as CHATMESSAGE;
            
            System.Windows.DataTemplate template = null;
            if (chatMessage != null && element != null)
            {
                 // MessageType 0, 3 and 4 choose a template without looking at ChatType. Types 1
                 // and 2 choose the Send or Receive variant, where ChatType 1 selects RichText, 2
                 // Image, 3 File and 4 Voice. For example, MessageType 2 with ChatType 3 gives
                 // ReceiveFileDT.
                 if (chatMessage.MessageType == "0")
                {
                    template = element.FindResource("MessageTimeDT") as System.Windows.DataTemplate;
                }
                else if (chatMessage.MessageType == "1")
                {
                    if (chatMessage.ChatType == "1")
                    {
                        template = element.FindResource("SendRichTextDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "2")
                    {
                        template = element.FindResource("SendImageDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "3")
                    {
                        template = element.FindResource("SendFileDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "4")
                    {
                        template = element.FindResource("SendVoiceDT") as System.Windows.DataTemplate;
                    }
                }
                else if (chatMessage.MessageType == "2")
                {
                    if (chatMessage.ChatType == "1")
                    {
                        template = element.FindResource("ReceiveRichTextDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "2")
                    {
                        template = element.FindResource("ReceiveImageDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "3")
                    {
                        template = element.FindResource("ReceiveFileDT") as System.Windows.DataTemplate;
                    }
                    else if (chatMessage.ChatType == "4")
                    {
                        template = element.FindResource("ReceiveVoiceDT") as System.Windows.DataTemplate;
                    }
                }
                else if (chatMessage.MessageType == "3")
                {
                    template = element.FindResource("SystemMessageDT") as System.Windows.DataTemplate;
                }
                else if(chatMessage.MessageType == "4")
                {
                    template = element.FindResource("GroupSystemMessageDT") as System.Windows.DataTemplate;
                }

            }
            return template;
        }
    }
}
