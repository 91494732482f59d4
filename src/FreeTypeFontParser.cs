/// <summary>
/// Texts of the freeTypeData table, formatted with their arguments.
/// </summary>
public class FreeTypeFontParser
{
    private static FreeTypeFontParser instance = new FreeTypeFontParser();

    public static FreeTypeFontParser GetInstance()
    {
        return instance;
    }

    public string GetFreeTypeText(int id, params string[] args)
    {
        return string.Format(DataManager.Instance.GetData<freeTypeData>(id).text, args);
    }
}
