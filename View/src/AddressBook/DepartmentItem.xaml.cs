/*
 * Shows one department entry and tracks its hover and selection through the bound DepartmentInfo's
 * DepartmentItemSelectState and the department AddressBookDC holds as selected; mouse enter and
 * leave switch between paired states, and a left click selects this item's data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataCache;
using Entity;

namespace View.AddressBook
{
    /// <summary>
    /// DepartmentItem.xaml 的交互逻辑
    /// </summary>
    public partial class DepartmentItem : UserControl
    {
        public DepartmentItem()
        {
            InitializeComponent();

            //企业管理员显示红色标识
            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                imgAvatar.Source = this.FindResource("department_group_red") as System.Windows.Media.ImageSource;
            }
        }

        private void BorderMain_MouseEnter(object sender, MouseEventArgs e)
        {
            DepartmentInfo department = this.DataContext as DepartmentInfo;

            if (department == null)
            {
                return;
            }

            // An item already in state 2, or the one AddressBookDC holds as selected, goes to 3;
            // any other goes to 1, so leaving can tell the two cases apart.
            if (department.DepartmentItemSelectState == 2 || department == AddressBookDC.Instance.SelectDepartment)
            {
                department.DepartmentItemSelectState = 3;
            }
            else
            {
                department.DepartmentItemSelectState = 1;
            }

        }

        private void BorderMain_MouseLeave(object sender, MouseEventArgs e)
        {
            DepartmentInfo department = this.DataContext as DepartmentInfo;

            if (department != null)
            {
                // Reverses the enter step: 3 returns to 2, while 1 or any other value drops to 0.
                if (department.DepartmentItemSelectState == 3)
                {
                    department.DepartmentItemSelectState = 2;
                }
                else
                {
                    department.DepartmentItemSelectState = 0;
                }
            }
        }

        private void BorderMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If DataContext is not a DepartmentInfo, the selection becomes null.
            AddressBookDC.Instance.SelectDepartment = this.DataContext as DepartmentInfo;
        }
    }
}
