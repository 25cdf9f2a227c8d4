/*
 * Bindable music row with an id, a name and a state string. SMusicName and SMusicState call
 * RaisePropertyChanged after storing the value, but SMusicId only stores it, so no notification is
 * raised for the id. None of the three carries a JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4110Bind : PropertyChangedBase
    {
        private string sMusicId;
        private string sMusicName;
        private string sMusicState;
        public string SMusicId
        {
            get { return sMusicId; }
            set
            {
                sMusicId = value;
            }
        }
        public string SMusicName
        {
            get { return sMusicName; }
            set
            {
                sMusicName = value;
                RaisePropertyChanged(() => SMusicName);
            }
        }

        public string SMusicState
        {
            get { return sMusicState; }
            set
            {
                sMusicState = value;
                RaisePropertyChanged(() => SMusicState);
            }
        }
    }
}
