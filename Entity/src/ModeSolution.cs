/*
 * Holds two view-side records. The first is a system message whose text, type, authority details
 * and time notify bound listeners when set. The second is a plain holder for a window's last
 * width, height, top and left. The message raises one change per property through the base class's
 * expression-based RaisePropertyChanged, while the window record raises nothing.
 */
using CustomEnum;
using System;

namespace Entity
{
    public class SysMsg : PropertyChangedBase
    {
        private int id;

        private string msgType;
        public string MsgType
        {
            get { return msgType; }
            set { msgType = value; RaisePropertyChanged(() => this.MsgType); }
        }
        private string msg;
        public string Msg
        {
            get { return msg; }
            set { msg = value; RaisePropertyChanged(() => this.Msg); }
        }
        private string authorityDetails;
        public string AuthorityDetails
        {
            get { return authorityDetails; }
            set { authorityDetails = value; RaisePropertyChanged(() => this.AuthorityDetails); }
        }

        private System.DateTime msgTime;
        public System.DateTime MsgTime
        {
            get { return msgTime; }
            set { msgTime = value; RaisePropertyChanged(() => this.MsgTime); }
        }

        /// <summary>
        /// Id is assigned without raising a change, so a bound view is not told when only Id
        /// changes.
        /// </summary>
        public int Id { get => id; set => id = value; }
    
    }
    public class THREEDIMENSIONWINDOWSIZE
    {
        /// <summary>
        /// All four start as NaN until set. NaN is unequal to every value, itself included, so test
        /// them with double.IsNaN rather than ==.
        /// </summary>
        private double lastWindowWidth = Double.NaN;
        private double lastWindowHeight = Double.NaN;
        private double lastWindowTop = Double.NaN;
        private double lastWindowLeft = Double.NaN;

        public double LastWindowWidth
        {
            get
            {
                return lastWindowWidth;
            }

            set
            {
                lastWindowWidth = value;
            }
        }



        public double LastWindowHeight
        {
            get
            {
                return lastWindowHeight;
            }

            set
            {
                lastWindowHeight = value;
            }
        }

        public double LastWindowTop
        {
            get
            {
                return lastWindowTop;
            }

            set
            {
                lastWindowTop = value;
            }
        }

        public double LastWindowLeft
        {
            get
            {
                return lastWindowLeft;
            }

            set
            {
                lastWindowLeft = value;
            }
        }
    }

}
