/*
 * Chooses the template for one entry in a group member list from its GroupContactItemTemplateType.
 * The values 0, 1 and 2 select GroupContactItemDT, GroupContactItemAddDT and
 * GroupContactItemRemoveDT.
 */
namespace View.AddressBook.Chat.Group
{
    public class GroupContactsDataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement ele = container as System.Windows.FrameworkElement;
            Entity.ContactInfo c = item as Entity.ContactInfo;
            System.Windows.DataTemplate dataTemplate = null;
            // A null result covers three cases: a non-ContactInfo item, a container that is not a
            // FrameworkElement, and any other type value. In each of these, WPF falls back to its
            // default template.
            if (c != null && ele != null)
            {
                if(c.GroupContactItemTemplateType == 0)
                {
                    // FindResource searches upward from the container and throws if the key is
                    // missing, so each of the three templates must be reachable from the list.
                    dataTemplate = ele.FindResource("GroupContactItemDT") as System.Windows.DataTemplate;
                }
                else if(c.GroupContactItemTemplateType == 1)
                {
                    dataTemplate = ele.FindResource("GroupContactItemAddDT") as System.Windows.DataTemplate;
                }
                else if (c.GroupContactItemTemplateType == 2)
                {
                    dataTemplate = ele.FindResource("GroupContactItemRemoveDT") as System.Windows.DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
