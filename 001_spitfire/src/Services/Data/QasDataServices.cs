/*
 * Holds one address lookup result as eight independent string properties: an identifier, a code,
 * five address lines and a postcode. Each property reads and writes its own private field with no
 * checks, so null, empty or untrimmed values are stored exactly as given.
 */
namespace Spitfire.Services.Data
{
    /// <summary>
    /// Has five address lines where AddAppointmentData has four (AddressLine1 to AddressLine4), so
    /// Address5 has no matching property there when copying across.
    /// </summary>
    public class QasAddressData
    {
        private string _addressId;
        public string AddressId
        {
            get { return _addressId; }
            set { _addressId = value; }
        }

        private string _addressCode;
        public string AddressCode
        {
            get { return _addressCode; }
            set { _addressCode = value; }
        }

        private string _address1;
        public string Address1
        {
            get { return _address1; }
            set { _address1 = value; }
        }

        private string _address2;
        public string Address2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        private string _address3;
        public string Address3
        {
            get { return _address3; }
            set { _address3 = value; }
        }

        private string _address4;
        public string Address4
        {
            get { return _address4; }
            set { _address4 = value; }
        }

        private string _address5;
        public string Address5
        {
            get { return _address5; }
            set { _address5 = value; }
        }

        private string _postcode;
        public string Postcode
        {
            get { return _postcode; }
            set { _postcode = value; }
        }

    }
}
