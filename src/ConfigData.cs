// Rows of the config tables in Resources/Config, a class a table, named as the table.

public class itemData
{
    public int quality;
    public string icon;
    public string name;
}

public class roleData
{
    public int prof;
}

/// <summary>
/// gain 1 is a buff the fighter gained; any other value is put on it.
/// </summary>
public class buffData
{
    public int gain;
    public string name;
}

public class monsterData
{
    public string avatar;
}

public class fightLogData
{
    public string text;
}

public class freeTypeData
{
    public string text;
}
