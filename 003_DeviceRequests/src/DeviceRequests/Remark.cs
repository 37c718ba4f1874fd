/*
 * Wraps a single string value, set at construction from StringTable.GetText64() and replaceable
 * through its property.
 */
using App.Strings;

namespace DeviceRequests
{
    internal class Remark
    {
        #region Declarations
        private string firstValue;
        #endregion Declarations

        public string FirstValue
        {
            set { firstValue = value; }
            get { return firstValue; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public Remark()
        {
            FirstValue = StringTable.GetText64();
        }
    }
}  
