/*
 * Reads and writes an RFID tag string on content, and keeps a lookup from lowercased tag to the
 * UIDs of registered instances. RegisterInstance lets the base class register first, then files
 * the instance under its tag if it has one. GetInstancesWithRFIDCode lowercases the query the same
 * way, so "AB12" and "ab12" find the same set. Reset clears base state and the lookup together.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Abstract.Content;
namespace CYVIVEX.Kernel.Classification
{
    public class ObjectWithRFIDCodeClassification : CollectableClassification, IObjectWithRFIDCodeClassification
    {
        public static Guid GUID = new Guid("224C89CA-4655-4D95-A64A-81B481EA6563");
        public const string RFIDCODE_PROPERTY_NAME = "RFIDTAG";
        /// <summary>
        /// Filled only by RegisterInstance and emptied only by Reset; TrySetRFIDCode does not touch
        /// it, so an instance stays under the tag it had when it was registered.
        /// </summary>
        private Dictionary<string, ISet<Guid>> dict = new Dictionary<string,ISet<Guid>>();
        public ObjectWithRFIDCodeClassification(string sessionId)
            : base(sessionId)
        {
        }
        public bool TryGetRFIDCode(IContent content,out string rfidCode)
        {
            rfidCode =null;
            IProperty<string> rfidProperty;
            if (TryGetProperty(content, RFIDCODE_PROPERTY_NAME, out rfidProperty))
            {
                rfidCode = rfidProperty.Value;
                return true;
            }
            return false;
        }
        public bool TrySetRFIDCode(IContent content,string rfidCode)
        {
            IProperty<string> rfidProperty;
            if (TryGetProperty(content, RFIDCODE_PROPERTY_NAME, out rfidProperty))
            {
                rfidProperty.Value= rfidCode;
                return true;
            }
            return false;
        }
        public override Guid ClassificationUID
        {
            get { return GUID; }
        }
        protected override IEnumerable<string> PropertiesToPreload
        {
            get
            {
                // Holds only the tag name; unlike the other classifications here, it does not
                // append the base preload list.
                return new string[] { RFIDCODE_PROPERTY_NAME };
            }
        }
        public override void Reset()
        {
            base.Reset();
            dict.Clear();
        }
        public override void RegisterInstance(IWinXContent instance)
        {
            base.RegisterInstance(instance);
            //register the Instance also in the dictionary structure
            string rfid = null;
            if (instance != null && TryGetRFIDCode(instance, out rfid))
            {
                if (rfid != null)
                    RegisterInstance(dict, instance.UID, rfid.ToLower());
            }
        }
        public ISet<Guid> GetInstancesWithRFIDCode(string rfidCode)
        {
            return GetInstancesWithValue(dict, rfidCode!=null?rfidCode.ToLower():null);
        }

    }
}
