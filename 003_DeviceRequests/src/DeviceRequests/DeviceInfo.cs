/*
 * Carries five string values describing a device, exposed as simple get/set properties over
 * private fields. A new instance starts with each property set by a separate
 * StringTable.GetText64() call, and callers then replace whichever values they need.
 */
using System.Xml.Serialization;
using System.Security.AccessControl;
using App.Strings;

namespace DeviceRequests
{
    internal class DeviceInfo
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
            set { thirdValue = value; }
            get { return thirdValue; }
        }

        public string FourthValue
        {
            get { return fourthValue; }
            set { fourthValue = value; }
        }

        public string FifthValue
        {
            set { fifthValue = value; }
            get { return fifthValue; }
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public DeviceInfo()
        {
            // Assignments go through the setters rather than the fields, so setter logic, if ever
            // added, applies to these starting values too.
            FirstValue = StringTable.GetText64();
            SecondValue = StringTable.GetText64();
            ThirdValue = StringTable.GetText64();
            FourthValue = StringTable.GetText64();
            FifthValue = StringTable.GetText64();
        }
    }
}  
