/*
 * Extends SampleBase with a list and an int-keyed dictionary of SimpleClassObject, each exposed
 * through a plain get/set property.
 */
namespace ObjectModels
{
    public class SampleChild : BaseModels.SampleBase
    {
        #region Private Fields

        /// <summary>
        /// Both collections stay null until a caller assigns them, since nothing in this class
        /// creates them.
        /// </summary>
        private System.Collections.Generic.List<SimpleModels.SimpleClassObject> objectList;
        private System.Collections.Generic.Dictionary<int, SimpleModels.SimpleClassObject> objectDictionary;

        #endregion

        #region Public Properties

        public System.Collections.Generic.Dictionary<int, SimpleModels.SimpleClassObject> ObjectDictionary
        {
            get { return objectDictionary; }
            // Keeps the caller's reference as is, with no copy or null check, so later changes
            // through either reference show in both.
            set { objectDictionary = value; }
        }

        public System.Collections.Generic.List<SimpleModels.SimpleClassObject> ObjectList
        {
            get { return objectList; }
            set { objectList = value; }
        }

        #endregion
    }
}
