namespace SelroZa
{
/// <summary>
/// One piece of a tower layout: the code that SetupGameManager's switch turns into a prefab.
/// </summary>
public class GeneratedLevel
{
    public int obstacle;

    public GeneratedLevel(int obstacle)
    {
        this.obstacle = obstacle;
    }
}
}
