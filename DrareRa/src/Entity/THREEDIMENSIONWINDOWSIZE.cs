/*
 * Holds a window's last width, height, top and left, as ConfigHelper reads and writes them.
 */
using System.Windows.Controls;
using System;

namespace DrareRa.Entity
{
    /// <summary>
    /// 标记三维窗体大小
    /// </summary>
    public class THREEDIMENSIONWINDOWSIZE
    {
        /// <summary>
        /// Every field starts as NaN, meaning no value. LoadSizeConfig leaves NaN for empty XML
        /// elements, and SetThreeDimensionWindowSize skips NaN fields so the text already stored is
        /// kept.
        /// </summary>
        private double lastWindowWidth = Double.NaN;
        private double lastWindowHeight = Double.NaN;
        private double lastWindowTop = Double.NaN;
        private double lastWindowLeft = Double.NaN;

        public double LastWindowWidth { get => lastWindowWidth; set => lastWindowWidth = value; }
        public double LastWindowHeight { get => lastWindowHeight; set => lastWindowHeight = value; }
        public double LastWindowTop { get => lastWindowTop; set => lastWindowTop = value; }
        public double LastWindowLeft { get => lastWindowLeft; set => lastWindowLeft = value; }
    }
}
