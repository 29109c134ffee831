/*
 * Records a line number and a position within that line, both readable publicly and settable only
 * inside the class.
 */
namespace XmlPositions
{
    public class LineInfo
    {
        /// <summary>
        /// Both ints default to zero until a private setter assigns them.
        /// </summary>
        private int lineNumber;

        private int linePosition;

        public int LineNumber
            {
                get
                {
                    return lineNumber;
                }

                private set
                {
                    lineNumber = value;
                }
            }

        public int LinePosition
            {
                get
                {
                    return linePosition;
                }

                private set
                {
                    linePosition = value;
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public int ReadLinePosition()
        {
            return linePosition;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int ReadLineNumber()
        {
            // ReadLineNumber and FetchLineNumber return the same field as the LineNumber getter,
            // so all three agree; ReadLinePosition likewise mirrors LinePosition.
            return lineNumber;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int FetchLineNumber()
        {
            return lineNumber;
        }
    }
}
