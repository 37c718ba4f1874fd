/*
 * Groups five location-related string values, each held in a private field behind a get/set
 * property. The constructor assigns every property from its own StringTable.GetText64() call,
 * giving each instance non-default starting text that callers can replace.
 */
using System.Xml.Serialization;
using System.Security.AccessControl;
using App.Strings;

namespace DeviceRequests
{
    internal class LocationInfo
    {
        #region Declarations
        private string firstValue;
        private string secondValue;
        private string thirdValue;
        private string fourthValue;
        private string fifthValue;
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
            get { return thirdValue; }
            set { thirdValue = value; }
        }

        public string FourthValue
        {
            get { return fourthValue; }
            set { fourthValue = value; }
        }

        public string FifthValue
        {
            get { return fifthValue; }
            set { fifthValue = value; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public LocationInfo()
        {
            // The setters run here as well, so any setter logic added later also governs the
            // initial values.
            FirstValue = StringTable.GetText64();
            SecondValue = StringTable.GetText64();
            ThirdValue = StringTable.GetText64();
            FourthValue = StringTable.GetText64();
            FifthValue = StringTable.GetText64();
        }
    }
}  
