// Stand-in for SimpleClassObject (JSON .NET for Unity, example scripts; SimpleModels is the game's name for its namespace): the item type of the sample models' list and dictionary. The game uses none of its members.
namespace SimpleModels
{
    public class SimpleClassObject
    {
    }
}
