/// <summary>
/// One source entry of an SpAtlas (SpAtlas.Sources). Nothing reads an entry's contents.
/// </summary>
[System.Serializable]
public class SpSource
{
}
