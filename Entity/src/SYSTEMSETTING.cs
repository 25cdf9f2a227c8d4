/*
 * Holds a group of settings flags and one string as properties of a change-notifying base class.
 * Each setter stores the new value, then calls the inherited RaisePropertyChanged with a lambda
 * naming that property, so observers can react. Five flags start true, while Kjzdqd and HYSts
 * start false and Sxt starts null.
 */
namespace Entity
{
    public class SYSTEMSETTING : PropertyChangedBase
    {
        private bool ldtsy = true;

        public bool Ldtsy
        {
            get { return ldtsy; }
            // The field is written before notifying, so a handler reading Ldtsy sees the new
            // value. No equality check is made, so assigning the same value still notifies.
            set { ldtsy = value; RaisePropertyChanged(() => Ldtsy); }
        }

        private bool xxxtsy = true;

        public bool Xxxtsy
        {
            get { return xxxtsy; }
            set { xxxtsy = value; RaisePropertyChanged(() => Xxxtsy); }
        }

        private bool ldtptbtx = true;

        public bool Ldtptbtx
        {
            get { return ldtptbtx; }
            set { ldtptbtx = value; RaisePropertyChanged(() => Ldtptbtx); }
        }

        private bool xxxtptbtx = true;

        public bool Xxxtptbtx
        {
            get { return xxxtptbtx; }
            set { xxxtptbtx = value; RaisePropertyChanged(() => Xxxtptbtx); }
        }

        private bool kjts = true;

        public bool Kjts
        {
            get { return kjts; }
            set { kjts = value; RaisePropertyChanged(() => Kjts); }
        }

        /// <summary>
        /// Unlike the flags above, this one has no initializer and defaults to false.
        /// </summary>
        private bool kjzdqd;

        public bool Kjzdqd
        {
            get { return kjzdqd; }
            set { kjzdqd = value; RaisePropertyChanged(() => Kjzdqd); }
        }

        /// <summary>
        /// Stays null until a value is assigned, so readers of Sxt must allow for null.
        /// </summary>
        private string sxt;

        public string Sxt
        {
            get { return sxt; }
            set { sxt = value; RaisePropertyChanged(() => Sxt); }
        }

        private bool hysts;

        public bool HYSts
        {
            get { return hysts; }
            set { hysts = value; RaisePropertyChanged(() => HYSts); }
        }

    }
}
