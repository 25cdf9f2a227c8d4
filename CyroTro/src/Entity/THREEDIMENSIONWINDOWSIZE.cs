/*
 * Stores the last window width, height, top and left, each starting as NaN to mean no value.
 * ConfigHelper.LoadSizeConfig leaves a field NaN when its XML node is absent or empty, and
 * SetThreeDimensionWindowSize writes only when all four are set and positive.
 */
namespace CyroTro.Entity
{
    public class THREEDIMENSIONWINDOWSIZE
    {
        private double lastWindowWidth=double.NaN;
        public double LastWindowWidth
        {
            get { return lastWindowWidth; }
            set { lastWindowWidth = value; }
        }
        private double lastWindowHeight = double.NaN;
        public double LastWindowHeight
        {
            get { return lastWindowHeight; }
            set { lastWindowHeight = value; }
        }
        private double lastWindowTop = double.NaN;
        public double LastWindowTop
        {
            get { return lastWindowTop; }
            set { lastWindowTop = value; }
        }
        private double lastWindowLeft = double.NaN;
        public double LastWindowLeft
        {
            get { return lastWindowLeft; }
            set { lastWindowLeft = value; }
        }
    }
}
