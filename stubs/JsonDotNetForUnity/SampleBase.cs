// Stand-in for SampleBase (JSON .NET for Unity, example scripts; BaseModels is the game's name for its namespace): the base of the sample model SampleChild. The game uses none of its members.
namespace BaseModels
{
    public class SampleBase
    {
    }
}
