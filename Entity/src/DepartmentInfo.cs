/*
 * Holds a department and its contacts for binding, and every setter raises PropertyChanged for its
 * own property. MemberCount is a string that is set separately and is not counted from MyContacts.
 */
using System.Collections.ObjectModel;

namespace Entity
{
    /// <summary>
    /// A department and its contacts.
    /// </summary>
    public class DepartmentInfo : PropertyChangedBase
    {
        private string iD;
        public string ID
        {
            get { return iD; }
            set { iD = value; RaisePropertyChanged(() => ID); }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged(() => Name); }
        }
        private string memberCount;
        public string MemberCount
        {
            get { return memberCount; }
            set { memberCount = value; RaisePropertyChanged(() => MemberCount); }
        }
        /// <summary>
        /// Starts empty. Replacing the collection notifies bindings, while adding contacts raises
        /// only the collection's own change events.
        /// </summary>
        private ObservableCollection<ContactInfo> myContacts = new ObservableCollection<ContactInfo>();
        public ObservableCollection<ContactInfo> MyContacts
        {
            get { return myContacts; }
            set { myContacts = value; RaisePropertyChanged(() => MyContacts); }
        }
        private int departmentItemSelectState;
        public int DepartmentItemSelectState
        {
            get { return departmentItemSelectState; }
            set { departmentItemSelectState = value; RaisePropertyChanged(() => DepartmentItemSelectState); }
        }
    }
}
