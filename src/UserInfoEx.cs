/*
 * Holds one customer record as plain get/set properties. Each property is backed by a private
 * field, with no validation or conversion.
 */
namespace PriveZa
{
    public class UserInfoEx
    {
        private string address;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Id and ShopId default to 0 when never set.
        /// </summary>
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// ShopId and ShopName are set independently, and nothing here keeps them consistent.
        /// </summary>
        private int shopId;

        public int ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }
        private string mphone;

        public string Mphone
        {
            get { return mphone; }
            set { mphone = value; }
        }
        private string shopName;

        public string ShopName
        {
            get { return shopName; }
            set { shopName = value; }
        }
        /// <summary>
        /// Creation time is kept as a string, so any date parsing or formatting is up to callers.
        /// </summary>
        private string createTimeString;

        public string CreateTimeString
        {
            get { return createTimeString; }
            set { createTimeString = value; }
        }
        /// <summary>
        /// Sex is stored here as descriptive text, not as a numeric code.
        /// </summary>
        private string sexDesc;

        public string SexDesc
        {
            get { return sexDesc; }
            set { sexDesc = value; }
        }
        private string idCode;

        public string IdCode
        {
            get { return idCode; }
            set { idCode = value; }
        }
    }

}
