/// <summary>
/// Stores a name, an age and a URL that outside code can read but not set, each readable through
/// its property and through extra Read or Fetch methods that return the same field.
/// </summary>
public class ContactInfo
{
    private string name;

    /// <summary>
    /// Starts at zero, and name and url at null, until a private setter in this class assigns them.
    /// </summary>
    private int age;

    private string url;

    public string Name
    {
        get
        {
            return name;
        }

        private set
        {
            name = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int ReadAge()
    {
        return age;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string ReadName()
    {
        return name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string ReadUrl()
    {
        return url;
    }

    public int Age
    {
        get
        {
            return age;
        }

        private set
        {
            age = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string FetchUrl()
    {
        return url;
    }

    public string Url
    {
        get
        {
            return url;
        }

        private set
        {
            url = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string FetchName()
    {
        return name;
    }
}
