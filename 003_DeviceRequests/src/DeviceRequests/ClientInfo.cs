/*
 * Holds four string values for a client. The constructor fills each property with its own call to
 * StringTable.GetText64(), and callers may overwrite any of them through plain get/set pairs.
 */
using App.Strings;

namespace DeviceRequests
{
    internal class ClientInfo
    {
        #region Declarations
        private string firstValue;
        private string secondValue;
        private string thirdValue;
        private string fourthValue;

        #endregion Declarations

        public string FirstValue
        {
            set { firstValue = value; }
            get { return firstValue; }
        }

        public string SecondValue
        {
            set { secondValue = value; }
            get { return secondValue; }
        }

        public string ThirdValue
        {
            set { thirdValue = value; }
            get { return thirdValue; }

        }

        public string FourthValue
        {
            set { fourthValue = value; }
            get { return fourthValue; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ClientInfo()
        {
            // Values are assigned through the property setters, so any logic later added to a
            // setter also runs during construction.
            FirstValue = StringTable.GetText64();
            SecondValue = StringTable.GetText64();
            ThirdValue = StringTable.GetText64();
            FourthValue = StringTable.GetText64();
        }
    }
}  
