/*
 * Pairs a BSON name token with a BSON value token from Newtonsoft.Json.Bson, exposing each through
 * a property plus read, fetch and write methods that act on the same two fields.
 */
namespace BsonModels
{
    internal class BsonProperty
    {
        private Newtonsoft.Json.Bson.BsonString name;

        private Newtonsoft.Json.Bson.BsonToken value;

        public Newtonsoft.Json.Bson.BsonString Name
            {
                get
                {
                    return name;
                }

                set
                {
                    name = value;
                }
            }

        public Newtonsoft.Json.Bson.BsonToken Value
            {
                get
                {
                    // this.value names the field, since the setter's implicit parameter is also
                    // called value.
                    return this.value;
                }

                set
                {
                    this.value = value;
                }
            }

        [System.Runtime.CompilerServices.SpecialName]
        public Newtonsoft.Json.Bson.BsonToken ReadValueToken()
        {
            // ReadValueToken, FetchValueToken and the Value getter return the same field, so all
            // three always agree.
            return value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Newtonsoft.Json.Bson.BsonString
            ReadNameToken()
        {
            return name;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void WriteNameToken(
            Newtonsoft.Json.Bson.BsonString value
        )
        {
            name = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void WriteValueToken(
            Newtonsoft.Json.Bson.BsonToken value
        )
        {
            // Without this. the parameter named value would be assigned to itself and the field
            // would stay unchanged.
            this.value = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Newtonsoft.Json.Bson.BsonToken FetchValueToken()
        {
            return value;
        }
    }
}
