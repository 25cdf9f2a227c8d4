/*
 * Holds the bindable state for one apply-to-enter item: a role number, an ApplyEnterResult value,
 * the related ContactInfo and AreaInfo, a reject text and three visibility flags. Each setter
 * stores its field first and then calls the base class's RaisePropertyChanged with an expression
 * that selects that property. Because the field is already stored, anything that call triggers
 * reads the new value. No setter compares against the old value, so assigning the same value again
 * still raises the call.
 */
namespace Entity
{
    public class ApplyEnterInfo : PropertyChangedBase
    {
        private int role;
        private ApplyEnterResult result;//枚举
        /// <summary>
        /// Starts true, unlike the confirm and agree flags, which stay false until something sets
        /// them.
        /// </summary>
        private bool rejectVisible = true; 
        private ContactInfo myContact;//联系人
        private AreaInfo myArea;//区域
        private string rejectText;//拒绝
        private bool confirmVisible;//确认
        private bool agreeVisible;//同意

        public int Role
        {
            get { return role; }
            set { role = value; RaisePropertyChanged(() => Role); }
        }
        public ApplyEnterResult Result
        {
            get { return result; }
            set { result = value; RaisePropertyChanged(() => Result); }
        }
        public ContactInfo MyContact
        {
            get { return myContact; }
            set { myContact = value; RaisePropertyChanged(() => MyContact); }
        }
        public AreaInfo MyArea
        {
            get { return myArea; }
            set { myArea = value; RaisePropertyChanged(() => MyArea); }
        }

        public bool RejectVisible
        {
            get { return rejectVisible; }
            set { rejectVisible = value; RaisePropertyChanged(() => RejectVisible); }
        }

        public string RejectText
        {
            get { return rejectText; }
            set { rejectText = value; RaisePropertyChanged(() => RejectText); }
        }
        public bool ConfirmVisible
        {
            get { return confirmVisible; }
            set { confirmVisible = value; RaisePropertyChanged(() => ConfirmVisible); }
        }
        public bool AgreeVisible
        {
            get { return agreeVisible; }
            set { agreeVisible = value; RaisePropertyChanged(() => AgreeVisible); }
        }
    }
}
