/*
 * Holds an office or a meeting room for binding. Each setter stores its value and then raises
 * PropertyChanged with that property's own name, even when the new value equals the old one.
 */
using System.Collections.ObjectModel;

namespace Entity
{
    /// <summary>
    /// An office or a meeting room.
    /// </summary>
    public class AreaInfo : PropertyChangedBase
    {
        private string areaId;
        public string AreaId
        {
            get { return areaId; }
            set { areaId = value; RaisePropertyChanged(() => AreaId); }
        }
        private string areaName;
        public string AreaName
        {
            get { return areaName; }
            set { areaName = value; RaisePropertyChanged(() => AreaName); }
        }
        private string imgUrl;
        public string ImgUrl
        {
            get { return imgUrl; }
            set { imgUrl = value; RaisePropertyChanged(() => ImgUrl); }
        }
        private string imgMD5;
        public string ImgMD5
        {
            get { return imgMD5; }
            set { imgMD5 = value; RaisePropertyChanged(() => ImgMD5); }
        }
        /// <summary>
        /// ManagerId and Managers are separate properties, and setting one does not update the
        /// other.
        /// </summary>
        private string managerId;
        public string ManagerId
        {
            get { return managerId; }
            set { managerId = value; RaisePropertyChanged(() => ManagerId); }
        }
        /// <summary>
        /// This is a plain int, and nothing here ties it to the AreaTypes enum, where Meeting is 0
        /// and Office is 1.
        /// </summary>
        private int areaType;
        public int AreaType
        {
            get { return areaType; }
            set { areaType = value; RaisePropertyChanged(() => AreaType); }
        }
        private int areaStyle;
        public int AreaStyle
        {
            get { return areaStyle; }
            set { areaStyle = value; RaisePropertyChanged(() => AreaStyle); }
        }
        private int personNum;
        public int PersonNum
        {
            get { return personNum; }
            set { personNum = value; RaisePropertyChanged(() => PersonNum); }
        }
        private bool isFree;
        public bool IsFree
        {
            get { return isFree; }
            set { isFree = value; RaisePropertyChanged(() => IsFree); }
        }
        private bool isHere;
        public bool IsHere
        {
            get { return isHere; }
            set { isHere = value; RaisePropertyChanged(() => IsHere); }
        }
        /// <summary>
        /// Starts as an empty collection, so bindings and loops see no managers rather than null.
        /// Replacing the collection raises PropertyChanged, while adding to it raises only the
        /// collection's own change events.
        /// </summary>
        private ObservableCollection<ContactInfo> managers = new ObservableCollection<ContactInfo>();
        public ObservableCollection<ContactInfo> Managers
        {
            get { return managers; }
            set { managers = value; RaisePropertyChanged(() => Managers); }
        }
    }
}
