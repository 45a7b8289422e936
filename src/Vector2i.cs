/// <summary>
/// A serializable pair of integer coordinates with no methods.
/// </summary>
[System.Serializable]
public struct Vector2i
{
    public int x;
    public int y;
}
