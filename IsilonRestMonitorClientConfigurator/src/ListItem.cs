/// <summary>
/// Pairs a display name with an integer value; ToString returns only the name.
/// </summary>
class ListItem
{
    public string Name;
    public int Value;

    public ListItem(string name, int value)
    {
        Name = name;
        Value = value;
    }

    public override string ToString()
    {
        return Name;
    }
}
