/*
 * Wraps a System.IO.BinaryWriter, forwarding several close and flush methods to it, and keeps a
 * DateTimeKind setting that the shown members store and return but never apply to the writer.
 */
namespace BinaryIO
{
    internal class BinaryStringWriter
    {
        private readonly System.IO.BinaryWriter writer;

        /// <summary>
        /// The property, SetDateTimeKind and ApplyDateTimeKind all overwrite this one field, so the
        /// last call wins.
        /// </summary>
        private System.DateTimeKind dateTimeKindHandling;

        public System.DateTimeKind DateTimeKindHandling
            {
                get
                {
                    return dateTimeKindHandling;
                }

                set
                {
                    dateTimeKindHandling = value;
                }
            }

        public void CloseWriter()
        {
            // CloseWriter, Close and CloseStream all call the same BinaryWriter.Close, so
            // whichever is called first ends use of the writer.
            writer.Close();
        }

        public void FlushStream()
        {
            writer.Flush();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.DateTimeKind ReadDateTimeKind()
        {
            return dateTimeKindHandling;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetDateTimeKind(System.DateTimeKind value)
        {
            dateTimeKindHandling = value;
        }

        public void Close()
        {
            writer.Close();
        }

        public void Flush()
        {
            writer.Flush();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void ApplyDateTimeKind(System.DateTimeKind value)
        {
            dateTimeKindHandling = value;
        }

        public void CloseStream()
        {
            writer.Close();
        }

        public void FlushOutput()
        {
            writer.Flush();
        }
    }
}
