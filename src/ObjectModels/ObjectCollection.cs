/*
 * Holds a list and an int-keyed dictionary of SimpleClassObject items as two independent
 * references, each replaceable through its property or through extra write and load methods and
 * readable through read and fetch methods. Nothing ties the two together: replacing or changing
 * one never updates the other, and an object may appear in either, both or neither.
 */
namespace ObjectModels
{
    public class ObjectCollection
    {
        private System.Collections.Generic.List<SimpleModels.SimpleClassObject>
            objectList;

        private System.Collections.Generic.Dictionary<int,
                SimpleModels.SimpleClassObject> objectDictionary;

        public System.Collections.Generic.Dictionary<int,
            SimpleModels.SimpleClassObject> ObjectDictionary
        {
            get
            {
                // Returns the stored dictionary itself, so adding or removing entries through the
                // result changes this collection's contents.
                return objectDictionary;
            }

            set
            {
                // The property setter, WriteObjectDictionary and LoadObjectDictionary all replace
                // the reference outright, accepting null and dropping the old dictionary without
                // merging its entries.
                objectDictionary = value;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void WriteObjectDictionary(
            System.Collections.Generic.Dictionary<int,
                SimpleModels.SimpleClassObject> value
        )
        {
            objectDictionary = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.List<
            SimpleModels.SimpleClassObject> ReadObjectList()
        {
            return objectList;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void WriteObjectList(
            System.Collections.Generic.List<SimpleModels.SimpleClassObject>
                value
        )
        {
            objectList = value;
        }

        public System.Collections.Generic.List<
            SimpleModels.SimpleClassObject> ObjectList
        {
            get
            {
                return objectList;
            }

            set
            {
                // Keeps the caller's list by reference, so later changes the caller makes to it
                // show up here too.
                objectList = value;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.Dictionary<int,
            SimpleModels.SimpleClassObject>
                ReadObjectDictionary()
        {
            return objectDictionary;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void LoadObjectDictionary(
            System.Collections.Generic.Dictionary<int,
                SimpleModels.SimpleClassObject> value
        )
        {
            objectDictionary = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.Collections.Generic.Dictionary<int,
            SimpleModels.SimpleClassObject>
                FetchObjectDictionary()
        {
            return objectDictionary;
        }
    }
}
