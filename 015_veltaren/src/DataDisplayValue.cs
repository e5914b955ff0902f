/*
 * Pairs a value with display text, where the value is either an integer or a string key depending
 * on which constructor builds the object.
 */
using System.Windows.Forms;

namespace veltaren
{
    public class DataDisplayValue
    {
        #region > Properties <

        public int intValue { get; set; }

        public string strDisplay { get; set; }

        public string strKey { get; set; }

        #endregion

        #region ◇ DataDisplayValue(int value, string display)

        /// <summary>
        /// Leaves strKey null, so callers must read intValue.
        /// </summary>
        public DataDisplayValue(int value, string display)
        {
            intValue = value;
            strDisplay = display;
        }

        #endregion

        #region ◇ DataDisplayValue(string value, string display)

        /// <summary>
        /// Leaves intValue at 0, so callers must read strKey.
        /// </summary>
        public DataDisplayValue(string value, string display)
        {
            strKey = value;
            strDisplay = display;
        }

        #endregion
    }
}
