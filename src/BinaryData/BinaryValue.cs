/*
 * Holds a byte array behind a public getter and private setter; RetrieveBytes returns that same
 * array, so callers share its contents.
 */
namespace BinaryData
{
    public class BinaryValue
    {
        private byte[] bytes;

        [System.Runtime.CompilerServices.SpecialName]
        public byte[] RetrieveBytes()
        {
            return bytes;
        }

        public byte[] Value
        {
            get
            {
                return bytes;
            }

            private set
            {
                bytes = value;
            }
        }
    }
}
