/*
 * Bindable tag with a name, a flag for whether it has children and a selection flag; each setter
 * stores the value and then calls RaisePropertyChanged for that property on every assignment.
 */
namespace Entity
{
    public class NAMEGROUPTAG:PropertyChangedBase
    {
        private string name;
        private bool haveChildren;
        private bool isSelected;

        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged(() => Name); }
        }
        public bool HaveChildren
        {
            get { return haveChildren; }
            set { haveChildren = value; RaisePropertyChanged(() => HaveChildren); }
        }
        public bool IsSelected
        {
            get { return isSelected; }           
            set { isSelected = value; RaisePropertyChanged(() => IsSelected); }
        }
    }
}
