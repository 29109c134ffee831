/*
 * Exposes the encoding, version and standalone values of a wrapped System.Xml.XmlDeclaration,
 * writing encoding and standalone changes straight through to that node.
 */
namespace XmlDeclarations
{
    internal class XmlDeclarationAdapter
    {
        private System.Xml.XmlDeclaration declaration;

        public string Encoding
            {
                get
                {
                    return declaration.Encoding;
                }

                set
                {
                    declaration.Encoding = value;
                }
            }

        /// <summary>
        /// Read-only here: unlike Encoding and Standalone, no setter passes a version through to
        /// the declaration.
        /// </summary>
        public string Version
            {
                get
                {
                    return declaration.Version;
                }
            }

        public string Standalone
            {
                get
                {
                    return declaration.Standalone;
                }

                set
                {
                    declaration.Standalone = value;
                }
            }
    }
}
