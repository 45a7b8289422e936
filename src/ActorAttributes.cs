/// <summary>
/// The four attributes; the level is their sum.
/// </summary>
[System.Serializable]
public class ActorAttributes
{
    public int power;
    public int swiftness;
    public int resistance;
    public int willpower;

    public ActorAttributes()
    {
    }

    /// <summary>
    /// Copies each of the four fields, so SaveGame can hand out and store attributes without
    /// sharing one object with its callers.
    /// </summary>
    public ActorAttributes(ActorAttributes other)
    {
        power = other.power;
        swiftness = other.swiftness;
        resistance = other.resistance;
        willpower = other.willpower;
    }

    /// <summary>
    /// Example: power 3, swiftness 2, resistance 1 and willpower 4 give level 10.
    /// </summary>
    public int GetLevel()
    {
        return power + swiftness + resistance + willpower;
    }
}
