/*
 * Holds a set of integer radio parameters in one serializable object. Each property simply reads
 * and writes a private field that starts at a fixed default. A nine-slot level table is read and
 * written by index. No value is range-checked, so callers get back exactly what they stored.
 */
using System;

namespace RalnoNix.Data
{
    /// <summary>
    /// Runtime serializers that honour this attribute store the private fields, so renaming or
    /// retyping a field changes the stored form.
    /// </summary>
    [Serializable()]
    public class Dat1846Info
    {
        /// <summary>
        /// Like every property below, this is a plain pass-through with no validation, so any int,
        /// including negatives, is kept as given.
        /// </summary>
        public int MicDralefen { get => micDralefen; set => micDralefen = value; }
        public int MicDig { get => micDig; set => micDig = value; }
        public int MicTune { get => micTune; set => micTune = value; }
        public int TxPow { get => txPow; set => txPow = value; }
        public int MixFreqW { get => mixFreqW; set => mixFreqW = value; }
        public int MixFreqN { get => mixFreqN; set => mixFreqN = value; }
        public int CtcssW { get => ctcssW; set => ctcssW = value; }
        public int CtcssN { get => ctcssN; set => ctcssN = value; }
        public int DcsW { get => dcsW; set => dcsW = value; }
        public int DcsN { get => dcsN; set => dcsN = value; }
        public int DtmfCode { get => dtmfCode; set => dtmfCode = value; }
        public int VoiCode { get => voiCode; set => voiCode = value; }
        public int Volumn { get => volumn; set => volumn = value; }
        public int Noise1HW { get => noise1HW; set => noise1HW = value; }
        public int Noise1LW { get => noise1LW; set => noise1LW = value; }
        public int Noise2HW { get => noise2HW; set => noise2HW = value; }
        public int Noise2LW { get => noise2LW; set => noise2LW = value; }
        public int Rssi3HW { get => rssi3HW; set => rssi3HW = value; }
        public int Rssi3LW { get => rssi3LW; set => rssi3LW = value; }
        public int Noise1HN { get => noise1HN; set => noise1HN = value; }
        public int Noise1LN { get => noise1LN; set => noise1LN = value; }
        public int Noise2HN { get => noise2HN; set => noise2HN = value; }
        public int Noise2LN { get => noise2LN; set => noise2LN = value; }
        public int Rssi3HN { get => rssi3HN; set => rssi3HN = value; }
        public int Rssi3LN { get => rssi3LN; set => rssi3LN = value; }

        /// <summary>
        /// Idx must be 0 to 8. Any other index throws IndexOutOfRangeException and leaves the table
        /// unchanged.
        /// </summary>
        public void SetVoxLvVal(int Idx, int val)
        {
            voxLvVal[Idx] = val;
        }

        /// <summary>
        /// On a new object, indexes 0 to 4 return 0 and index 5 returns 5.
        /// </summary>
        public int GetVoxLvVal(int Idx)
        {
            return voxLvVal[Idx];
        }

        public int Freqerr { get => freqerr; set => freqerr = value; }
        public int Jmpcode { get => jmpcode; set => jmpcode = value; }

        //模拟对讲机参数
        private int micDralefen = 16;
        private int micDig = 45;
        private int micTune = 8;
        private int txPow = 8;
        private int mixFreqW = 47;
        private int mixFreqN = 47;
        private int ctcssW = 13;
        private int ctcssN = 13;
        private int dcsW = 13;
        private int dcsN = 13;
        private int dtmfCode = 45;
        private int voiCode = 15;
        private int volumn = 255;
        /// <summary>
        /// The twelve fields from here through rssi3LN all start at zero, unlike the nonzero
        /// defaults above.
        /// </summary>
        private int noise1HW = 0;
        private int noise1LW = 0;
        private int noise2HW = 0;
        private int noise2LW = 0;
        private int rssi3HW = 0;
        private int rssi3LW = 0;
        private int noise1HN = 0;
        private int noise1LN = 0;
        private int noise2HN = 0;
        private int noise2LN = 0;
        private int rssi3HN = 0;
        private int rssi3LN = 0;

        /// <summary>
        /// Exactly nine slots. Slots 5 to 8 default to their own index. SetVoxLvVal overwrites
        /// entries in place and never resizes the array.
        /// </summary>
        private int[] voxLvVal = new int[9] { 0, 0, 0, 0, 0, 5, 6, 7, 8 };
        private int freqerr = 0;
        private int jmpcode = 0;
    }
}
