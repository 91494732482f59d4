/// <summary>
/// Builds a monster's avatar path: Monsters/ plus its monsterData avatar.
/// </summary>
public class DataUtility
{
    public static string GetMonsterAvatarImgPath(int monsterId)
    {
        return "Monsters/" + DataManager.Instance.GetData<monsterData>(monsterId).avatar;
    }
}
