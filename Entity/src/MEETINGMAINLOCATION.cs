/*
 * Stores the last top and left window position as doubles.
 */
using System;

namespace Entity
{
    public class MEETINGMAINLOCATION

    {
        /// <summary>
        /// Both start as NaN to mark that no position has been stored; test with double.IsNaN,
        /// because NaN == NaN is false.
        /// </summary>
        private Double lastWindowTop = Double.NaN;
        private Double lastWindowLeft = Double.NaN;

        public Double LastWindowTop
        {
            get { return lastWindowTop; }
            set { lastWindowTop = value; }
        }

        public Double LastWindowLeft
        {
            get { return lastWindowLeft; }
            set { lastWindowLeft = value; }
        }
    }
}
